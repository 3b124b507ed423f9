// stands in for Unity's UnityEngine: vectors, rotations and the small value types the script uses
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => (float)Math.Sqrt(Dot(this, this));

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static Quaternion identity => new Quaternion(0, 0, 0, 1);

		internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half) / axis.magnitude;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// unity's order: z, then x, then y
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

		// read back from the rotation matrix of y * x * z, each in 0..360
		public Vector3 eulerAngles {
			get {
				float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m12 = 2 * (y * z - w * x), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Wrap(Math.Asin(Math.Clamp(-m12, -1, 1))), Wrap(Math.Atan2(m02, m22)), Wrap(Math.Atan2(m10, m11)));
			}
		}

		static float Wrap(double radians) => (float)((radians * Mathf.Rad2Deg % 360 + 360) % 360);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public static class Mathf {
		internal const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// Never returns max itself, while Unity's float overload can return max; it also draws
		/// from a fresh unseeded generator that Unity's Random.InitState cannot reach.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		/// <summary>
		/// Always the fixed step, which Unity gives only inside FixedUpdate; elsewhere Unity's
		/// value is the frame's real time.
		/// </summary>
		public static float deltaTime => EngineLoop.step;
	}

	public static class Screen {
		/// <summary>
		/// A fixed size that any code can overwrite, where Unity's width and height are read-only
		/// and report the actual window.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public struct Color {
		/// <summary>
		/// Has no alpha channel, unlike Unity's Color, whose red, blue and white all carry alpha 1.
		/// </summary>
		public float r, g, b;

		public static Color red => new Color { r = 1 };
		public static Color blue => new Color { b = 1 };
		public static Color white => new Color { r = 1, g = 1, b = 1 };
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		internal bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}
}
