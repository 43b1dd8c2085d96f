// Stand-in for UnityEngine.Time: fixed-step game time, never the wall clock.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		static float unscaledTime;
		static float unscaledDeltaTime;
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			int fps = Application.targetFrameRate;
			unscaledDeltaTime = fps > 0 ? 1f / fps : 1f / 30f;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime; unscaledTime += unscaledDeltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; }
	}
}
