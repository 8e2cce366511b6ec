// Stand-in for Unity's GameObject (the host, not a rebuilt engine): a name, a tag, an active flag,
// a Transform and a list of components. GetComponent* add a blank component when one is missing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform tr;
		internal bool activeFlag = true;
		internal bool live;       // Awake/OnEnable delivered for the current active state
		internal bool isAsset;    // root of a prefab made by Host.CreatePrefab
		internal bool keep;       // DontDestroyOnLoad (set on the root)

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Host.Register(this);
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentTr)
					if (!t.go.activeFlag)
						return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed)
				return;
			activeFlag = value;
			Host.Sync(this);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return Host.AddComponent(this, type, false);
		}

		internal Component Find(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		internal Component Blank(Type type)
		{
			if (destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
				return null;
			return Host.AddComponent(this, type, true);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			// A missing component is added blank here (null only for abstract, interface or
			// non-component types), unlike Unity, which returns null.
			return Find(type) ?? Blank(type);
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = (T)(object)Find(typeof(T));
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			Type type = typeof(T);
			// After the active children, this also searches inactive children and then adds a
			// blank component, whereas Unity's default search skips inactive children and returns
			// null.
			return (T)(object)(Find(type) ?? FindInChildren(tr, type, true) ?? FindInChildren(tr, type, false) ?? Blank(type));
		}

		static Component FindInChildren(Transform t, Type type, bool activeOnly)
		{
			foreach (Transform child in t.children)
			{
				if (activeOnly && !child.go.activeFlag)
					continue;
				Component c = child.go.Find(type) ?? FindInChildren(child, type, activeOnly);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			Type type = typeof(T);
			for (Transform t = tr; t != null; t = t.parentTr)
			{
				Component c = t.go.Find(type);
				if (c != null)
					return (T)(object)c;
			}
			return (T)(object)Blank(type);
		}

		public void SendMessage(string methodName)
		{
			Host.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Host.SendMessage(this, methodName, value, true);
		}

		public static GameObject Find(string name)
		{
			return Host.FindPath(name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Host.SceneObjects())
				if (go.tag == tag)
					return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}
}
