// Stand-in for the Unity engine: clips that follow the clock, sounds as state, texts, colours, the
// camera and the input that the host feeds in. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once }

	public class AnimationState
	{
		public string name;
		public float length, speed = 1;
		public WrapMode wrapMode;
		public float time;
		internal bool playing;
		// A clip may swing one part out by an offset and back, as a clip moves a bone.
		internal Transform part;
		internal Vector3 swing, rest;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queued = new List<string>();

		public AnimationState this[string name] { get { return states[name]; } }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		/// <summary>Adds a clip of m_length seconds that may swing m_part out by m_swing.</summary>
		public AnimationState AddClip(string m_name, float m_length, Transform m_part = null, Vector3 m_swing = default(Vector3))
		{
			return states[m_name] = new AnimationState { name = m_name, length = m_length, part = m_part, swing = m_swing, rest = m_part != null ? m_part.localPosition : Vector3.zero };
		}

		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].playing; }

		/// <summary>The clip that plays now, or null.</summary>
		public string playing { get { return states.Values.Where(s => s.playing).Select(s => s.name).FirstOrDefault(); } }

		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing && s.name != name).ToList())
				Stop(s);
			if (!states[name].playing)
			{
				states[name].playing = true;
				states[name].time = 0;
			}
		}

		/// <summary>Plays the clip once what plays now has ended.</summary>
		public void CrossFadeQueued(string name)
		{
			if (playing == null)
				CrossFade(name);
			else
				queued.Add(name);
		}

		void Stop(AnimationState s)
		{
			s.playing = false;
			if (s.part != null)
				s.part.localPosition = s.rest;
		}

		internal void Step(float m_dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing).ToList())
			{
				s.time += m_dt * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length)
					Stop(s);
				else if (s.part != null)
					s.part.localPosition = s.rest + s.swing * (float)Math.Abs(Math.Sin(Math.PI * s.time / s.length));
			}
			if (playing == null && queued.Count > 0)
			{
				CrossFade(queued[0]);
				queued.RemoveAt(0);
			}
		}

		internal override Component Clone()
		{
			Animation a = (Animation)base.Clone();
			a.states = states.Values.ToDictionary(s => s.name, s => s.Copy());
			a.queued = new List<string>();
			return a;
		}
	}

	public class AudioClip
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip = new AudioClip();
		public bool loop, playOnAwake;
		float endTime = -1;
		/// <summary>Every sound started, by its object's name, for the host to show.</summary>
		public static List<string> started = new List<string>();

		public void Play()
		{
			endTime = loop ? float.MaxValue : Time.time + clip.length;
			started.Add(name);
		}

		public bool isPlaying { get { return Time.time < endTime; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.material = new Material { color = material.color };
			return r;
		}
	}

	/// <summary>
	/// Looks straight along z with no perspective: a screen point maps to the same world x and y
	/// around the camera, orthographicSize world units from the centre to the top.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public const int pixelWidth = 800, pixelHeight = 480;

		public static Camera main
		{
			get { return Engine.All<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		float PixelsPerUnit { get { return pixelHeight / (2 * orthographicSize); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (position.x - pixelWidth / 2f) / PixelsPerUnit, p.y + (position.y - pixelHeight / 2f) / PixelsPerUnit, p.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			return new Vector3(p.x * PixelsPerUnit + pixelWidth / 2f, p.y * PixelsPerUnit + pixelHeight / 2f, p.z);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>The fingers on the screen this frame and the keys held, as the host sets them.</summary>
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		/// <summary>Follows the first finger, as on a phone.</summary>
		public static Vector3 mousePosition { get { return touches.Count > 0 ? touches[0].position : new Vector2(); } }
	}
}
