/*
 * Fans Animator calls out to the model's Animators: reads come from the Animator on this object,
 * writes go to every Animator found under it at Awake, inactive ones and this object's own
 * included. Speed is polled, so changing the speed field reaches all of them on the next Update
 * through onChanged, which defaults to ChangedSpeed.
 */
using UnityEngine;

public class CharacterAnimator : MonoBehaviour {

	public delegate void OnChangedSpeed(Animator[] _animator);
	public Animator[] animators;
	private Animator mAnimator;
	public OnChangedSpeed onChanged;

	// 再生スピード
	public float speed = 1;
	private float speedBack = 1;

	void Awake()
	{
		mAnimator = GetComponent<Animator>();
		animators = GetComponentsInChildren<Animator>(true);
		onChanged = new OnChangedSpeed(ChangedSpeed);
	}
	
	void Update()
	{
		// speedBack is only updated when there are Animators, so with none a changed speed is
		// never marked applied.
		if( speedBack != speed && animators.Length > 0 )
		{
			speedBack = speed;
			if( onChanged != null ) onChanged(animators);
		}
	}

	// animation関連
	public bool GetBool(string animName)
	{
		return mAnimator.GetBool(animName);
	}
	
	public void SetBool(string animName, bool activeFlag)
	{
		foreach (Animator pAnimator in animators) {
			pAnimator.SetBool(animName, activeFlag);
		}
	}
	
	public float GetFloat(string animName)
	{
		return mAnimator.GetFloat(animName);
	}
	
	public void SetFloat(string animName, float floatValue)
	{
		foreach (Animator pAnimator in animators) {
			pAnimator.SetFloat(animName, floatValue);
		}
	}
	
	public AnimationInfo[] GetCurrentAnimationClipState(int layer = 0)
	{
		return mAnimator.GetCurrentAnimationClipState(layer);
	}
	
	public AnimationInfo[] GetNextAnimationClipState(int layer = 0)
	{
		return mAnimator.GetNextAnimationClipState(layer);
	}
	
	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer = 0)
	{
		return mAnimator.GetCurrentAnimatorStateInfo(layer);
	}
	
	public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer = 0)
	{
		return mAnimator.GetAnimatorTransitionInfo(layer);
	}
	
	public bool SetLayerWeight(int layer, float weight)
	{
		// Layer 0 is refused; the result is true only when this object's own Animator has the
		// layer, though child Animators that have it are set either way.
		if (layer <= 0) { return false; }		// 0はダメ
		bool ret = false;
	
		if (mAnimator.layerCount > layer) {
			mAnimator.SetLayerWeight(layer, weight);
			ret = true;
		}

		foreach (Animator pAnimator in animators) {
			if (layer < 0 || pAnimator.layerCount <= layer) { continue; }
			pAnimator.SetLayerWeight(layer, weight);
		}

		return ret;
	}

	void ChangedSpeed(Animator[] _animators)
	{
		foreach (Animator val in _animators) val.speed = speed;
	}
}
