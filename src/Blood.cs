using UnityEngine;

/// <summary>
/// Spawns a blood effect at bloodPos and a splat on the ground below it.
/// </summary>
public class Blood : MonoBehaviour 
{
	public CharacterEvents characterEvents;
	public GameObject blood;
	
	public Transform bloodPos;
	public GameObject bloodSplat;
	public LayerMask groundLayer;
	
	private Combatant _owner;
	/// <summary>
	/// Looked up once, lazily, in the parent objects.
	/// </summary>
	public Combatant owner
	{
		get
		{
			if(_owner == null)
			{
				_owner = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _owner;
		}
	}
	
	private void Start()
	{
		characterEvents.damageEvent.Subscribe(GetHit);
	}
	
	public void GetHit(DamageInfo damageInfo)
	{
		Instantiate(blood, bloodPos.position, bloodPos.rotation);
		RaycastHit raycastHit;
		// The ray starts 10 units above bloodPos and reaches 20 units down, so it finds ground up
		// to 10 units above or below that point; without ground there is no splat.
		if (!Physics.Raycast(bloodPos.position + 10 * Vector3.up, -Vector3.up, out raycastHit, 20, groundLayer.value))
			return;
		
		Quaternion surfaceRotation = Quaternion.LookRotation(raycastHit.normal);
		
		// Raised 0.05 units so the splat does not flicker against the ground surface.
		Instantiate(bloodSplat, raycastHit.point + new Vector3(0, 0.05f, 0), surfaceRotation);
	}
}
