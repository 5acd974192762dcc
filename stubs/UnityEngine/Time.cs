// Part of the stand-in for the Unity engine: Time, advanced by a fixed step each frame.
namespace UnityEngine
{
	/// <summary>Frame time: each frame lasts one fixed step of real time, scaled by timeScale for game time.</summary>
	public static class Time
	{
		internal static float step = 1f / 30f;
		static float levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float fixedTime
		{
			get { return time; }
		}

		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Reset(float frameStep)
		{
			step = frameStep;
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
