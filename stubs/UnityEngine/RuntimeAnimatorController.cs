// Stand-in for UnityEngine.RuntimeAnimatorController, AnimatorOverrideController and AnimationClipPair.
namespace UnityEngine
{
	/// <summary>
	/// Data holders only; nothing here plays or applies an override.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimationClipPair[] clips;
	}

	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}
}
