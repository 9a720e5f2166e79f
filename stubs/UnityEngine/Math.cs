// Stand-in for the Unity engine: vectors, rotations, colours, rays and random numbers, with the math
// the game's scripts and the engine stand-in use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-6f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		internal Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m > 1e-6f ? new Quaternion(x / m, y / m, z / m, w / m) : identity;
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double h = angle * Math.PI / 360;
			Vector3 a = axis.normalized * (float)Math.Sin(h);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(h));
		}

		/// <summary>Turns about z, then x, then y, as the engine does.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);
		}

		/// <summary>Faces m_forward with the y axis kept up.</summary>
		public static Quaternion LookRotation(Vector3 m_forward)
		{
			Vector3 f = m_forward.normalized;
			Vector3 flat = new Vector3(f.x, 0, f.z);
			// A zero forward vector ends here as a quarter turn about x, because f.y is 0 and the
			// else branch picks 90. Unity instead returns identity for a zero vector.
			if (flat.magnitude < 1e-6f)
				return AngleAxis(f.y > 0 ? -90 : 90, new Vector3(1, 0, 0));
			float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(Math.Max(-1, Math.Min(1, f.y))) * 180 / Math.PI);
			return AngleAxis(yaw, Vector3.up) * AngleAxis(pitch, new Vector3(1, 0, 0));
		}

		/// <summary>Blends a toward b by t, the shorter way round.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Max(0, Math.Min(1, t));
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t).Normalized();
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		/// <summary>
		/// In this stub the transform always comes from the collider, and it throws when nothing
		/// was hit. Unity instead prefers an attached rigidbody's transform, and gives null when
		/// there is no collider.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public static class Random
	{
		/// <summary>
		/// Numbers come from System.Random, so a given seed yields a different sequence than
		/// Unity's own generator would.
		/// </summary>
		static System.Random rnd = new System.Random();
		/// <summary>Restarts the sequence, so a run can be repeated.</summary>
		public static int seed { set { rnd = new System.Random(value); } }
		/// <summary>Whole numbers from min up to, not including, max.</summary>
		public static int Range(int min, int max) { return max > min ? rnd.Next(min, max) : min; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		/// <summary>Reads the leading whole number of a text, 0 if there is none.</summary>
		public static int parseInt(string m_text)
		{
			int n = 0, i = 0;
			bool neg = m_text.StartsWith("-");
			for (i = neg ? 1 : 0; i < m_text.Length && char.IsDigit(m_text[i]); i++)
				n = n * 10 + (m_text[i] - '0');
			return neg ? -n : n;
		}
	}
}
