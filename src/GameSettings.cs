using UnityEngine;

/// <summary>
/// Player-facing settings that apply to the whole game: platform, sound and full screen.
/// </summary>
public static class GameSettings
{
	const string AUDIO_MODE_KEY = "AudioMode";

	/// <summary>
	/// True in a desktop standalone player; false in the editor and the web player.
	/// </summary>
	public static bool isStandalone
	{
		get
		{
			RuntimePlatform platform = Application.platform;
			return platform == RuntimePlatform.WindowsPlayer
				|| platform == RuntimePlatform.OSXPlayer
				|| platform == RuntimePlatform.LinuxPlayer;
		}
	}

	/// <summary>
	/// The saved sound setting, ON until the player turns it off. Reading it also applies it to
	/// the listener, so a saved OFF mutes the game as soon as anything checks it.
	/// </summary>
	public static AudioMode audioMode
	{
		get
		{
			AudioMode mode = AudioMode.ON;
			if (PlayerPrefs.HasKey(AUDIO_MODE_KEY) && PlayerPrefs.GetString(AUDIO_MODE_KEY) == AudioMode.OFF.ToString())
			{
				mode = AudioMode.OFF;
			}
			AudioListener.volume = mode == AudioMode.OFF ? 0f : 1f;
			return mode;
		}
	}

	/// <summary>
	/// Turns the sound off or back on and saves the choice.
	/// </summary>
	public static void ToggleAudio()
	{
		AudioMode mode = audioMode == AudioMode.ON ? AudioMode.OFF : AudioMode.ON;
		PlayerPrefs.SetString(AUDIO_MODE_KEY, mode.ToString());
		AudioListener.volume = mode == AudioMode.OFF ? 0f : 1f;
	}

	/// <summary>
	/// Switches between full screen and windowed.
	/// </summary>
	public static void ToggleFullScreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
	}
}
