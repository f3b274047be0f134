/*
 * Shared random source. InitState replaces the generator and records the seed, so later calls
 * repeat the same sequence for the same seed.
 */
using System;

namespace ValviNia
{
	public class Random
	{
		public static int Seed { get; private set; }

		private static System.Random _instance = new System.Random();

		public static void InitState(int seed)
		{
			Seed = seed;
			_instance = new System.Random(Seed);
		}

		public static float Range(float min, float max)
		{
			// NextDouble is below 1, so results run from min up to nearly max.
			return (float) _instance.NextDouble() * (max - min) + min;
		}

		public static int Range(int min, int max)
		{
			// The upper bound is exclusive: Range(0, 3) gives 0, 1 or 2.
			return _instance.Next(min, max);
		}
		
		public static double NextDouble()
		{
			return _instance.NextDouble();
		}
	}
}
