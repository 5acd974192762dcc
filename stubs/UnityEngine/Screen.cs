// Part of the stand-in for the Unity engine: Screen (size set by the host; full-screen switches are recorded).
namespace UnityEngine
{
	public static class Screen
	{
		static bool _fullScreen;

		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 600;

		public static bool fullScreen
		{
			get { return _fullScreen; }
			set
			{
				if (_fullScreen != value)
					System.Console.WriteLine("[engine] Screen.fullScreen = " + value);
				_fullScreen = value;
			}
		}

		internal static void Reset(int w, int h)
		{
			width = w;
			height = h;
			_fullScreen = false;
		}
	}
}
