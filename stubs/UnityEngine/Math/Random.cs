// Stand-in for Unity's Random (not Unity).

namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// With a fixed seed, every run repeats one sequence, unlike Unity's varying seed.
		/// </summary>
		static readonly System.Random rng = new System.Random(12345);

		public static float value => rng.Next(1 << 24) / (float)(1 << 24);

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(value * 2 - 1, value * 2 - 1);
					if (Vector2.Dot(p, p) <= 1) return p;
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
					if (p.sqrMagnitude <= 1) return p;
				}
			}
		}
	}
}
