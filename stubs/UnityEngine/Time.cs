// Stand-in for UnityEngine.Time: fixed-step game time, never the wall clock.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			int fps = Application.targetFrameRate;
			deltaTime = fps > 0 ? 1f / fps : 1f / 30f;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = 0f; frameCount = 0; }
	}
}
