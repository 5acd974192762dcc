/// <summary>
/// Two camera transition kinds: a crossfade or a hard cut.
/// </summary>
public enum CameraCutType {
	crossfade,
	hardcut
}
