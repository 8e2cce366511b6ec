// Stand-in for the Unity host (the part of Unity that runs a game; not a rebuilt engine): the scene table,
// the player loop (Awake, OnEnable, Start, Update, coroutines, end-of-frame destroy and scene load),
// blank inspector fields, Instantiate, SendMessage, and the hooks the Player and the tests drive.
// Everything runs on the caller's thread; game network handlers on other threads only enqueue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loadOperations = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> inspectorFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static readonly object logGate = new object();
		static readonly object keyGate = new object();
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static string pendingScene;
		static int buildDepth;
		static bool inStep;
		static bool quitSent;
		static int nextSeq;
		static int frame;
		static float lastFrameTime;

		// Debug.Log sink.
		public static Action<string> Log { get; set; } = Console.WriteLine;

		// Set by Application.Quit.
		public static bool QuitRequested { get; set; }

		// Application.persistentDataPath; PlayerPrefs.json lives here.
		public static string DataPath { get; set; } = Environment.GetEnvironmentVariable("XOCDIA_DATA") is string d && d.Length > 0
			? d
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".xocdia");

		// The folder Resources.Load reads.
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static string LoadedScene { get; private set; } = "";
		internal static float DeltaTime { get; private set; }
		internal static float FrameTime { get; private set; }

		static float Now
		{
			get { return (float)clock.Elapsed.TotalSeconds; }
		}

		#region Public API

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// An asset object outside the scene: never updated, not found, survives scene loads.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.go;
			// A child passes its request on to its root here, unlike Unity, which accepts only
			// root objects and warns otherwise.
			if (!ReferenceEquals(go, null))
				go.tr.root.go.keep = true;
		}

		// Loads a scene now (Application.LoadLevel from game code waits for the end of the frame).
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered with Host.RegisterScene.");
				return;
			}
			foreach (GameObject go in Roots())
				if (!go.isAsset && !go.keep)
					DestroyTree(go);
			LoadedScene = name;
			buildDepth++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				try
				{
					FillPending();
				}
				finally
				{
					buildDepth--;
				}
			}
			SyncAll();
			foreach (AsyncOperation op in loadOperations)
				op.isDone = true;
			loadOperations.Clear();
		}

		// One frame: pending scene load, Start, Update, coroutines, end-of-frame destroys and scene load.
		public static void Step()
		{
			if (inStep)
				return;
			inStep = true;
			try
			{
				float now = Now;
				// The delta is raw elapsed real time, with no Time.timeScale and no
				// Time.maximumDeltaTime cap as Unity applies.
				DeltaTime = frame == 0 ? 0.02f : now - lastFrameTime;
				lastFrameTime = now;
				FrameTime = now;
				frame++;
				lock (keyGate)
				{
					keysDown = keysPressed;
					keysPressed = new HashSet<KeyCode>();
				}
				if (pendingScene != null)
					ApplyPendingLoad();

				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started || !mb.awakened || !mb.enableNotified || mb.destroyed || !mb.go.live)
						continue;
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine)
						StartCoroutine(mb, routine);
				}
				// Only Update is sent each frame; FixedUpdate and LateUpdate are never called
				// here, unlike Unity.
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started && mb.enableNotified && !mb.destroyed && mb.go.live)
						Call(mb, "Update");
				}
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done)
						continue;
					if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
						co.done = true;
					else
						Advance(co);
				}
				coroutines.RemoveAll(c => c.done);
				ProcessDestroyQueue();
				if (pendingScene != null)
					ApplyPendingLoad();
			}
			finally
			{
				keysDown = new HashSet<KeyCode>();
				inStep = false;
			}
		}

		// Steps frames (about 10 ms apart) until the condition holds; false on timeout.
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (true)
			{
				if (condition())
					return true;
				if (sw.Elapsed.TotalSeconds >= timeoutSeconds)
					return false;
				Step();
				Thread.Sleep(10);
			}
		}

		public static void Run(float seconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			do
			{
				Step();
				Thread.Sleep(10);
			}
			while (sw.Elapsed.TotalSeconds < seconds);
		}

		// Input.GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key)
		{
			lock (keyGate)
				keysPressed.Add(key);
		}

		// Destroys every object (kept ones and prefabs too), forgets the scenes, reloads PlayerPrefs.
		public static void Reset()
		{
			foreach (GameObject go in Roots())
				DestroyTree(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			loadOperations.Clear();
			scenes.Clear();
			pendingScene = null;
			LoadedScene = "";
			QuitRequested = false;
			quitSent = false;
			buildDepth = 0;
			lock (keyGate)
			{
				keysPressed = new HashSet<KeyCode>();
				keysDown = new HashSet<KeyCode>();
			}
			PlayerPrefs.Reload();
		}

		// GameObject.Find(path) among active objects, else the first active object holding a component of that type name.
		// "name#n" takes the n-th of the objects that match (1 = the first), as Dump numbers them.
		public static GameObject FindObject(string pathOrComponent)
		{
			int n = 1, hash = pathOrComponent.LastIndexOf('#');
			if (hash > 0 && int.TryParse(pathOrComponent.Substring(hash + 1), out int nth))
			{
				n = nth;
				pathOrComponent = pathOrComponent.Substring(0, hash);
			}
			List<GameObject> found = FindAll(pathOrComponent);
			if (found.Count == 0)
				foreach (GameObject go in SceneObjects())
					foreach (Component c in go.components)
						if (c.GetType().Name == pathOrComponent && !found.Contains(go))
							found.Add(go);
			return n >= 1 && n <= found.Count ? found[n - 1] : null;
		}

		// Every active object path with its components, and UILabel text / UIInput value.
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Roots())
				if (!go.isAsset)
					DumpTree(go, "", sb);
			return sb.ToString();
		}

		#endregion

		#region Objects, activation and fill

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		static bool IsAsset(GameObject go)
		{
			return go.tr.root.go.isAsset;
		}

		static bool ShouldBeLive(GameObject go)
		{
			return !go.destroyed && go.activeInHierarchy && !IsAsset(go);
		}

		static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && go.tr.parentTr is null)
					roots.Add(go);
			return roots;
		}

		// Active scene objects in creation order.
		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (ShouldBeLive(go))
					list.Add(go);
			return list;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.live && !go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb)
							list.Add(mb);
			return list;
		}

		internal static GameObject FindPath(string path)
		{
			List<GameObject> found = FindAll(path);
			return found.Count > 0 ? found[0] : null;
		}

		// The active objects whose path ends with `path` (or is it, when rooted), in creation order.
		static List<GameObject> FindAll(string path)
		{
			List<GameObject> found = new List<GameObject>();
			if (string.IsNullOrEmpty(path))
				return found;
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				Transform t = go.tr;
				int i = parts.Length - 1;
				for (; i >= 0 && !(t is null) && t.go.name == parts[i]; i--)
					t = t.parentTr;
				if (i < 0 && (!rooted || t is null))
					found.Add(go);
			}
			return found;
		}

		static Component AddRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			c.seq = ++nextSeq;
			go.components.Add(c);
			return c;
		}

		// AddComponent (blank = added by GetComponent*: its inspector fields are filled, as after a build).
		internal static Component AddComponent(GameObject go, Type type, bool blank)
		{
			// A destroyed object gives null here, unlike Unity, which throws
			// MissingReferenceException on use of a destroyed object.
			if (go.destroyed)
				return null;
			if (type == typeof(Transform))
				return go.tr;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type");
				return null;
			}
			Component c = AddRaw(go, type);
			if (buildDepth > 0 || IsAsset(go))
				return c;
			if (blank)
			{
				buildDepth++;
				try
				{
					Fill(c, new List<Type>());
				}
				finally
				{
					buildDepth--;
				}
			}
			else
			{
				c.filled = true;
			}
			Sync(go);
			return c;
		}

		static FieldInfo[] InspectorFields(Type t)
		{
			if (inspectorFields.TryGetValue(t, out FieldInfo[] found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type ft = f.FieldType;
				bool fillable = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract
					&& ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour));
				if (fillable && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), true))
					list.Add(f);
			}
			return inspectorFields[t] = list.ToArray();
		}

		// Null public GameObject/Component fields get a blank child named after the field. A field whose type
		// is already being filled further up is left null.
		static void Fill(Component c, List<Type> stack)
		{
			if (c.filled)
				return;
			c.filled = true;
			stack.Add(c.GetType());
			foreach (FieldInfo f in InspectorFields(c.GetType()))
			{
				Type ft = f.FieldType;
				// Unity leaves an unassigned reference field unset and creates no object; here it
				// gets a new child named after the field.
				if (f.GetValue(c) != null || stack.Contains(ft))
					continue;
				GameObject child = new GameObject(f.Name);
				child.tr.Attach(c.go.tr);
				if (ft == typeof(GameObject))
				{
					f.SetValue(c, child);
				}
				else if (ft == typeof(Transform))
				{
					f.SetValue(c, child.tr);
				}
				else
				{
					Component blank = AddRaw(child, ft);
					f.SetValue(c, blank);
					Fill(blank, stack);
				}
			}
			stack.RemoveAt(stack.Count - 1);
		}

		static void FillPending()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.destroyed || IsAsset(go))
					continue;
				foreach (Component c in go.components.ToArray())
					if (!c.filled)
						Fill(c, new List<Type>());
			}
		}

		// Brings Awake/OnEnable/OnDisable up to date with the active state of go and its children.
		internal static void Sync(GameObject go)
		{
			if (buildDepth > 0 || ReferenceEquals(go, null))
				return;
			List<Component> wake = new List<Component>();
			SyncTree(go, wake);
			Wake(wake);
		}

		static void SyncAll()
		{
			if (buildDepth > 0)
				return;
			List<Component> wake = new List<Component>();
			foreach (GameObject go in Roots())
				SyncTree(go, wake);
			Wake(wake);
		}

		static void SyncTree(GameObject go, List<Component> wake)
		{
			if (go.destroyed)
				return;
			if (ShouldBeLive(go))
			{
				go.live = true;
				foreach (Component c in go.components)
					if (!c.destroyed && (!c.awakened || (c is Behaviour b && b.enabledFlag && !b.enableNotified)))
						wake.Add(c);
			}
			else if (go.live)
			{
				go.live = false;
				Disable(go);
			}
			foreach (Transform child in go.tr.children.ToArray())
				SyncTree(child.go, wake);
		}

		static void Wake(List<Component> wake)
		{
			wake.Sort((a, b) => a.seq.CompareTo(b.seq));
			foreach (Component c in wake)
			{
				if (c.destroyed || !c.go.live || !ShouldBeLive(c.go))
					continue;
				if (!c.awakened)
				{
					c.awakened = true;
					if (c is MonoBehaviour)
						Call(c, "Awake");
					if (c.destroyed || !c.go.live)
						continue;
				}
				if (c is Behaviour b && b.enabledFlag && !b.enableNotified)
				{
					b.enableNotified = true;
					if (c is MonoBehaviour)
						Call(c, "OnEnable");
				}
			}
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
					StopCoroutines(mb);
				if (c is Behaviour b && b.enableNotified)
				{
					b.enableNotified = false;
					if (c is MonoBehaviour)
						Call(c, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || ReferenceEquals(b.go, null) || !b.go.live || !b.awakened)
				return;
			if (b.enabledFlag && !b.enableNotified)
			{
				b.enableNotified = true;
				if (b is MonoBehaviour)
					Call(b, "OnEnable");
			}
			else if (!b.enabledFlag && b.enableNotified)
			{
				b.enableNotified = false;
				if (b is MonoBehaviour)
					Call(b, "OnDisable");
			}
		}

		#endregion

		#region Destroy, scene load, quit

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Now + delay));
		}

		static void ProcessDestroyQueue()
		{
			float now = Now;
			List<Object> due = new List<Object>();
			destroyQueue.RemoveAll(e =>
			{
				if (e.Value > now)
					return false;
				due.Add(e.Key);
				return true;
			});
			foreach (Object obj in due)
				DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			if (obj is GameObject go)
				DestroyTree(go);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.tr.children)
				Collect(child.go, tree);
		}

		static void DestroyTree(GameObject root)
		{
			if (root.destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject go in tree)
			{
				if (go.live)
				{
					go.live = false;
					Disable(go);
				}
				else
				{
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb)
							StopCoroutines(mb);
				}
			}
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
					if (c.awakened && c is MonoBehaviour && !c.destroyed)
						Call(c, "OnDestroy");
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
			}
			if (!(root.tr.parentTr is null))
				root.tr.Attach(null);
			objects.RemoveAll(g => g.destroyed);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
				StopCoroutines(mb);
			if (c is Behaviour b && b.enableNotified)
			{
				b.enableNotified = false;
				Call(c, "OnDisable");
			}
			if (c.awakened && c is MonoBehaviour)
				Call(c, "OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingScene = name;
			if (op != null)
				loadOperations.Add(op);
		}

		static void ApplyPendingLoad()
		{
			string name = pendingScene;
			pendingScene = null;
			LoadScene(name);
		}

		internal static void Quit()
		{
			QuitRequested = true;
			Write("Application.Quit");
			if (quitSent)
				return;
			quitSent = true;
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.destroyed)
					Call(mb, "OnApplicationQuit");
		}

		#endregion

		#region Instantiate

		internal static Object Instantiate(Object original, Vector3? position)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (ReferenceEquals(source, null))
			{
				// Objects that are neither GameObjects nor components get a shallow field copy
				// here, so reference fields such as lists stay shared, whereas Unity copies them
				// through serialization.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool inBuild = buildDepth > 0;
			GameObject clone;
			buildDepth++;
			try
			{
				clone = CloneTree(source, map, null);
				clone.name = source.name + "(Clone)";
				if (position.HasValue)
					clone.tr.localPosition = position.Value;
				List<Component> made = new List<Component>();
				foreach (KeyValuePair<Object, Object> kv in map)
				{
					if (kv.Key is Component from && !(from is Transform))
					{
						CopyFields(from, (Component)kv.Value, map);
						made.Add((Component)kv.Value);
					}
				}
				if (!inBuild)
					foreach (Component c in made)
						Fill(c, new List<Type>());
			}
			finally
			{
				buildDepth--;
			}
			if (!inBuild)
				Sync(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeFlag = source.activeFlag;
			go.tr.localPosition = source.tr.localPosition;
			go.tr.localScale = source.tr.localScale;
			if (!(parent is null))
				go.tr.Attach(parent);
			map[source] = go;
			map[source.tr] = go.tr;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = AddRaw(go, c.GetType());
				if (c is Behaviour b)
					((Behaviour)copy).enabledFlag = b.enabledFlag;
				map[c] = copy;
			}
			foreach (Transform child in source.tr.children.ToArray())
				if (!child.go.destroyed)
					CloneTree(child.go, map, go.tr);
			return go;
		}

		// Public fields of the types Unity would serialize (not dictionaries, queues or delegates).
		static FieldInfo[] CopiedFields(Type t)
		{
			if (copiedFields.TryGetValue(t, out FieldInfo[] found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			// Only public fields are copied here; Unity also copies private fields marked
			// [SerializeField].
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType, true))
					list.Add(f);
			return copiedFields[t] = list.ToArray();
		}

		static bool Serializable(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return allowList && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowList && Serializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType)
				return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in CopiedFields(t))
					f.SetValue(to, CloneValue(f.GetValue(from), map, true));
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, bool deep)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map, false), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CloneValue(item, map, false));
				return copy;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string) || !deep)
				return value;
			// A [Serializable] class: its own copy, with references into the tree remapped.
			object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(AnyInstance))
					if (f.GetValue(clone) is Object inner && map.TryGetValue(inner, out Object mappedInner))
						f.SetValue(clone, mappedInner);
			return clone;
		}

		#endregion

		#region Messages and coroutines

		// An instance method by name (any visibility) declared by the script class or one of its game bases.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			if (methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
				}
			}
			return methods[key] = found;
		}

		// Calls a method; an exception is logged, as Unity does, and the loop goes on.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static object Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			return m == null ? null : Invoke(c, m, null);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go.destroyed)
				return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed)
					continue;
				Type type = c.GetType();
				MethodInfo with = FindMethod(type, methodName, 1);
				if (with != null && value != null && !with.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					with = null;
				MethodInfo without = FindMethod(type, methodName, 0);
				MethodInfo m = hasValue ? with ?? without : without ?? with;
				if (m == null)
					continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
				}
				if (Invoke(c, m, args) is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (owner.destroyed || !owner.go.activeInHierarchy || IsAsset(owner.go))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.waitFor = co;  // run the first part now
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner))
					co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (ReferenceEquals(w, co))
				return true;
			if (w is WaitForSeconds)
				return frame > co.yieldFrame && FrameTime >= co.resumeAt;
			if (w is WWW www)
				return www.isDone;
			if (w is Coroutine other)
				return other.done;
			if (w is AsyncOperation op)
				return op.isDone;
			return frame > co.yieldFrame;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done && Ready(co))
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					co.waitFor = co;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					co.waitFor = co;
					continue;
				}
				co.waitFor = yielded;
				co.yieldFrame = frame;
				if (yielded is WaitForSeconds wait)
					co.resumeAt = Now + wait.seconds;
			}
		}

		#endregion

		#region Logging, input, dump

		internal static void Write(string message)
		{
			lock (logGate)
			{
				Action<string> sink = Log;
				if (sink != null)
					sink(message);
			}
		}

		internal static bool IsKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		static void DumpTree(GameObject go, string prefix, StringBuilder sb)
		{
			if (!go.activeFlag)
				return;
			string path = prefix + go.name;
			List<string> names = new List<string>();
			string extra = "";
			foreach (Component c in go.components)
			{
				if (c is Transform)
					continue;
				string typeName = c.GetType().Name;
				names.Add(typeName);
				if (typeName == "UILabel")
					extra += " text=" + Quote(ReadMember(c, "text"));
				else if (typeName == "UIInput")
					extra += " value=" + Quote(ReadMember(c, "value"));
			}
			List<GameObject> same = FindAll("/" + path);
			sb.Append(path).Append(same.Count > 1 ? "#" + (same.IndexOf(go) + 1) : "").Append(" [").Append(string.Join(", ", names)).Append(']').Append(extra).Append('\n');
			foreach (Transform child in go.tr.children)
				DumpTree(child.go, path + "/", sb);
		}

		static object ReadMember(object target, string member)
		{
			Type t = target.GetType();
			FieldInfo f = t.GetField(member);
			if (f != null)
				return f.GetValue(target);
			PropertyInfo p = t.GetProperty(member);
			return p != null ? p.GetValue(target) : null;
		}

		static string Quote(object value)
		{
			string s = value == null ? "" : value.ToString();
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
		}

		#endregion
	}
}
