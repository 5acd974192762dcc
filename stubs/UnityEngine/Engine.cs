// Part of the stand-in for the Unity engine: the player loop (object lifecycle, messages, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's internal state and frame loop; the host drives it through EngineHost.</summary>
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		class PendingDestroy
		{
			public Object target;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<PendingDestroy> toDestroy = new List<PendingDestroy>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		internal static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
		internal static int suspendAwake;
		internal static int? pendingLevel;

		/// <summary>Phases that the rest of the stand-in hooks into (physics, animation, rendering, GUI).</summary>
		internal static Action afterFixedUpdate, afterCoroutines, beforeGUI, afterGUI, onReset;

		/// <summary>Around each behaviour's OnGUI, so the GUI knows whose drawing it records.</summary>
		internal static Action<Behaviour> beforeOnGUI, afterOnGUI;

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			executionOrder.Clear();
			scenes.Clear();
			suspendAwake = 0;
			pendingLevel = null;
			WWW.Reset();
			onReset?.Invoke();
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null)
					return t;
			}
			return null;
		}

		// ---------------- messages ----------------

		/// <summary>The method SendMessage would call: the nearest class declaring it, the parameterless overload first.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (methodCache.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToArray();
				m = found.FirstOrDefault(x => x.GetParameters().Length == 0) ?? found.FirstOrDefault();
			}
			methodCache[(type, name)] = m;
			return m;
		}

		internal static bool HasMethod(Component c, string name)
		{
			return FindMethod(c.GetType(), name) != null;
		}

		/// <summary>Calls a message on a component; exceptions are logged as the engine does and the loop goes on.</summary>
		internal static object Invoke(Component c, string name, object arg, bool raw = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
			{
				if (raw)
					throw new MissingMethodException(c.GetType().Name, name);
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb && !raw)
					return StartCoroutine(mb, routine, null);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + e.Message);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), name) != null)
					{
						received = true;
						Invoke(c, name, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		static int OrderOf(Component c)
		{
			int order;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (executionOrder.TryGetValue(t, out order))
					return order;
			return 0;
		}

		/// <summary>The live behaviours that define a message, in script execution order.</summary>
		static List<Behaviour> Receivers(string name)
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is Behaviour b && b.isActiveAndEnabled && FindMethod(c.GetType(), name) != null)
						list.Add(b);
			}
			return list.OrderBy(OrderOf).ToList();
		}

		internal static void Broadcast(string name, object arg = null)
		{
			foreach (Behaviour b in Receivers(name))
				if (b.isActiveAndEnabled)
					Invoke(b, name, arg);
		}

		// ---------------- lifecycle ----------------

		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			Invoke(c, "Awake", null);
			if (c is Behaviour b && b.isActiveAndEnabled)
				Invoke(c, "OnEnable", null);
		}

		internal static void ComponentAdded(Component c)
		{
			if (suspendAwake == 0 && c.owner.activeInHierarchy)
				Awaken(c);
		}

		/// <summary>Wakes every component of these objects that is active and asleep, in script execution order.</summary>
		internal static void AwakeObjects(IEnumerable<GameObject> created)
		{
			List<Component> list = created.Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components).Where(c => !c.awoken).OrderBy(OrderOf).ToList();
			foreach (Component c in list)
				if (c.owner.activeInHierarchy)
					Awaken(c);
		}

		internal static HashSet<Component> ActiveBehaviours(GameObject go)
		{
			var set = new HashSet<Component>();
			foreach (Transform t in go.transform.AllBelow())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components)
						set.Add(c);
			return set;
		}

		internal static void ActivationChanged(GameObject go, HashSet<Component> before)
		{
			foreach (Transform t in go.transform.AllBelow().ToArray())
			{
				bool now = t.gameObject.activeInHierarchy;
				foreach (Component c in t.gameObject.components.ToArray())
				{
					bool was = before.Contains(c);
					if (now && !was)
					{
						if (!c.awoken)
						{
							if (suspendAwake == 0)
								Awaken(c);
						}
						else if (c is Behaviour b && b.enabled)
							Invoke(c, "OnEnable", null);
					}
					else if (!now && was && c.awoken)
					{
						if (c is Behaviour b && b.enabled)
							Invoke(c, "OnDisable", null);
						StopCoroutinesOf(c);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool wasActive)
		{
			bool now = b.isActiveAndEnabled;
			if (now && !wasActive)
				Invoke(b, "OnEnable", null);
			else if (!now && wasActive)
				Invoke(b, "OnDisable", null);
		}

		static void StopCoroutinesOf(Component c)
		{
			foreach (Coroutine co in coroutines.Where(x => x.owner == c).ToArray())
				FinishCoroutine(co);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			toDestroy.Add(new PendingDestroy { target = obj, due = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.AllBelow().Reverse().ToArray())
				{
					foreach (Component c in t.gameObject.components.ToArray())
						DestroyComponent(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.parentRaw?.children.Remove(go.transform);
				go.transform.parentRaw = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform)
					DestroyNow(c.gameObject);
				else
				{
					DestroyComponent(c);
					c.owner.components.Remove(c);
				}
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c.awoken)
			{
				if (c is Behaviour b && b.isActiveAndEnabled)
					Invoke(c, "OnDisable", null);
				Invoke(c, "OnDestroy", null);
			}
			c.destroyed = true;
			StopCoroutinesOf(c);
			invokes.RemoveAll(i => i.owner == c);
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (routine == null)
			{
				c.done = true;
				return c;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.done)
				return;
			if (c.owner.destroyed)
			{
				FinishCoroutine(c);
				return;
			}
			c.waitingFor = null;
			try
			{
				if (!c.routine.MoveNext())
				{
					FinishCoroutine(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				FinishCoroutine(c);
				return;
			}
			object y = c.routine.Current;
			if (y is IEnumerator nested)
				y = StartCoroutine(c.owner, nested, null);
			c.waitingFor = y;
			c.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w)
				c.waitUntil = Time.time + w.seconds;
		}

		internal static void FinishCoroutine(Coroutine c)
		{
			if (c.done)
				return;
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine waiter in coroutines.Where(x => x.waitingFor == c).ToArray())
				Resume(waiter);
		}

		static void RunCoroutines(Func<Coroutine, bool> due)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && due(c))
					Resume(c);
		}

		static bool DueInUpdate(Coroutine c)
		{
			if (Time.frameCount < c.resumeFrame)
				return false;
			object w = c.waitingFor;
			if (w is WaitForSeconds)
				return Time.time >= c.waitUntil;
			if (w is Coroutine co)
				return co.done;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate)
				return false;
			if (w is WWW www)
				return www.isDone;
			return !(w is YieldInstruction y) || y.ready;
		}

		// ---------------- the frame ----------------

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.destroyed || !go.activeInHierarchy)
						continue;
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().OrderBy(OrderOf).ToArray())
					{
						if (mb.started || !mb.isActiveAndEnabled)
							continue;
						mb.started = true;
						any = true;
						Invoke(mb, "Start", null);
					}
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.time < i.due || !invokes.Contains(i))
					continue;
				if (i.repeat < 0f)
					invokes.Remove(i);
				else
					i.due += Mathf.Max(i.repeat, 0.0001f);
				if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy)
					Invoke(i.owner, i.method, null);
			}
		}

		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			if (Time.timeScale > 0f)
			{
				// FixedUpdate runs exactly once per frame whenever time scale is above zero,
				// whereas Unity runs it zero or more times a frame, depending on how much
				// fixed-step time has built up.
				Broadcast("FixedUpdate");
				afterFixedUpdate?.Invoke();
				RunCoroutines(c => c.waitingFor is WaitForFixedUpdate);
			}
			Broadcast("Update");
			RunInvokes();
			WWW.Settle();
			RunCoroutines(DueInUpdate);
			afterCoroutines?.Invoke();
			Broadcast("LateUpdate");
			beforeGUI?.Invoke();
			// Each live receiver gets OnGUI once per frame here, whereas Unity calls OnGUI several
			// times a frame, once for each GUI event such as layout, repaint and input.
			foreach (Behaviour b in Receivers("OnGUI"))
			{
				if (!b.isActiveAndEnabled)
					continue;
				beforeOnGUI?.Invoke(b);
				Invoke(b, "OnGUI", null);
				afterOnGUI?.Invoke(b);
			}
			afterGUI?.Invoke();
			RunCoroutines(c => c.waitingFor is WaitForEndOfFrame);
			foreach (PendingDestroy d in toDestroy.ToArray())
			{
				if (Time.time >= d.due)
				{
					toDestroy.Remove(d);
					DestroyNow(d.target);
				}
			}
			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				LoadNow(level);
			}
			Input.EndFrame();
		}

		internal static void LoadNow(int index)
		{
			var scene = scenes.FirstOrDefault(s => s.index == index);
			if (scene.build == null)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it is not registered with the host.");
				return;
			}
			foreach (GameObject go in objects.Where(o => o.transform.parentRaw == null && !o.keepOnLoad).ToArray())
				DestroyNow(go);
			toDestroy.RemoveAll(d => d.target.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.name;
			Time.LevelLoaded();
			var existing = new HashSet<GameObject>(objects);
			suspendAwake++;
			try
			{
				scene.build();
			}
			finally
			{
				suspendAwake--;
			}
			AwakeObjects(objects.Where(o => !existing.Contains(o)).ToArray());
			Broadcast("OnLevelWasLoaded", index);
		}
	}
}
