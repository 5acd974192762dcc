/// <summary>
/// Sound setting with two values, Normal and Off.
/// </summary>
public enum SoundType {
	Normal,
	Off
}
