// The engine stand-in (not Unity): the components the scripts use, in their plainest working form (ENGINE.md rule 11).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture : Object { }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(float length) { this.length = length; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		Material m_material;
		public string sortingLayerName = "Default";

		public Material material { get { return m_material ?? (m_material = new Material()); } }

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			if (m_material != null) r.m_material = new Material { color = m_material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }

		internal override Component Copy()
		{
			Animator a = (Animator)base.Copy();
			a.ints = new Dictionary<string, int>(ints);
			a.bools = new Dictionary<string, bool>(bools);
			return a;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float started = -1f;

		// From Play until Stop, Pause, or the clip's end when not looping (real time: sound ignores timeScale).
		public bool isPlaying { get { return clip != null && started >= 0f && (loop || Host.realTime - started < clip.length); } }

		public void Play() { started = Host.realTime; }
		public void Pause() { started = -1f; }
		public void Stop() { started = -1f; }

		/// <summary>
		/// This does nothing, while Unity's PlayClipAtPoint makes a temporary object at the
		/// position that plays the clip and is destroyed when the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		float m_aspect;

		public float aspect { get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; } set { m_aspect = value; } }

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.camera;
			}
		}

		// Orthographic: the screen's height spans twice orthographicSize, its width that times aspect.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation is ignored here, while Unity's conversion follows the way the
			// camera faces.
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2f / Screen.width - 1f) * orthographicSize * aspect, c.y + (p.y * 2f / Screen.height - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) * Screen.width / 2f, ((p.y - c.y) / orthographicSize + 1f) * Screen.height / 2f, p.z - c.z);
		}
	}
}
