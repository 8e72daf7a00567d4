// The engine stand-in (not Unity): the host's part. The engine drives the scripts; this class is how the example and the
// tests do it: frames, input, prefabs, levels, resources and a reset. It is not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static List<WWW> requests = new List<WWW>();
		internal static Dictionary<string, object> resources = new Dictionary<string, object>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<MonoBehaviour> awaking;
		static Vector3 mouse;
		static bool pressed, released, held;
		static string typing = string.Empty;
		static Touch[] touching = new Touch[0];
		static int frameCount;

		internal static float time, realTime;

		// Set by Application.Quit.
		public static bool quit;

		// Where PlayerPrefs keeps its file.
		public static string prefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "spotdiff", "PlayerPrefs.txt");

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroys.Clear(); loads.Clear(); requests.Clear();
			resources.Clear(); builders.Clear();
			time = realTime = 0f; frameCount = 0; quit = false;
			Time.timeScale = 1f;
			Application.loadedLevelName = string.Empty;
			Application.platform = RuntimePlatform.LinuxPlayer;
			pressed = released = held = false; typing = string.Empty; touching = new Touch[0]; mouse = Vector3.zero;
			Input.down = Input.up = Input.held = false; Input.mousePosition = Input.last = Vector3.zero; Input.touches = touching;
			GUI.skin = null;
		}

		// A prefab: made outside the level; Instantiate copies it in.
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		// The scene that opens under this name: the builder makes its objects, then they wake.
		public static void Level(string name, Action build) { builders[name] = build; }

		public static void Resource(string path, object asset) { resources[path] = asset; }

		public static void Press(Vector3 screen) { mouse = screen; pressed = held = true; }
		public static void Move(Vector3 screen) { mouse = screen; }
		public static void Release() { released = true; held = false; }
		public static void Write(string text) { typing += text; }
		public static void Touches(params Touch[] touches) { touching = touches; }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Input.last = Input.mousePosition; Input.mousePosition = mouse;
			Input.down = pressed; Input.up = released; Input.held = held; pressed = released = false;
			Input.touches = touching; touching = new Touch[0];
			GUI.typed = typing; typing = string.Empty;
			requests.RemoveAll(w => w.isDone);
			if (requests.Count > 0) Thread.Sleep((int)(FrameTime * 1000));
			// Each frame adds exactly FrameTime to both clocks, whatever the wall clock does,
			// apart from the sleep above while web requests are pending. Unity measures the time
			// that really passed, so its deltaTime varies from frame to frame.
			realTime += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;

			if (Input.down) MouseDown();
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
			{
				if (Live(b) && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in all)
			{
				if (Live(b) && b.enabled && b.started) Call(b, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!Live(co.owner)) co.done = true;
				else if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour b in all)
			{
				// OnGUI runs once a frame here, while Unity calls it once per GUI event, which is
				// at least a layout pass and a repaint pass each frame. Code in OnGUI therefore
				// runs several times a frame in Unity.
				if (Live(b) && b.enabled && b.started) Call(b, "OnGUI");
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= time) { destroys.Remove(d); Remove(d.Key); }
			}
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (!op.allowSceneActivation) continue;
				loads.Remove(op);
				Open(op.level);
				op.isDone = true;
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed || b.gameObject.destroyed);
		}

		static void Open(string level)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.prefab && !g.kept) Remove(g);
			}
			Application.loadedLevelName = level;
			Action build;
			if (!builders.TryGetValue(level, out build)) return;
			awaking = new List<MonoBehaviour>();
			build();
			List<MonoBehaviour> woken = awaking;
			awaking = null;
			foreach (MonoBehaviour b in woken) Awake(b);
		}

		static void Remove(Object o)
		{
			GameObject g = o as GameObject;
			if (g == null)
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			if (g.destroyed) return;
			foreach (Transform c in g.transform.children.ToArray()) Remove(c.gameObject);
			g.transform.SetParent(null);
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.inLevel; }

		internal static List<GameObject> Level() { return objects.FindAll(g => g.inLevel); }

		internal static void Awake(MonoBehaviour b)
		{
			if (awaking != null) awaking.Add(b);
			else Call(b, "Awake");
		}

		// Calls a script's method by name, public or private, as the engine does; an error is logged and play goes on.
		internal static void Call(object target, string method)
		{
			MethodInfo m = null;
			string key = target.GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				object r = m.Invoke(target, null);
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = frameCount;
			co.done = !co.routine.MoveNext();
		}

		static bool Ready(Coroutine co)
		{
			object w = co.routine.Current;
			if (co.frame == frameCount) return false;
			if (w is WaitForSeconds) return time >= ((WaitForSeconds)w).until;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		// The nearest enabled Collider or Collider2D under the mouse, seen from the main camera, gets OnMouseDown.
		static void MouseDown()
		{
			Camera cam = Camera.main;
			float d;
			if (cam == null) return;
			GameObject best = Pick(cam.ScreenToWorldPoint(Input.mousePosition), cam.transform.TransformDirection(Vector3.forward), float.MaxValue, ~0, true, out d);
			if (best != null) best.SendMessage("OnMouseDown");
		}

		// The level's object whose enabled Collider box the ray meets first, within distance and on a layer of the mask;
		// with flat, an enabled Collider2D counts too, as a box of no depth.
		internal static GameObject Pick(Vector3 origin, Vector3 dir, float distance, int layerMask, bool flat, out float nearest)
		{
			GameObject best = null;
			nearest = 0f;
			foreach (GameObject g in Level())
			{
				Vector3 s = g.transform.lossyScale;
				Collider c = g.collider;
				Collider2D c2 = g.collider2D;
				float d;
				if ((layerMask & (1 << g.layer)) == 0) continue;
				if (c != null && c.enabled) s = Vector3.Scale(s, c.size);
				else if (flat && c2 != null && c2.enabled) s.z = 0f;
				else continue;
				// Boxes here stay aligned with the world axes and ignore the object's rotation,
				// while Unity's colliders turn with their transform.
				if (Hit(g.transform.position, s, origin, dir, out d) && d <= distance && (best == null || d < nearest)) { nearest = d; best = g; }
			}
			return best;
		}

		// Where a ray first meets a box (centre ± half its size); false when it misses it.
		internal static bool Hit(Vector3 centre, Vector3 size, Vector3 origin, Vector3 dir, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float lo = centre[i] - Mathf.Abs(size[i]) / 2f, hi = centre[i] + Mathf.Abs(size[i]) / 2f;
				if (dir[i] == 0f)
				{
					if (origin[i] < lo || origin[i] > hi) return false;
					continue;
				}
				float t1 = (lo - origin[i]) / dir[i], t2 = (hi - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside the box hits it here at distance 0, while Unity's
			// Physics.Raycast does not report a collider that contains the ray's origin.
			distance = near;
			return near <= far;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position ?? src.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			// References inside the copied hierarchy point at the copies, as the engine's do.
			foreach (Object o in map.Values)
			{
				if (!(o is MonoBehaviour)) continue;
				for (Type t = o.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o);
						Object to;
						if (v is Object && map.TryGetValue((Object)v, out to)) f.SetValue(o, to);
						if (!(v is Object[])) continue;
						Object[] a = (Object[])((Object[])v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							if (a[i] != null && map.TryGetValue(a[i], out to)) a[i] = to;
						}
						f.SetValue(o, a);
					}
				}
			}
			foreach (Object o in map.Values)
			{
				if (o is MonoBehaviour) Awake((MonoBehaviour)o);
			}
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.rotation = src.transform.rotation;
			g.transform.SetParent(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Copy uses MemberwiseClone, so every field is carried over, private and
				// unserialized ones included. Unity's Instantiate copies only serialized fields,
				// so there the others keep the values a new instance starts with.
				Component k = c.Copy();
				if (k is MonoBehaviour) ((MonoBehaviour)k).started = false;
				g.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}
	}
}
