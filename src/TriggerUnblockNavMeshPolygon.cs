/// <summary>
/// Trigger is intended to unblock a previously blocked nav mesh polygon.
/// </summary>
public class TriggerUnblockNavMeshPolygon : TriggeredEvent
{
    public BlockNavMeshPolygon[] blockNavMeshPolygons;

    private bool _triggered = false;

    public override void Trigger()
    {
        // Only once you schmuck!
        if (_triggered)
            return;

        _triggered = true;

        foreach (var blocker in blockNavMeshPolygons)
        {
            blocker.Unblock();
        }
    }
}
