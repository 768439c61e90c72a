// Stand-in for Unity's GameObject: components, activation (running Awake/OnEnable/OnDisable), tags, layers and the scene's object list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		internal bool isPrefab;
		/// <summary>
		/// Any int is kept here; Unity's layer setter accepts only 0 to 31 and logs an error for
		/// anything else.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string may be set here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			isPrefab = Resources.buildingPrefab;
			components.Add(new Transform { owner = this });
			if (!isPrefab) sceneObjects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public bool activeSelf { get { return selfActive; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (isPrefab || destroyed || !selfActive) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(sceneObjects); }
		internal IEnumerable<Component> AllComponents() { return components.ToArray(); }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Activate(this);
		}

		public void SetActiveRecursively(bool value)
		{
			selfActive = value;
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActiveRecursively(value);
			Activate(this);
		}

		// Brings each behaviour of the hierarchy in line with its object's state: Awake once when first active, OnEnable/OnDisable on change.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.AllComponents())
				if (c is MonoBehaviour mb) mb.RefreshState();
			for (int i = 0; i < go.transform.childCount; i++) Activate(go.transform.GetChild(i).gameObject);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// The types whose required components are being added (two components may require each other).
		private readonly List<Type> addingRequired = new List<Type>();

		public Component AddComponent(Type type)
		{
			addingRequired.Add(type);
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent req = (RequireComponent)a;
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null && !addingRequired.Contains(r)) AddComponent(r);
			}
			addingRequired.Remove(type);
			if (type == typeof(Transform)) return transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb) mb.RefreshState();
			return c;
		}

		internal void AttachClone(Component c) { components.Add(c); }
		internal void RemoveComponent(Component c) { components.Remove(c); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			for (int i = 0; i < transform.childCount; i++)
			{
				c = transform.GetChild(i).gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents(type));
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.CollectInChildren(type, includeInactive, list);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		public bool CompareTag(string t) { return tag == t; }

		public static GameObject Find(string name)
		{
			// A path of names: from a top object when it starts with "/", else from any object.
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in sceneObjects)
					if (go.activeInHierarchy && (go.transform.parent == null || !name.StartsWith("/")) && go.name == parts[0])
					{
						Transform t = go.transform;
						for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in sceneObjects)
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in sceneObjects)
				if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return sceneObjects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			sceneObjects.Remove(this);
		}
	}
}
