// Stand-in for Unity's Mathf (not Unity).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;

		/// <summary>
		/// Uses its own hash-based gradient noise clamped to 0 to 1, so values need not match
		/// Unity's for the same point.
		/// </summary>
		public static float PerlinNoise(float x, float y)
		{
			int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = Fade(fx), v = Fade(fy);
			float a = Grad(ix, iy, fx, fy) + u * (Grad(ix + 1, iy, fx - 1, fy) - Grad(ix, iy, fx, fy));
			float b = Grad(ix, iy + 1, fx, fy - 1) + u * (Grad(ix + 1, iy + 1, fx - 1, fy - 1) - Grad(ix, iy + 1, fx, fy - 1));
			return Clamp01(0.5f + (a + v * (b - a)) * 0.70710678f);
		}

		static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

		static float Grad(int ix, int iy, float dx, float dy)
		{
			uint h = unchecked((uint)ix * 374761393u + (uint)iy * 668265263u);
			h = unchecked((h ^ (h >> 13)) * 1274126177u);
			h ^= h >> 16;
			double angle = h * (2 * Math.PI / 4294967296.0);
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}
	}
}
