// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with a parent-child hierarchy, live objects (active with all parents, not a prefab
// template), messages by reflection and the life-cycle calls that Engine drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.m_destroyed;
			bool bn = (object)b == null || b.m_destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Returns only the name. Unity's ToString adds the type in parentheses after the name.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.localRotation = rotation;
			return copy;
		}
		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// Marks the whole root hierarchy to be kept. Unity applies DontDestroyOnLoad only to
			// root objects and warns for any other.
			go.transform.root.gameObject.m_keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_template;
		internal bool m_keep;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Engine.Attach(this, new Transform());
			Engine.Created(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		/// <summary>Live: active with all its parents, and not part of a prefab template.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_active) return false;
				Transform p = transform.parent;
				return p == null ? !m_template : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public T AddComponent<T>() where T : Component, new() { return (T)Engine.Attach(this, new T()); }
		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components) if (c is T) return c as T;
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Engine.Collect(this, found, true);
			return found.Count > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Engine.Collect(this, found, false);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The first live object with that name.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only. Unity's Find also accepts a slash-separated path
			// through the hierarchy.
			foreach (GameObject go in Engine.Live()) if (go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// A tag that no object carries gives null here. Unity throws when the tag is not
			// defined.
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.Live()) if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal Coroutine waitFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = world;
			}
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation, which Unity's lossyScale takes
			// into account.
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}
		/// <summary>World position: the parent's position plus the local position scaled by the
		/// parent's world scale (rotation is not applied).</summary>
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 s = m_parent.lossyScale;
				Vector3 d = value - m_parent.position;
				localPosition = new Vector3(s.x != 0 ? d.x / s.x : d.x, s.y != 0 ? d.y / s.y : d.y, s.z != 0 ? d.z / s.z : d.z);
			}
		}
	}
}
