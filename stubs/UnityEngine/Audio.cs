// Part of the stand-in for the Unity engine: audio as data holders (clips with a length; sources that know what plays).
using System;

namespace UnityEngine
{
	/// <summary>A sound asset; only its name and length matter here.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; set; }

		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	/// <summary>Nothing is heard; the global volume and pause are state the game reads back.</summary>
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }

		internal static void Reset()
		{
			volume = 1f;
			pause = false;
		}
	}

	/// <summary>Plays a clip: isPlaying stays true for the clip's length (real time, scaled by pitch) or forever when looping.</summary>
	public sealed class AudioSource : Behaviour
	{
		float startedAt = float.NaN;
		float pausedAt = float.NaN;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float dopplerLevel { get; set; } = 1f;
		public int priority { get; set; } = 128;

		void Awake()
		{
			if (playOnAwake && clip != null && enabled)
				Play();
		}

		float now
		{
			get { return Time.realtimeSinceStartup; }
		}

		public void Play()
		{
			startedAt = now;
			pausedAt = float.NaN;
			if (clip != null)
				EngineHost.Played(this, clip);
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			startedAt = float.NaN;
			pausedAt = float.NaN;
		}

		public void Pause()
		{
			if (isPlaying)
				pausedAt = now;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				EngineHost.Played(this, clip);
		}

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				if (float.IsNaN(startedAt) || clip == null)
					return 0f;
				float t = ((float.IsNaN(pausedAt) ? now : pausedAt) - startedAt) * Math.Abs(pitch);
				return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set
			{
				startedAt = now - value / Mathf.Max(Math.Abs(pitch), 0.0001f);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (float.IsNaN(startedAt) || !float.IsNaN(pausedAt) || clip == null || !isActiveAndEnabled)
					return false;
				return loop || (now - startedAt) * Math.Abs(pitch) < clip.length;
			}
		}

		/// <summary>Plays a clip from a temporary object that is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length * Mathf.Max(1f, Time.timeScale));
		}
	}
}
