// Stand-in for the Unity player's engine loop and for the scene and prefab files it would load.
// The player program (stubs/Player) registers scenes by build index and name, prefabs by resource
// path and clip events by clip name, sets input and steps frames; this class runs the scripts'
// life cycle (Awake and OnEnable after a whole build, Start before the first Update, Update,
// coroutines, clips, LateUpdate, OnGUI, then pending destroys and scene loads) and delivers
// messages by reflection, most derived type first, private methods included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>An event a clip sends when its time passes <c>time</c> seconds.</summary>
	public struct ClipEvent
	{
		public float time;
		public string name;
		public int intParameter;
		public ClipEvent(float time, string name, int intParameter = 0) { this.time = time; this.name = name; this.intParameter = intParameter; }
	}

	public sealed class ClipInfo
	{
		public float length = 1f;
		public bool loop;
		public ClipEvent[] events = new ClipEvent[0];
	}

	/// <summary>Implemented by the clip players (EasyMotion2D, SmoothMoves) that Engine ticks.</summary>
	internal interface IClipPlayer { void Tick(float dt); }

	public static class Engine
	{
		public const float FrameStep = 1f / 30f;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_behaviours = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_pendingDestroy = new List<Object>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, ClipInfo> s_clips = new Dictionary<string, ClipInfo>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> s_building;
		static int s_pendingLevel = -1;

		public static bool quitRequested;

		// ---- host side: registration, loading, stepping ----

		public static void RegisterScene(int buildIndex, string name, Action build) { s_scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
		/// <summary>A prefab is built once, as an inactive template, on its first Resources.Load.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; s_templates.Remove(path); }
		/// <summary>Clip events for a clip name, or for every clip whose name ends with it.</summary>
		public static void RegisterClip(string nameOrEnding, float length, bool loop, params ClipEvent[] events)
		{
			s_clips[nameOrEnding] = new ClipInfo { length = length, loop = loop, events = events };
		}
		public static ClipInfo FindClip(string name)
		{
			ClipInfo info;
			if (name != null && s_clips.TryGetValue(name, out info)) return info;
			string best = null;
			foreach (string key in s_clips.Keys)
				if (name != null && name.EndsWith(key, StringComparison.Ordinal) && (best == null || key.Length > best.Length)) best = key;
			return best != null ? s_clips[best] : new ClipInfo { length = 1f, loop = true };
		}

		/// <summary>Clears every object and all runtime state; registrations stay.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.parent == null && !go.m_template) DestroyNow(go);
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_pendingLevel = -1;
			quitRequested = false;
			Time.timeScale = 1f;
			Time.time = 0f;
			Input.Clear();
			Random.rng = new System.Random(seed);
		}

		public static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in s_scenes) if (s.Value.Key == name) return s.Key;
			throw new ArgumentException("no scene " + name);
		}
		internal static void RequestLevel(int buildIndex) { s_pendingLevel = buildIndex; }

		/// <summary>Replaces every object not kept by DontDestroyOnLoad with the scene's objects.</summary>
		public static void LoadLevelNow(int buildIndex)
		{
			s_pendingLevel = -1;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_template && !go.m_destroyed && go.transform.parent == null && !go.m_keep) DestroyNow(go);
			Console.WriteLine("[scene] " + buildIndex + " " + s_scenes[buildIndex].Key);
			Build(s_scenes[buildIndex].Value);
		}

		/// <summary>Runs one frame of 1/30 s (scaled by Time.timeScale).</summary>
		public static void Frame()
		{
			RunStarts();
			Each("Update");
			StepCoroutines();
			foreach (Component c in s_behaviours.ToArray())
				if (c is IClipPlayer && Runs((Behaviour)c)) ((IClipPlayer)c).Tick(Time.deltaTime);
			Each("LateUpdate");
			Each("OnGUI");
			foreach (Object o in s_pendingDestroy.ToArray()) DestroyNow(o);
			s_pendingDestroy.Clear();
			Time.time += Time.deltaTime;
			Input.EndFrame();
			if (s_pendingLevel >= 0) LoadLevelNow(s_pendingLevel);
		}

		/// <summary>Start for every live behaviour that has not started, as a frame begins; input
		/// reaches the scripts after it.</summary>
		public static void RunStarts()
		{
			for (bool more = true; more; )
			{
				more = false;
				foreach (Component c in s_behaviours.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					// Start is called through Call, which drops the return value. A Start declared
					// to return IEnumerator therefore never runs its body, whereas Unity would run
					// it as a coroutine.
					if (b != null && !b.m_started && b.m_awoken && Runs(b)) { b.m_started = true; Call(b, "Start"); more = true; }
				}
			}
		}

		static bool Runs(Behaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Each(string message)
		{
			foreach (Component c in s_behaviours.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_started && Runs(b)) Call(b, message);
			}
		}

		// ---- objects and components ----

		internal static void Created(GameObject go)
		{
			s_objects.Add(go);
			if (s_building != null) s_building.Add(go);
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is Behaviour) s_behaviours.Add(c);
			if (s_building == null && go.m_components.Count > 1 && go.activeInHierarchy) Awaken(c);
			return c;
		}

		/// <summary>Objects made while a scene or a copy is built get Awake and OnEnable after the
		/// whole build.</summary>
		static void Build(Action build)
		{
			List<GameObject> outer = s_building;
			List<GameObject> made = new List<GameObject>();
			s_building = made;
			try { build(); }
			finally { s_building = outer; }
			if (outer != null) { outer.AddRange(made); return; }
			foreach (GameObject go in made)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray()) if (!c.m_awoken) Awaken(c);
		}

		static void Awaken(Component c)
		{
			c.m_awoken = true;
			if (!(c is Behaviour)) return;
			Call(c, "Awake");
			if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		public static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.activeInHierarchy) yield return go;
		}

		internal static void Collect<T>(GameObject go, List<T> found, bool firstOnly) where T : class
		{
			if (!go.activeInHierarchy || (firstOnly && found.Count > 0)) return;
			foreach (Component c in go.m_components)
				if (c is T) { found.Add(c as T); if (firstOnly) return; }
			foreach (Transform t in go.transform.m_children.ToArray()) Collect(t.gameObject, found, firstOnly);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_children) Subtree(t.gameObject, into);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_active == value) return;
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			bool[] was = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) was[i] = tree[i].activeInHierarchy;
			go.m_active = value;
			if (s_building != null) return;
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == was[i]) continue;
				foreach (Component c in tree[i].m_components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (now && !c.m_awoken) Awaken(c);
					else if (b != null && b.enabled && c.m_awoken) Call(b, now ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static void DestroyLater(Object obj) { if (obj != null && !s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) { RemoveComponent((Component)obj); return; }
			foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.gameObject);
			bool live = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && c.m_awoken && live && b.enabled) Call(b, "OnDisable");
			}
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour && c.m_awoken) Call(c, "OnDestroy");
			foreach (Component c in go.m_components) { c.m_destroyed = true; s_behaviours.Remove(c); }
			go.m_destroyed = true;
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			s_objects.Remove(go);
		}

		static void RemoveComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && c.m_awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
			if (b != null && c.m_awoken) Call(c, "OnDestroy");
			c.m_destroyed = true;
			s_behaviours.Remove(c);
			c.gameObject.m_components.Remove(c);
		}

		// ---- prefabs and copies ----

		internal static GameObject Template(string path)
		{
			GameObject t;
			if (s_templates.TryGetValue(path, out t)) return t;
			Func<GameObject> build;
			if (!s_prefabs.TryGetValue(path, out build)) return null;
			List<GameObject> outer = s_building;
			s_building = new List<GameObject>();
			try { t = build(); }
			finally { s_building = outer; }
			t.m_template = true;
			t.name = path.Substring(path.LastIndexOf('/') + 1);
			s_templates[path] = t;
			return t;
		}

		/// <summary>Deep copy of the object, its children and their components' serialized fields
		/// (public or [SerializeField]); references inside the copy point into the copy.</summary>
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CopyTree(src, null, map, pairs);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			});
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_active = src.m_active;
			Transform st = src.transform, dt = dst.transform;
			if (parent != null) { dt.m_parent = parent; parent.m_children.Add(dt); }
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.localRotation = st.localRotation;
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = dst;
				dst.m_components.Add(n);
				if (n is Behaviour) s_behaviours.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_children) CopyTree(child.gameObject, dt, map, pairs);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public fields marked [System.NonSerialized] are copied here too. Unity
					// instead leaves them at the values the new component's constructor and field
					// initializers give.
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
				return n;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(MapValue(e, map));
				return n;
			}
			// Any other object, such as an instance of a [Serializable] class or a dictionary, is
			// returned as is, so the original and the copy share it. Unity gives the copy its own
			// deep copy of a serializable class and does not copy a dictionary field at all.
			return v;
		}

		// ---- messages ----

		/// <summary>Calls, on every component of a live object, the most derived method of that name
		/// taking the argument (or nothing).</summary>
		internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && Invoke(c, method, arg, hasArg)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + method + " has no receiver!");
		}

		internal static void Call(Component c, string method) { Invoke(c, method, null, false); }

		static bool Invoke(Component c, string method, object arg, bool hasArg)
		{
			Type argType = hasArg && arg != null ? arg.GetType() : null;
			string key = c.GetType().FullName + "|" + method + "|" + hasArg + "|" + (argType != null ? argType.FullName : "");
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				m = Lookup(c.GetType(), method, argType, hasArg);
				s_methods[key] = m;
			}
			if (m == null) return false;
			// An exception from the message is rethrown with its own stack trace and leaves Frame
			// or SendMessage, so the scripts after it in that frame are not called. Unity logs
			// such an exception and goes on with the other scripts.
			try { m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		static MethodInfo Lookup(Type type, string method, Type argType, bool hasArg)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (ps.Length == 1 && hasArg &&
						(argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType))) one = m;
				}
				if (one != null) return one;
				if (none != null) return none;
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			Advance(co);
			if (!co.done) s_coroutines.Add(co);
			return co;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.owner.m_destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; }
				else if (co.waitFor != null && !co.waitFor.done) continue;
				else if (Time.time < co.resumeAt) continue;
				else Advance(co);
				if (co.done) s_coroutines.Remove(co);
			}
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				// Besides WaitForSeconds and Coroutine, any yielded value only pauses the routine
				// until the next frame's coroutine step. That includes null and WaitForEndOfFrame;
				// Unity resumes WaitForEndOfFrame at the end of the current frame instead.
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) co.waitFor = (Coroutine)y;
				return;
			}
			co.done = true;
		}
	}
}
