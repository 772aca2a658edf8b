// Stand-in for Unity's Vector2 (not Unity).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);

		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

		public static float Angle(Vector2 from, Vector2 to)
		{
			double d = Math.Sqrt((double)Dot(from, from) * Dot(to, to));
			if (d < 1e-15) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}
}
