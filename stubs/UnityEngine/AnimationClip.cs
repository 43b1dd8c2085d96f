// Stand-in for UnityEngine.AnimationClip: a blank clip of a fixed length.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
	}
}
