// Stand-in for UnityEngine.Random: seeded anew at each start as Unity seeds its own, or with GAME_RANDOM_SEED so that runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rand = int.TryParse(System.Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
		/// <summary>Int range excludes max (returns min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Rand.Next(min, max); }
		/// <summary>Float range includes both ends.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)s_Rand.NextDouble(); } }
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
