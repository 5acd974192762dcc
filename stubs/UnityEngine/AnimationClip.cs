// Part of the stand-in for the Unity engine: legacy animation clips (a length, a wrap mode and their AnimationEvents).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What a clip does when its time runs past either end.</summary>
	public enum WrapMode
	{
		/// <summary>Reads the mode set higher up (the clip, then the Animation); Once if none is set.</summary>
		Default = 0,
		/// <summary>Stops and rewinds at the end.</summary>
		Once = 1,
		Clamp = 1,
		/// <summary>Starts again from the beginning; time keeps growing.</summary>
		Loop = 2,
		/// <summary>Plays forward and backward in turn; time keeps growing.</summary>
		PingPong = 4,
		/// <summary>Holds the last frame and keeps playing; time keeps growing.</summary>
		ClampForever = 8
	}

	/// <summary>A call made to the animated object when a clip's time passes the event.</summary>
	public sealed class AnimationEvent
	{
		public AnimationEvent()
		{
			stringParameter = "";
			functionName = "";
			messageOptions = SendMessageOptions.DontRequireReceiver;
		}

		/// <summary>Seconds from the start of the clip.</summary>
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		/// <summary>RequireReceiver logs an error when nothing on the object has the function.</summary>
		public SendMessageOptions messageOptions { get; set; }

		/// <summary>The state that fired this event (set on the copy a receiver gets).</summary>
		public AnimationState animationState { get; internal set; }

		internal AnimationEvent Copy()
		{
			return new AnimationEvent
			{
				time = time,
				functionName = functionName,
				stringParameter = stringParameter,
				floatParameter = floatParameter,
				intParameter = intParameter,
				objectReferenceParameter = objectReferenceParameter,
				messageOptions = messageOptions,
				animationState = animationState
			};
		}
	}

	/// <summary>A legacy animation asset; nothing is sampled, only its length, wrap mode and events matter.</summary>
	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		/// <summary>Seconds; the host sets it for its placeholder clips.</summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		/// <summary>The root's velocity while the clip plays, in the animated object's local space (the stand-in has no curves; the host sets it).</summary>
		public Vector3 averageSpeed { get; set; }

		/// <summary>A copy of the clip's events, sorted by time; setting replaces them all.</summary>
		public AnimationEvent[] events
		{
			get
			{
				AnimationEvent[] copy = new AnimationEvent[eventList.Count];
				for (int i = 0; i < copy.Length; i++)
					copy[i] = eventList[i].Copy();
				return copy;
			}
			set
			{
				eventList.Clear();
				if (value != null)
					foreach (AnimationEvent e in value)
						AddEvent(e);
			}
		}

		/// <summary>Adds a copy of the event, kept in time order (equal times keep the order they were added in).</summary>
		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null)
				return;
			AnimationEvent copy = evt.Copy();
			copy.animationState = null;
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > copy.time)
				i--;
			eventList.Insert(i, copy);
		}

		/// <summary>The stored events themselves, for the animation update.</summary>
		internal List<AnimationEvent> eventsInOrder
		{
			get { return eventList; }
		}
	}
}
