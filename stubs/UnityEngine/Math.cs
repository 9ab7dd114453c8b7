// A plain stand-in for the Unity engine: vectors, quaternions and colours with Unity's conventions.
using System;
using Num = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		/// <summary>
		/// An index other than 0 or 1 reads or writes z here, whereas Unity throws
		/// IndexOutOfRangeException for anything outside 0 to 2.
		/// </summary>
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		internal Num.Vector3 num { get { return new Num.Vector3(x, y, z); } }
		internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public static float SqrMagnitude(Vector3 v) { return v.x * v.x + v.y * v.y + v.z * v.z; }
		public static float Distance(Vector3 a, Vector3 b) { return MathF.Sqrt(SqrMagnitude(a - b)); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		internal Quaternion(Num.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		internal Num.Quaternion num { get { return new Num.Quaternion(x, y, z, w); } }
		public static Quaternion identity { get { return new Quaternion(Num.Quaternion.Identity); } }
		public static Quaternion AngleAxis(float degrees, Vector3 axis) { return AxisAngle(axis, degrees * Mathf.Deg2Rad); }
		public static Quaternion AxisAngle(Vector3 axis, float radians) { return new Quaternion(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.num), radians)); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Num.Vector3 f = Num.Vector3.Normalize(forward.num), r = Num.Vector3.Cross(up.num, f);
			r = r.LengthSquared() < 1e-9f ? Num.Vector3.UnitX : Num.Vector3.Normalize(r);
			Num.Vector3 u = Num.Vector3.Cross(f, r);
			return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(Num.Quaternion.Slerp(a.num, b.num, Mathf.Clamp(t, 0, 1))); }
		/// <summary>
		/// A negative maxDegrees returns from unchanged here, because Slerp clamps t at 0, whereas
		/// Unity rotates away from to.
		/// </summary>
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegrees) {
			float angle = MathF.Acos(MathF.Min(MathF.Abs(Num.Quaternion.Dot(from.num, to.num)), 1)) * 2 / Mathf.Deg2Rad;
			return angle <= maxDegrees ? to : Slerp(from, to, maxDegrees / angle);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(Num.Quaternion.Inverse(q.num)); }
		public Vector3 eulerAngles {
			get {
				float ex = MathF.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
				float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}
		static float Deg(float radians) { return (radians / Mathf.Deg2Rad + 360) % 360; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.num * b.num); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(Num.Vector3.Transform(v.num, q.num)); }
		public static bool operator ==(Quaternion a, Quaternion b) { return Num.Quaternion.Dot(a.num, b.num) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Abs(float f) { return MathF.Abs(f); }
	}

	/// <summary>
	/// This colour has no alpha channel, unlike Unity's Color, which carries a.
	/// </summary>
	public struct Color {
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
	}
}
