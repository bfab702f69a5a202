// Stand-in for Unity's engine API (UnityEngine): Engine, the host-facing side: scenes, the frame loop, messages,
// object lifecycle, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const int DefaultSeed = 12345;

		// Length of a frame in unscaled seconds; Time.deltaTime is FrameTime * Time.timeScale. Each frame runs one
		// FixedUpdate and physics step of that length, none while timeScale is 0 (as Unity runs none then).
		public static float FrameTime = 1f / 60f;
		// OnGUI is called once a frame, after LateUpdate, only while this is set.
		public static bool CallOnGUI;
		public static bool QuitRequested;
		public static string CurrentScene { get; set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static int buildDepth;
		internal static int prefabDepth;
		internal static string pendingLoad;
		static RenderTexture screenTexture;

		internal class InvokeEntry
		{
			public string method;
			public double due;
			public float rate;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.dontDestroy)
					DestroyNow(go);
			CurrentScene = name;
			BeginSceneBuild();
			try
			{
				build();
			}
			finally
			{
				EndSceneBuild();
			}
		}

		// While a scene is being built, Awake and OnEnable of new components wait for EndSceneBuild.
		public static void BeginSceneBuild() { buildDepth++; }

		public static void EndSceneBuild()
		{
			if (buildDepth == 0 || --buildDepth > 0)
				return;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in list)
				b.pendingAwake = false;
			foreach (MonoBehaviour b in list)
				Sync(b);
		}

		// GameObjects created between these are prefabs: assets outside the scene that get no messages, are not
		// found by Find, survive scene loads, and are meant to be cloned with Instantiate.
		public static void BeginPrefabBuild() { prefabDepth++; }
		public static void EndPrefabBuild() { if (prefabDepth > 0) prefabDepth--; }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++)
				Step();
		}

		public static void Step()
		{
			Time.frameCount++;
			float dt = FrameTime * Time.timeScale;
			Time.deltaTime = dt;
			Time.timeD += dt;
			StartPass();
			if (dt > 0f)
			{
				Pass("FixedUpdate");
				Physics.Step(dt);
			}
			StartPass();
			Pass("Update");
			Animate();
			RunScheduled();
			Pass("LateUpdate");
			Render();
			// Objects due this frame are destroyed here, after LateUpdate, camera effects and
			// OnGUI; Unity destroys them after the Update loop, before rendering.
			List<KeyValuePair<Object, double>> due = pendingDestroy.FindAll(p => p.Value <= Time.timeD);
			pendingDestroy.RemoveAll(p => p.Value <= Time.timeD);
			foreach (KeyValuePair<Object, double> p in due)
				DestroyNow(p.Key);
			if (pendingLoad != null)
			{
				string scene = pendingLoad;
				pendingLoad = null;
				LoadScene(scene);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			pendingDestroy.Clear();
			pendingLoad = null;
			buildDepth = prefabDepth = 0;
			Input.ClearAll();
			Time.Reset();
			FrameTime = 1f / 60f;
			QuitRequested = CallOnGUI = false;
			CurrentScene = null;
			Random.seed = DefaultSeed;
			Physics.contacts.Clear();
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started)
					Call(b, message, null, false);
		}

		static void Animate()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.prefab && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Animation a && a.enabled)
							a.Sample();
		}

		static void RunScheduled()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				foreach (InvokeEntry e in b.invokes.ToArray())
				{
					if (e.due > Time.timeD || b.destroyed || !b.invokes.Contains(e))
						continue;
					if (e.rate > 0f)
						e.due += e.rate;
					else
						b.invokes.Remove(e);
					if (!Call(b, e.method, null, false))
						Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + e.method + " couldn't be called.");
				}
				foreach (Coroutine c in b.coroutines.ToArray())
					if (!c.done && c.lastFrame < Time.frameCount && c.waitUntil <= Time.timeD && (c.waitFor == null || c.waitFor.done))
						Advance(b, c);
			}
		}

		static void Render()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Camera cam = go.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !go.activeInHierarchy)
					continue;
				if (screenTexture == null || screenTexture.width != Screen.width || screenTexture.height != Screen.height)
					screenTexture = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (Component c in go.components.ToArray())
				{
					// The source texture gets no rendered image, as nothing draws here, and the
					// destination is always null, as for an effect writing to the screen.
					MethodInfo m = c is MonoBehaviour b && b.live && b.started ? FindMethod(b.GetType(), "OnRenderImage", 2) : null;
					if (m != null)
						Invoke((MonoBehaviour)c, m, new object[] { screenTexture, null });
				}
			}
			// Unity instead calls OnGUI once per GUI event, so at least twice a frame, for layout
			// and repaint.
			if (CallOnGUI)
				Pass("OnGUI");
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activation and `enabled`.
		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || b.pendingAwake || b.go == null || b.go.prefab)
				return;
			bool act = b.go.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
				if (b.destroyed)
					return;
				act = b.go.activeInHierarchy;
			}
			bool want = act && b.enabledFlag && !b.go.dying;
			if (want && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable", null, false);
			}
			else if (!want && b.live)
			{
				b.live = false;
				Call(b, "OnDisable", null, false);
			}
			if (!act)
				b.StopAllCoroutines();
		}

		internal static void SyncTree(GameObject root)
		{
			if (root.prefab)
				return;
			foreach (GameObject go in root.Tree())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b)
						Sync(b);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: can't add component of type " + type);
				return null;
			}
			Component c = (Component)Create(type);
			Attach(go, c);
			if (c is MonoBehaviour b)
				Wake(b);
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour b && !go.prefab)
				behaviours.Add(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (buildDepth > 0 && !b.go.prefab)
			{
				b.pendingAwake = true;
				pendingAwake.Add(b);
			}
			else
				Sync(b);
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				try
				{
					foreach (Type t in a.GetTypes())
						if (t.Name == name && typeof(Component).IsAssignableFrom(t))
							found = t;
				}
				catch (ReflectionTypeLoadException)
				{
				}
			return typesByName[name] = found;
		}

		static object Create(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// ---- Messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name and parameter count that a message reaches, of any access level, declared on the
		// class or a base class below MonoBehaviour.
		static MethodInfo FindMethod(Type type, string name, int n)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, n), out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == n)
					{
						found = m;
						break;
					}
			return methods[(type, name, n)] = found;
		}

		// Calls a message on one behaviour (with an argument, a one-parameter method is preferred, else a parameterless
		// one); false when it has no such method. Exceptions are printed, as Unity logs them, and do not stop the
		// caller. A message that returns IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo m = (hasArg ? FindMethod(b.GetType(), name, 1) : null) ?? FindMethod(b.GetType(), name, 0);
			if (m == null)
				return false;
			object result = Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			if (result is IEnumerator routine)
				StartCoroutine(b, routine);
			return true;
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// SendMessage: calls the method on every behaviour of the object.
		internal static void Send(GameObject target, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!target.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in target.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					received |= Call(b, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine };
			b.coroutines.Add(c);
			Advance(b, c);
			return c;
		}

		// Runs a coroutine to its next yield: null or anything else waits a frame, WaitForSeconds waits scaled time,
		// a Coroutine or a nested IEnumerator waits for that one to end.
		static void Advance(MonoBehaviour b, Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.waitFor = null;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				b.coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds w)
				c.waitUntil = Time.timeD + w.seconds;
			else if (y is Coroutine other)
				c.waitFor = other;
			else if (y is IEnumerator nested)
				c.waitFor = StartCoroutine(b, nested);
		}

		// ---- Destroy ----

		internal static void DestroyLater(Object obj, float t)
		{
			if ((object)obj != null)
				pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.dying)
				return;
			if (obj is GameObject root)
			{
				List<GameObject> tree = root.Tree();
				foreach (GameObject go in tree)
					go.dying = true;
				foreach (GameObject go in tree)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b)
							Sync(b);
				foreach (GameObject go in tree)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && b.awoken)
							Call(b, "OnDestroy", null, false);
				root.transform.parent?.children.Remove(root.transform);
				foreach (GameObject go in tree)
				{
					go.destroyed = true;
					foreach (Component c in go.components)
						Kill(c);
				}
				objects.RemoveAll(go => go.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				comp.dying = true;
				if (comp is MonoBehaviour b)
				{
					if (b.live)
					{
						b.live = false;
						Call(b, "OnDisable", null, false);
					}
					if (b.awoken)
						Call(b, "OnDestroy", null, false);
					behaviours.Remove(b);
				}
				comp.go.components.Remove(comp);
				Kill(comp);
			}
			else
				obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b)
			{
				b.live = false;
				b.StopAllCoroutines();
				b.invokes.Clear();
			}
		}

		// ---- Instantiate ----

		static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original is Material mat ? new Material(mat) : (Object)Create(original.GetType());
				if (!(copy is Material))
					CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			root.name = src.name + "(Clone)";
			root.transform.position = place ? position : src.transform.position;
			root.transform.rotation = place ? rotation : src.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs)
				if (p.Value is MonoBehaviour b)
					Wake(b);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeFlag = src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null)
			{
				t.parentTr = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Create(c.GetType());
				if (n is Behaviour nb)
					nb.enabledFlag = ((Behaviour)c).enabledFlag;
				Attach(go, n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		// Copies the instance fields Unity would carry over (all but [NonSerialized]) declared below the engine's base
		// classes. References into the cloned hierarchy point to the clone's objects; arrays, lists and plain
		// (non-engine, non-System) objects are copied; delegates and System collections other than List keep what
		// the new object's constructor gave them; other System objects are shared.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			// Private fields without [SerializeField], readonly fields and auto-property backing
			// fields are copied too; Unity's Instantiate leaves those at what the clone's
			// constructor set.
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				FieldInfo[] fields;
				if (!fieldsByType.TryGetValue(t, out fields))
					fieldsByType[t] = fields = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						f => !f.IsDefined(typeof(NonSerializedAttribute), false));
				foreach (FieldInfo f in fields)
				{
					object v;
					if (CopyValue(f.GetValue(src), map, out v))
						f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			// Every value type is copied, including structs Unity does not serialize, such as
			// DateTime or ones without [Serializable].
			if (v == null || v is string || v.GetType().IsValueType)
				return true;
			object mapped;
			if (map.TryGetValue(v, out mapped))
			{
				result = mapped;
				return true;
			}
			if (v is Object || v is Delegate)
				return v is Object;
			Type type = v.GetType();
			if (v is Array a)
			{
				// The clone shares the original's multidimensional array; Unity does not serialize
				// these, so its clone gets none of it.
				if (a.Rank != 1)
					return true;
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (CopyValue(a.GetValue(i), map, out e))
						na.SetValue(e, i);
				}
				result = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				map[v] = nl;
				foreach (object e in (IList)v)
				{
					object ne;
					nl.Add(CopyValue(e, map, out ne) ? ne : null);
				}
				result = nl;
				return true;
			}
			if (type.Namespace != null && type.Namespace.StartsWith("System"))
				return !(v is IEnumerable);
			// Any other class is deep-copied as its runtime type, [Serializable] or not; Unity
			// copies only [Serializable] classes, by the field's declared type.
			object n = Create(type);
			map[v] = n;
			CopyFields(v, n, map);
			result = n;
			return true;
		}
	}
}
