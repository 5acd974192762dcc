// Part of the stand-in for the Unity engine: GameObject (components, activation, tags, messages, lookups).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	/// <summary>A named, tagged holder of components in the scene hierarchy.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		/// <summary>A prefab asset: inactive in the scene, its copies come out active (EngineHost.Prefab).</summary>
		internal bool isPrefab;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		GameObject(string name, bool bare)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public string tag
		{
			get { return _tag; }
			// Any string is stored and null becomes "Untagged"; Unity rejects a tag not defined in
			// its tag manager.
			set { _tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any number is kept here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentRaw)
					if (!t.gameObject.selfActive)
						return false;
				return !destroyed;
			}
		}

		/// <summary>The legacy property: reads whether this object is active in the hierarchy, and sets its own active flag.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			var before = Engine.ActiveBehaviours(this);
			selfActive = value;
			Engine.ActivationChanged(this, before);
		}

		public void SetActiveRecursively(bool state)
		{
			var before = Engine.ActiveBehaviours(this);
			foreach (Transform t in transform.AllBelow())
				t.gameObject.selfActive = state;
			Engine.ActivationChanged(this, before);
		}

		public bool CompareTag(string tag)
		{
			// A plain string comparison, so an undefined tag just gives false, where Unity also
			// reports an error.
			return _tag == tag;
		}

		// ---------------- components ----------------

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type required in r.types)
					if (GetComponent(required) == null)
						AddComponent(required);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Engine.FindType(className));
		}

		IEnumerable<Component> Live(Type type)
		{
			return components.Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public Component GetComponent(Type type)
		{
			return Live(type).FirstOrDefault();
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		public Component[] GetComponents(Type type)
		{
			return Live(type).ToArray();
		}

		public T[] GetComponents<T>() where T : class
		{
			return Live(typeof(T)).Cast<T>().ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentsInChildren(type, false).FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return transform.AllBelow()
				.Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.Live(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.parentRaw)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null && t.gameObject.activeInHierarchy)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() where T : class
		{
			return GetComponentInParent(typeof(T)) as T;
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var result = new List<Component>();
			for (Transform t = transform; t != null; t = t.parentRaw)
				if (includeInactive || t.gameObject.activeInHierarchy)
					result.AddRange(t.gameObject.Live(type));
			return result.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false) where T : class
		{
			return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		// ---------------- messages ----------------

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(this, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parentRaw)
				received |= Engine.Send(t.gameObject, methodName, value, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Transform t in transform.AllBelow().ToArray())
				if (t.gameObject.activeInHierarchy)
					received |= Engine.Send(t.gameObject, methodName, parameter, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		// ---------------- lookups ----------------

		/// <summary>Finds an active object by name, or by a path such as "Parent/Child".</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy)
					continue;
				if (name.StartsWith("/") && go.transform.parentRaw != null)
					continue;
				Transform found = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag no object carries, defined or not, gives an empty array; Unity throws for a
			// tag that is not defined.
			return Engine.objects.Where(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
	}
}
