// Stand-in of the engine: Random, the engine's random numbers (a seeded System.Random underneath).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Random = new System.Random(s_Seed);

		/// <summary>Setting the seed restarts the sequence, so that runs can be repeated.</summary>
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Random = new System.Random(value);
			}
		}

		/// <summary>The same as setting seed (the host's reset calls it).</summary>
		public static void InitState(int seed)
		{
			Random.seed = seed;
		}

		/// <summary>A float between min and max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * Value01();
		}

		/// <summary>An int from min up to but not including max; min when max equals min
		/// (and from max excluded up to min included when max is below min).</summary>
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
			if (min > max)
				return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
			return min;
		}

		/// <summary>A point inside or on the circle of radius 1, uniformly spread.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Random.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(Value01());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}

		// A float in [0, 1], both ends included.
		private static float Value01()
		{
			return s_Random.Next(0, (1 << 24) + 1) / (float)(1 << 24);
		}
	}
}
