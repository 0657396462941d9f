// Stand-in for UnityEngine.Random: a seeded generator (the host reseeds it between runs).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(1);

		public static int seed { set { rng = new System.Random(value); } }

		/// <summary>Integer in [min, max); max itself when max &lt;= min, as Unity returns min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return rng.Next(min, max);
		}

		/// <summary>Float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}

		public static float value { get { return (float)rng.NextDouble(); } }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * System.Math.PI * 2, r = System.Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(System.Math.Cos(a) * r), (float)(System.Math.Sin(a) * r));
			}
		}
	}
}
