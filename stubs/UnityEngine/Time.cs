// Stand-in for UnityEngine.Time: game time advances by the loop's fixed delta (scaled by
// timeScale); realtimeSinceStartup is the wall clock, as on a device.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static double timeValue;

		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return (float)timeValue; } }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void advance(float delta)
		{
			unscaledDeltaTime = delta;
			deltaTime = delta * timeScale;
			timeValue += deltaTime;
			frameCount++;
		}

		internal static void reset()
		{
			timeValue = 0;
			timeScale = 1f;
			deltaTime = 0;
			unscaledDeltaTime = 0;
		}
	}
}
