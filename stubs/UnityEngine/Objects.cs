// The engine stand-in (not Unity): objects, components, transforms and behaviours (ENGINE.md rules 1 to 5).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>
		/// Unity also overloads == so that a destroyed object equals null. This stub has only this
		/// conversion: "if (o)" treats a destroyed object as gone, but "o == null" stays false for
		/// it.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static void Destroy(Object obj, float t = 0f) { Host.destroys.Add(new KeyValuePair<Object, float>(obj, Host.time + t)); }
		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).kept = true; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab, kept;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		// In the open level: alive, and its root is not a prefab.
		internal bool inLevel { get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.inLevel); } }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour && inLevel) Host.Awake((MonoBehaviour)(Component)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T) return (T)c;
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				// A message that no script on the object handles is dropped here without a word,
				// while Unity's SendMessage with its default options logs an error when there is
				// no receiver.
				if (c is MonoBehaviour) Host.Call(c, methodName);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name)
		{
			// This matches only a whole name, while Unity's GameObject.Find also takes a path with
			// slashes.
			return Host.Level().Find(g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.Level().Find(g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Level().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }

		// A copy for Instantiate; components that own objects of their own copy those too.
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			// A parent's rotation plays no part in position, lossyScale or rotation here, while in
			// Unity a child's world position and rotation turn with its parent.
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 s = m_parent.lossyScale, d = value - m_parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				SetParent(value);
				position = p;
			}
		}

		internal void SetParent(Transform p)
		{
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = p;
			if (p != null) p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		// By index, so a child added during the walk is met too.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}
}
