// The engine stand-in (not Unity): time, input, picking, levels, coroutines, GUI, storage, the web and the platform
// (ENGINE.md rules 6 to 16).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input
	{
		internal static bool down, up, held;
		internal static Vector3 last;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// Only button 0 ever reads as pressed, while Unity also reports the right and middle
		/// buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }

		// The mouse's move this frame, a tenth of a unit a pixel.
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? (mousePosition.x - last.x) * 0.1f : 0f; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			GameObject g = Host.Pick(origin, direction, distance, layerMask, false, out hitInfo.distance);
			hitInfo.transform = g == null ? null : g.transform;
			return g != null;
		}
	}

	public static class LayerMask
	{
		static List<string> names = new List<string> { "Default" };

		public static int NameToLayer(string layerName)
		{
			// An unknown name is added here and given the next index, while Unity's NameToLayer
			// returns -1 for a layer that is not defined.
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static void LoadLevel(string name) { LoadLevelAsync(name); }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation { level = levelName };
			Host.loads.Add(op);
			return op;
		}

		public static void Quit()
		{
			Host.quit = true;
			Console.WriteLine("Application.Quit");
		}
	}

	public class YieldInstruction { }

	// Loads at once up to 0.9; the level opens at the end of a frame in which allowSceneActivation is true.
	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Host.time + seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal bool done;
		internal int frame;
	}

	// A real HTTP GET; the standard proxy setting (HttpClient.DefaultProxy, http_proxy) decides where it goes.
	public class WWW : YieldInstruction
	{
		Task<string> task;

		public WWW(string url)
		{
			task = Task.Run(() => Get(url));
			Host.requests.Add(this);
		}

		static async Task<string> Get(string url)
		{
			using (HttpClient client = new HttpClient())
			{
				HttpResponseMessage response = await client.GetAsync(url);
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync();
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; } }
		public string error { get { return !task.IsCompleted || task.IsCompletedSuccessfully ? null : task.Exception.GetBaseException().Message; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	// A plain file of key=value lines.
	public static class PlayerPrefs
	{
		public static string GetString(string key)
		{
			foreach (string line in Read())
			{
				if (line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
			}
			return string.Empty;
		}

		public static void SetString(string key, string value)
		{
			List<string> lines = Read().FindAll(l => !l.StartsWith(key + "="));
			lines.Add(key + "=" + value);
			// The file is written on every SetString, while Unity keeps changes in memory and
			// writes them on quit or on PlayerPrefs.Save.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.prefsFile)));
			File.WriteAllLines(Host.prefsFile, lines);
		}

		static List<string> Read() { return File.Exists(Host.prefsFile) ? new List<string>(File.ReadAllLines(Host.prefsFile)) : new List<string>(); }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			object o;
			return Host.resources.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o) ? (Object)o : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			object o;
			Host.resources.TryGetValue(path, out o);
			return o as T[] ?? new T[0];
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle textField = new GUIStyle();
	}

	// Immediate mode, inside OnGUI; rects in pixels from the top left.
	public static class GUI
	{
		internal static GUISkin defaultSkin = new GUISkin();
		static GUISkin m_skin;
		internal static Vector2 offset;
		internal static string typed = string.Empty;

		public delegate void WindowFunction(int id);

		public static GUISkin skin { get { return m_skin ?? defaultSkin; } set { m_skin = value; } }

		/// <summary>
		/// This is true in the frame the mouse goes down over the rect, while Unity's GUI.Button
		/// returns true when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, Texture image) { return Pressed(position); }
		public static bool Button(Rect position, string text) { return Pressed(position); }

		static bool Pressed(Rect r)
		{
			Vector3 m = Input.mousePosition;
			return Input.down && r.Contains(new Vector2(m.x - offset.x, Screen.height - m.y - offset.y));
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image)
		{
			offset = new Vector2(clientRect.x, clientRect.y);
			func(id);
			offset = Vector2.zero;
			return clientRect;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			// Every character typed this frame goes into every TextField drawn in that frame,
			// while Unity sends typing only to the text field that has keyboard focus.
			foreach (char c in typed)
			{
				text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			}
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static void DrawTexture(Rect position, Texture image) { }
	}

	// The Android ads service is not rebuilt: these calls do nothing.
	public class AndroidJavaObject
	{
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
		public void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
