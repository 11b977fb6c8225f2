// A stand-in for the Unity engine, not Unity itself: vectors, rotations, matrices, Mathf and Random,
// with only the members that the game's scripts, the example and the tests call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude { get { return MathF.Sqrt (Dot (this, this)); } }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		// Up is the world's up: a turn about y to the heading, after a tilt about x to the pitch.
		public static Quaternion LookRotation (Vector3 forward)
		{
			float yaw = MathF.Atan2 (forward.x, forward.z) / 2;
			float pitch = -MathF.Atan2 (forward.y, MathF.Sqrt (forward.x * forward.x + forward.z * forward.z)) / 2;
			return new Quaternion (0, MathF.Sin (yaw), 0, MathF.Cos (yaw)) * new Quaternion (MathF.Sin (pitch), 0, 0, MathF.Cos (pitch));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	// Affine matrices only: the fourth row stays 0, 0, 0, 1.
	public struct Matrix4x4
	{
		/// <summary>
		/// An unset matrix has no array here, so using default(Matrix4x4) throws; Unity's default
		/// matrix is all zeros and works.
		/// </summary>
		float[] m;

		public static Matrix4x4 TRS (Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return Columns (rotation * new Vector3 (scale.x, 0, 0), rotation * new Vector3 (0, scale.y, 0), rotation * new Vector3 (0, 0, scale.z), position);
		}

		static Matrix4x4 Columns (Vector3 a, Vector3 b, Vector3 c, Vector3 t)
		{
			return new Matrix4x4 { m = new float[] { a.x, b.x, c.x, t.x, a.y, b.y, c.y, t.y, a.z, b.z, c.z, t.z, 0, 0, 0, 1 } };
		}

		Vector3 Column (int i) { return new Vector3 (m[i], m[4 + i], m[8 + i]); }

		// The rows of the inverse are the cross products of the columns over the determinant.
		public Matrix4x4 inverse
		{
			get
			{
				Vector3 a = Column (0), b = Column (1), c = Column (2), t = Column (3);
				float det = Vector3.Dot (a, Vector3.Cross (b, c));
				Vector3 r0 = Vector3.Cross (b, c) / det, r1 = Vector3.Cross (c, a) / det, r2 = Vector3.Cross (a, b) / det;
				return new Matrix4x4 { m = new float[] { r0.x, r0.y, r0.z, -Vector3.Dot (r0, t), r1.x, r1.y, r1.z, -Vector3.Dot (r1, t), r2.x, r2.y, r2.z, -Vector3.Dot (r2, t), 0, 0, 0, 1 } };
			}
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			float[] product = new float[16];
			for (int i = 0; i < 16; i++)
			{
				for (int k = 0; k < 4; k++)
				{
					product[i] += a.m[i / 4 * 4 + k] * b.m[k * 4 + i % 4];
				}
			}
			return new Matrix4x4 { m = product };
		}

		public Vector3 MultiplyPoint3x4 (Vector3 p)
		{
			return Column (0) * p.x + Column (1) * p.y + Column (2) * p.z + Column (3);
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;

		public static float Sin (float f) { return MathF.Sin (f); }
		public static float Cos (float f) { return MathF.Cos (f); }
		public static int FloorToInt (float f) { return (int)MathF.Floor (f); }
		/// <summary>
		/// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not throw.
		/// </summary>
		public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
		public static int Clamp (int value, int min, int max) { return Math.Clamp (value, min, max); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		// Both ends included.
		public static float Range (float min, float max)
		{
			return min + generator.Next (0x1000001) / (float)0x1000000 * (max - min);
		}

		// The maximum excluded.
		public static int Range (int min, int max)
		{
			return max <= min ? min : generator.Next (min, max);
		}
	}
}
