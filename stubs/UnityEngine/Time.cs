// Stands in for UnityEngine.Time: a simulated clock; every frame lasts 1/60 s times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		const float FrameSeconds = 1f / 60f;
		static double s_time, s_unscaled;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return FrameSeconds * timeScale; } }
		public static float time { get { return (float)s_time; } }
		public static float unscaledTime { get { return (float)s_unscaled; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			s_time += deltaTime;
			s_unscaled += FrameSeconds;
			frameCount++;
		}

		internal static void ResetClock()
		{
			s_time = s_unscaled = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
