/// <summary>
/// Whether the game's sound is on or muted.
/// </summary>
public enum AudioMode
{
	ON,
	OFF
}
