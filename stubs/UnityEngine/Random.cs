// Stand-in for UnityEngine.Random: a seeded generator, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed) { generator = new System.Random(seed); }

		public static float value { get { return (float)generator.NextDouble(); } }

		// The upper bound is excluded for whole numbers and included for floats, as in the engine.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
