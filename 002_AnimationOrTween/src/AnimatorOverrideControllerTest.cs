/*
 * Pressing C replaces this object's Animator controller with an override controller built on the
 * current one, swapping clips according to the serialized clip pairs.
 */
using UnityEngine;

public class AnimatorOverrideControllerTest : MonoBehaviour
{

    public AnimationClipPair[] animationClipPairList;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Each press reads the Animator on this same object; without one, the next lines fail.
            var animator = GetComponent<Animator>();

            var overrideController = new AnimatorOverrideController();
            overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;

            overrideController.clips = animationClipPairList;

            animator.runtimeAnimatorController = overrideController;
        }
    }
}
