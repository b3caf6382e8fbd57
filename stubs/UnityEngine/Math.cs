/*
 * Stand-in for the game engine's math types: vectors, quaternions, planes, rays, colours, rects,
 * Mathf and Random, computed for real. Left-handed (forward +z, up +y, right +x); Euler angles are
 * degrees, applied Z, then X, then Y.
 */
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Angle(Vector3 from, Vector3 to)
		{
			float denom = from.magnitude * to.magnitude;
			if (denom < 1e-15f)
			{
				return 0f;
			}
			float c = Mathf.Clamp(Dot(from, to) / denom, -1f, 1f);
			return MathF.Acos(c) * Mathf.Rad2Deg;
		}

		internal static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}
	}

	// Only held in arrays (mesh tangents).
	public struct Vector4
	{
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double m00 = 1 - 2 * (qy * qy + qz * qz);
				double m02 = 2 * (qx * qz + qw * qy);
				double m10 = 2 * (qx * qy + qw * qz);
				double m11 = 1 - 2 * (qx * qx + qz * qz);
				double m12 = 2 * (qy * qz - qw * qx);
				double m20 = 2 * (qx * qz - qw * qy);
				double m22 = 1 - 2 * (qx * qx + qy * qy);
				double cx = Math.Sqrt(m10 * m10 + m11 * m11);
				double ax = Math.Atan2(-m12, cx);
				double ay, az;
				if (cx < 1e-6)
				{
					az = 0;
					ay = Math.Atan2(-m20, m00);
				}
				else
				{
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				double[] a = { ax * 180.0 / Math.PI, ay * 180.0 / Math.PI, az * 180.0 / Math.PI };
				for (int i = 0; i < 3; i++)
				{
					a[i] = a[i] % 360.0 + 0.0;
					if (a[i] < 0)
					{
						a[i] += 360.0;
					}
					if ((float)a[i] >= 360f)
					{
						a[i] = 0;
					}
				}
				return new Vector3((float)a[0], (float)a[1], (float)a[2]);
			}
			set
			{
				this = Euler(value.x, value.y, value.z);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion AngleAxis(float angleDegrees, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.magnitude == 0f)
			{
				return identity;
			}
			float half = angleDegrees * Mathf.Deg2Rad * 0.5f;
			float s = MathF.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		// Forward along z, up as near y as it can be; straight up or down keeps x to the right.
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 vz = forward.normalized;
			if (vz.magnitude == 0f)
			{
				return identity;
			}
			Vector3 vx = Vector3.Cross(Vector3.up, vz).normalized;
			if (vx.magnitude == 0f)
			{
				vx = Vector3.right;
			}
			Vector3 vy = Vector3.Cross(vz, vx);
			float m00 = vx.x, m01 = vy.x, m02 = vz.x;
			float m10 = vx.y, m11 = vy.y, m12 = vz.y;
			float m20 = vx.z, m21 = vy.z, m22 = vz.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			float rx = a.x + (b.x - a.x) * t, ry = a.y + (b.y - a.y) * t;
			float rz = a.z + (b.z - a.z) * t, rw = a.w + (b.w - a.w) * t;
			float m = MathF.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
			if (m < 1e-12f)
			{
				return identity;
			}
			return new Quaternion(rx / m, ry / m, rz / m, rw / m);
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
	}

	/// <summary>
	/// The normal and the offset are private here, so nothing outside can read them, unlike Unity,
	/// where Plane exposes normal and distance as public properties.
	/// </summary>
	public struct Plane
	{
		Vector3 normal;
		float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public bool GetSide(Vector3 point)
		{
			return Vector3.Dot(normal, point) + distance > 0f;
		}
	}

	public struct Ray
	{
		/// <summary>
		/// Origin and direction are internal here, while Unity's Ray makes both public properties;
		/// as in Unity, the constructor stores the direction normalized.
		/// </summary>
		internal Vector3 origin { get; set; }
		internal Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public static class Mathf
	{
		const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		const float Epsilon = float.Epsilon;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		internal static float Tan(float f) { return MathF.Tan(f); }
		internal static float Sqrt(float f) { return MathF.Sqrt(f); }

		internal static float Clamp(float v, float min, float max)
		{
			return v < min ? min : (v > max ? max : v);
		}

		internal static float Clamp01(float v)
		{
			return Clamp(v, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float v)
		{
			return a != b ? Clamp01((v - a) / (b - a)) : 0f;
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Rect
	{
		/// <summary>
		/// The four values are stored but private, so code holding this Rect cannot read x, y,
		/// width or height back, as it can in Unity.
		/// </summary>
		float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, unlike Unity, which seeds its
		/// generator differently at startup.
		/// </summary>
		internal static System.Random rng = new System.Random(0);

		/// <summary>
		/// NextDouble lies in [0, 1), so 1 is never returned, while Unity's Random.value can return
		/// 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }

		/// <summary>
		/// Max itself is never reached here, whereas Unity's float Range includes both ends: min 2
		/// and max 4 gives values from 2 up to just under 4.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)rng.NextDouble();
		}
	}
}
