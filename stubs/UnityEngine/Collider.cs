// Stand-in for UnityEngine.Collider and BoxCollider: an enabled flag and a box.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
