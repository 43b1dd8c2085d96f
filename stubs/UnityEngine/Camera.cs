// Stand-in for UnityEngine.Camera: keeps the projection settings the code sets.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
	}
}
