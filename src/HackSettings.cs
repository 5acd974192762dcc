/// <summary>
/// Switches for platform workarounds, fixed per build; nothing in the game changes them.
/// </summary>
public static class HackSettings
{
	/// <summary>
	/// Image effects stay on everywhere, skipping SupportImageEffects' platform and version checks.
	/// </summary>
	public static bool alwaysAllowImageEffects = false;

	/// <summary>
	/// Image effects skip those checks only on a graphics device known to handle them (see
	/// graphicsDeviceSupported).
	/// </summary>
	public static bool requireSupportedCardForImageEffects = false;

	/// <summary>
	/// Whether this machine's graphics device is known to handle the image effects; unknown
	/// devices count as unsupported.
	/// </summary>
	public static bool graphicsDeviceSupported = false;

	/// <summary>
	/// Locks the full-screen button on the Unity version and platforms where switching is broken
	/// (AVButtonsCheckFullscreen); elsewhere it changes nothing.
	/// </summary>
	public static bool enableFullScreenPatch = true;
}
