// Part of the stand-in for the Unity engine: the legacy Animation component, its states and the per-frame animation update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Which other clips Play and CrossFade stop.</summary>
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>When a queued clip starts.</summary>
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	/// <summary>How a state's pose combines with the others (kept, nothing is posed here).</summary>
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	/// <summary>The playback of one clip in an Animation: time, speed, weight, wrap mode, layer.</summary>
	public sealed class AnimationState
	{
		internal bool isEnabled;
		internal float fadeTarget;
		internal float fadeTimeLeft;
		internal bool fading;
		internal bool stopWhenFaded;
		internal readonly List<Transform> mixingTransforms = new List<Transform>();

		internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode)
		{
			this.clip = clip;
			this.name = name;
			this.wrapMode = wrapMode;
			speed = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }

		/// <summary>Seconds played; for Loop, PingPong and ClampForever it grows past the clip's length.</summary>
		public float time { get; set; }
		public float speed { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		/// <summary>Setting the weight directly cancels a fade.</summary>
		public float weight
		{
			get { return weightValue; }
			set
			{
				weightValue = value;
				fading = false;
			}
		}

		internal float weightValue;

		/// <summary>True while the state plays (its time advances).</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		/// <summary>time / length: 1 is the end of the first pass; a clip without length is always at its end.</summary>
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}

		/// <summary>speed / length: normalized time per second.</summary>
		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : speed; }
			set { speed = length > 0f ? value * length : value; }
		}

		/// <summary>The wrap mode the update uses: Default counts as Once.</summary>
		internal WrapMode effectiveWrapMode
		{
			get { return wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode; }
		}

		/// <summary>Limits the state to this transform (and its children when recursive); stored only.</summary>
		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
			if (mix != null && !mixingTransforms.Contains(mix))
				mixingTransforms.Add(mix);
		}

		internal void FadeTo(float target, float fadeLength, bool stopAtZero)
		{
			fadeTarget = target;
			fadeTimeLeft = fadeLength;
			fading = true;
			stopWhenFaded = stopAtZero;
		}

		/// <summary>Stopping rewinds the state and drops its weight.</summary>
		internal void StopNow()
		{
			isEnabled = false;
			fading = false;
			time = 0f;
			weightValue = 0f;
		}
	}

	/// <summary>Plays legacy clips by name: one state per clip; times advance between Update and LateUpdate and fire the clips' events.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		/// <summary>A PlayQueued or CrossFadeQueued waiting for the other clips to finish.</summary>
		internal sealed class QueuedPlay
		{
			public string name;
			public QueueMode queue;
			public PlayMode mode;
			public float fadeLength;
			public bool crossFade;
		}

		// States live only in this list (no lookup table), so Instantiate's deep copy keeps one copy of each.
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<QueuedPlay> queued = new List<QueuedPlay>();
		readonly List<int> syncedLayers = new List<int>();
		AnimationClip defaultClip;
		WrapMode defaultWrapMode;

		public bool playAutomatically { get; set; } = true;
		public bool animatePhysics { get; set; }

		/// <summary>The default clip: Play() plays it, and playAutomatically plays it when the component is enabled. Setting it adds a state for it if none holds it.</summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && !states.Any(s => s.clip == value))
					AddClip(value, value.name);
			}
		}

		/// <summary>The mode of states whose clip has WrapMode.Default (Once while this is Default too); setting it updates those states.</summary>
		public WrapMode wrapMode
		{
			get { return defaultWrapMode; }
			set
			{
				defaultWrapMode = value;
				foreach (AnimationState s in states)
					if (s.clip != null && s.clip.wrapMode == WrapMode.Default)
						s.wrapMode = value == WrapMode.Default ? WrapMode.Once : value;
			}
		}

		/// <summary>True while any state plays.</summary>
		public bool isPlaying
		{
			get { return states.Any(s => s.isEnabled); }
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
				if (s.name == name)
					return s;
			return null;
		}

		AnimationState Require(string name, string action)
		{
			AnimationState s = Find(name);
			if (s == null)
				Debug.LogWarning("The animation state " + name + " could not be " + action + " because it couldn't be found!", this);
			return s;
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		/// <summary>Adds a state named newName for the clip; an existing state of that name takes the new clip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("AddClip: the clip is null.", this);
				return;
			}
			AnimationState s = Find(newName);
			if (s != null)
			{
				s.clip = clip;
				return;
			}
			WrapMode mode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : defaultWrapMode;
			states.Add(new AnimationState(clip, newName, mode == WrapMode.Default ? WrapMode.Once : mode));
		}

		/// <summary>Removes every state that plays this clip.</summary>
		public void RemoveClip(AnimationClip clip)
		{
			states.RemoveAll(s => s.clip == clip);
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		// ---------------- playing ----------------

		/// <summary>Plays the default clip at full weight at once.</summary>
		public bool Play(PlayMode mode = PlayMode.StopSameLayer)
		{
			if (defaultClip == null)
				return false;
			if (!states.Any(s => s.clip == defaultClip))
				AddClip(defaultClip, defaultClip.name);
			return Play(states.First(s => s.clip == defaultClip).name, mode);
		}

		/// <summary>Plays the named clip at full weight at once and stops the others (same layer or all); a playing clip is not rewound.</summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = Require(animation, "played");
			if (s == null)
				return false;
			StopOthers(s, mode);
			s.isEnabled = true;
			s.weight = 1f;
			return true;
		}

		/// <summary>Fades the named clip in and the others (same layer or all) out over fadeLength; faded-out clips stop.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = Require(animation, "cross-faded");
			if (s == null)
				return;
			if (fadeLength <= 0f)
			{
				Play(animation, mode);
				return;
			}
			foreach (AnimationState other in states)
				if (other != s && other.isEnabled && (mode == PlayMode.StopAll || other.layer == s.layer))
					other.FadeTo(0f, fadeLength, true);
			s.isEnabled = true;
			s.FadeTo(1f, fadeLength, false);
		}

		/// <summary>Plays the named clip and fades its weight toward targetWeight over fadeLength; other clips are left alone.</summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = Require(animation, "blended");
			if (s == null)
				return;
			s.isEnabled = true;
			if (fadeLength <= 0f)
				s.weight = targetWeight;
			else
				s.FadeTo(targetWeight, fadeLength, false);
		}

		/// <summary>Plays the clip from the start once the others have finished (CompleteOthers) or at once (PlayNow).</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return Queue(animation, queue, mode, 0f, false);
		}

		/// <summary>As PlayQueued, but cross-fades the clip in over fadeLength.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return Queue(animation, queue, mode, fadeLength, true);
		}

		AnimationState Queue(string animation, QueueMode queue, PlayMode mode, float fadeLength, bool crossFade)
		{
			AnimationState s = Require(animation, "queued");
			if (s == null)
				return null;
			var q = new QueuedPlay { name = animation, queue = queue, mode = mode, fadeLength = fadeLength, crossFade = crossFade };
			if (queue == QueueMode.PlayNow || !Busy(s, mode))
				StartQueued(q);
			else
				queued.Add(q);
			return s;
		}

		bool Busy(AnimationState s, PlayMode mode)
		{
			return states.Any(o => o.isEnabled && (mode == PlayMode.StopAll || o.layer == s.layer));
		}

		void StartQueued(QueuedPlay q)
		{
			AnimationState s = Find(q.name);
			if (s == null)
				return;
			if (!s.isEnabled)
				s.time = 0f;
			if (q.crossFade)
				CrossFade(q.name, q.fadeLength, q.mode);
			else
				Play(q.name, q.mode);
			s.time = 0f;
		}

		void StopOthers(AnimationState s, PlayMode mode)
		{
			foreach (AnimationState other in states)
				if (other != s && other.isEnabled && (mode == PlayMode.StopAll || other.layer == s.layer))
					other.StopNow();
		}

		/// <summary>Stops and rewinds every clip, and drops queued ones.</summary>
		public void Stop()
		{
			foreach (AnimationState s in states)
				s.StopNow();
			queued.Clear();
		}

		/// <summary>Stops and rewinds the named clip.</summary>
		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
				s.StopNow();
			queued.RemoveAll(q => q.name == name);
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
				s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
				s.time = 0f;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.isEnabled;
		}

		/// <summary>Poses the object at the current times; nothing is posed in the stand-in, and no events fire.</summary>
		public void Sample()
		{
		}

		/// <summary>From now on the playing clips of this layer advance together at their weight-blended normalized speed, aligned to the heaviest one.</summary>
		public void SyncLayer(int layer)
		{
			if (!syncedLayers.Contains(layer))
				syncedLayers.Add(layer);
			AnimationState lead = null;
			foreach (AnimationState s in states)
				if (s.isEnabled && s.layer == layer && (lead == null || s.weightValue > lead.weightValue))
					lead = s;
			if (lead == null)
				return;
			float normalized = lead.normalizedTime;
			foreach (AnimationState s in states)
				if (s != lead && s.isEnabled && s.layer == layer)
					s.normalizedTime = normalized;
		}

		void OnEnable()
		{
			if (playAutomatically && defaultClip != null)
				Play();
		}

		// ---------------- the update ----------------

		/// <summary>One frame: fades, then times and events, then queued clips. A clip started by an event this frame starts advancing next frame.</summary>
		internal void Advance(float dt)
		{
			AnimationState[] playing = states.Where(s => s.isEnabled).ToArray();
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.fading)
					continue;
				if (dt >= s.fadeTimeLeft - 1e-5f)
					s.weightValue = s.fadeTarget;
				else
				{
					s.weightValue += (s.fadeTarget - s.weightValue) * dt / s.fadeTimeLeft;
					s.fadeTimeLeft -= dt;
				}
				if (s.weightValue == s.fadeTarget)
				{
					s.fading = false;
					if (s.stopWhenFaded && s.fadeTarget <= 0f)
						s.StopNow();
				}
			}

			var layerSpeed = new Dictionary<int, float>();
			foreach (int layer in syncedLayers)
			{
				float sum = 0f, total = 0f;
				foreach (AnimationState s in states)
				{
					if (s.isEnabled && s.layer == layer && s.weightValue > 0f)
					{
						sum += s.weightValue * s.normalizedSpeed;
						total += s.weightValue;
					}
				}
				if (total > 0f)
					layerSpeed[layer] = sum / total;
			}

			foreach (AnimationState s in playing)
			{
				if (!s.isEnabled || !states.Contains(s))
					continue;
				float shared;
				float delta = layerSpeed.TryGetValue(s.layer, out shared) && s.length > 0f ? dt * shared * s.length : dt * s.speed;
				float from = s.time;
				float to = from + delta;
				s.time = to;
				WrapMode mode = s.effectiveWrapMode;
				bool ends = mode == WrapMode.Once && (delta > 0f ? to >= s.length : delta < 0f && to <= 0f);
				if (s.weightValue > 0f && delta != 0f && s.clip != null && s.clip.eventsInOrder.Count > 0)
				{
					AnimationEvents.Fire(this, s, from, to, ends);
					if (destroyed || !gameObject.activeInHierarchy)
						return;
				}
				if (ends && s.isEnabled && s.time == to)
					s.StopNow();
			}

			foreach (QueuedPlay q in queued.ToArray())
			{
				AnimationState s = Find(q.name);
				if (s == null)
					queued.Remove(q);
				else if (!Busy(s, q.mode))
				{
					queued.Remove(q);
					StartQueued(q);
				}
			}
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Engine.afterCoroutines += AdvanceAll;
		}

		/// <summary>Advances every enabled Animation on an active object by the frame's scaled time.</summary>
		static void AdvanceAll()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Animation a in go.components.OfType<Animation>().ToArray())
					if (a.isActiveAndEnabled)
						a.Advance(dt);
			}
		}
	}

	/// <summary>Finds which of a clip's events a state's time passed and sends them to the animated object.</summary>
	internal static class AnimationEvents
	{
		/// <summary>
		/// Fires the events whose times the state passed going from one time to the other: forward, times in [from, to)
		/// (for a Once clip that ends this frame, [from, length]); backward, times in (to, from]. Loop repeats the clip every
		/// length, PingPong every two lengths (the second pass backward); Once and ClampForever pass the clip once. Events
		/// outside [0, length] never fire; an event at the end of a Loop clip fires at the end of each pass, not at time 0.
		/// </summary>
		internal static void Fire(Animation animation, AnimationState state, float from, float to, bool ends)
		{
			List<AnimationEvent> events = state.clip.eventsInOrder;
			double length = state.length;
			WrapMode mode = state.effectiveWrapMode;
			bool forward = to > from;
			double lo = forward ? from : to, hi = forward ? to : from;
			bool closeEnd = false;
			if (ends)
			{
				if (forward)
				{
					hi = Math.Max(lo, length);
					closeEnd = true;
				}
				else
					lo = Math.Min(hi, 0.0);
			}
			var due = new List<(double at, double pass, int order, AnimationEvent e)>();
			for (int i = 0; i < events.Count; i++)
			{
				double t = events[i].time;
				if (length > 0.0 && (t < 0.0 || t > length))
					continue;
				if (length <= 0.0 || mode == WrapMode.Once || mode == WrapMode.ClampForever)
				{
					if (length <= 0.0)
						t = 0.0;
					if (Passed(t, lo, hi, forward, closeEnd))
						due.Add((t, 0.0, i, events[i]));
				}
				else if (mode == WrapMode.Loop)
					AddRepeats(due, events[i], i, t, length, lo, hi, forward);
				else
				{
					AddRepeats(due, events[i], i, t, 2.0 * length, lo, hi, forward);
					if (t > 0.0 && t < length)
						AddRepeats(due, events[i], i, 2.0 * length - t, 2.0 * length, lo, hi, forward);
				}
			}
			if (due.Count == 0)
				return;
			// Equal times: the end of one pass before the start of the next, then the clip's order.
			int sign = forward ? 1 : -1;
			due.Sort((a, b) => a.at != b.at ? sign * a.at.CompareTo(b.at) : a.pass != b.pass ? sign * a.pass.CompareTo(b.pass) : a.order.CompareTo(b.order));
			foreach (var d in due)
			{
				if (animation.destroyed || !animation.gameObject.activeInHierarchy || !state.isEnabled)
					return;
				AnimationEvent sent = d.e.Copy();
				sent.animationState = state;
				Send(animation.gameObject, sent);
			}
		}

		static bool Passed(double t, double lo, double hi, bool forward, bool closeEnd)
		{
			if (forward)
				return t >= lo && (t < hi || (closeEnd && t <= hi));
			return t > lo && t <= hi;
		}

		/// <summary>Adds the event at every time offset + k × period (k ≥ 0: passes start at time 0) inside the swept range, at most 1000 a frame.</summary>
		static void AddRepeats(List<(double, double, int, AnimationEvent)> due, AnimationEvent e, int order, double offset, double period, double lo, double hi, bool forward)
		{
			double k = Math.Max(0.0, Math.Ceiling((lo - offset) / period) - 1.0);
			for (int n = 0; n < 1000; n++, k++)
			{
				double at = offset + k * period;
				if (at > hi)
					break;
				if (Passed(at, lo, hi, forward, false))
					due.Add((at, k, order, e));
			}
		}

		/// <summary>
		/// Calls functionName on every script of the object, as SendMessage does (private and inherited methods too;
		/// an IEnumerator result runs as a coroutine). A one-parameter method gets the event itself, or the parameter
		/// that matches its type: string, float, int (or an enum) or an Object.
		/// </summary>
		static void Send(GameObject go, AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed)
					continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), e.functionName);
				if (m == null)
					continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { Argument(ps[0].ParameterType, e) };
				try
				{
					object result = m.Invoke(c, args);
					if (result is IEnumerator routine && !c.destroyed)
						Engine.StartCoroutine(mb, routine, null);
				}
				catch (TargetInvocationException x)
				{
					Debug.LogException(x.InnerException);
				}
				catch (ArgumentException x)
				{
					Debug.LogError("Failed to call function " + e.functionName + " of class " + c.GetType().Name + ": " + x.Message);
				}
				if (go.destroyed)
					break;
			}
			if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?", go);
		}

		static object Argument(Type type, AnimationEvent e)
		{
			if (type.IsAssignableFrom(typeof(AnimationEvent)))
				return e;
			if (type == typeof(string))
				return e.stringParameter;
			if (type == typeof(float))
				return e.floatParameter;
			if (type == typeof(int))
				return e.intParameter;
			if (type.IsEnum)
				return Enum.ToObject(type, e.intParameter);
			if (typeof(Object).IsAssignableFrom(type))
				return type.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}
