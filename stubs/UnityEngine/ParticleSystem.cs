// Stand-in for UnityEngine.ParticleSystem: keeps its play state and shows nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}
}
