// A plain stand-in for Unity's engine, written from the calls in src/: its math, clock, dice and log.
// It is not Unity; the math hands its work to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 (N.Vector3 v) : this (v.X, v.Y, v.Z) { }

		internal N.Vector3 n { get { return new N.Vector3 (x, y, z); } }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.n + b.n); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.n - b.n); }

		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.n * d); }

		public static float Distance (Vector3 a, Vector3 b) { return N.Vector3.Distance (a.n, b.n); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance (current, target);
			if (distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			return current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString () { return string.Format ("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Quaternion {
		N.Quaternion q;

		Quaternion (N.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion (N.Quaternion.Identity); } }

		/// <summary>Degrees; turns about z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			const float rad = Mathf.PI / 180;
			return new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * rad, x * rad, z * rad));
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		/// <summary>Degrees in [0, 360), such that Euler (eulerAngles) gives this rotation again.</summary>
		public Vector3 eulerAngles {
			get {
				double x = q.X, y = q.Y, z = q.Z, w = q.W;
				double sinX = 2 * (w * x - y * z);
				if (Math.Abs (sinX) > 0.999999) {
					// Looking straight up or down: the turn about z is folded into the one about y.
					return new Vector3 (Degrees (Math.PI / 2 * Math.Sign (sinX)), Degrees (Math.Atan2 (2 * (w * y - x * z), 1 - 2 * (y * y + z * z))), 0);
				}
				return new Vector3 (Degrees (Math.Asin (sinX)), Degrees (Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees (Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees (double radians) {
			float degrees = (float)(radians * 180 / Math.PI) % 360;
			if (degrees < 0) {
				degrees += 360;
			}
			return degrees >= 360 ? 0 : degrees;
		}

		internal static Quaternion Inverse (Quaternion a) { return new Quaternion (N.Quaternion.Inverse (a.q)); }

		/// <summary>
		/// The product is normalized here; Unity's quaternion product is not.
		/// </summary>
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion (N.Quaternion.Normalize (a.q * b.q)); }

		public static Vector3 operator * (Quaternion a, Vector3 v) { return new Vector3 (N.Vector3.Transform (v.n, a.q)); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Sin (float f) { return (float)Math.Sin (f); }

		public static float Cos (float f) { return (float)Math.Cos (f); }
	}

	public static class Random {
		static System.Random dice = new System.Random ();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max) { return dice.Next (min, max); }

		/// <summary>
		/// Here max is never returned, as NextDouble stays below 1, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)dice.NextDouble () * (max - min); }
	}

	public static class Time {
		/// <summary>Game seconds; the player loop moves it on.</summary>
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}
}
