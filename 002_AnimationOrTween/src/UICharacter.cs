/*
 * Loads and prepares a character model for UI display in stages. Setup clears any previous state,
 * loads the model, connects animation and accessories, and only reports ready through IsSetup
 * after every step has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICharacter : Character
{
	protected bool m_bSetup = false;

	public bool IsSetup()
	{
		return m_bSetup;
	}

	public virtual IEnumerator Setup(UserDataStructures.Character character, Transform parent, bool active = true)
	{
		// Clearing first means IsSetup reports false while loading, and it stays false if the
		// character is null.
		UnInitialize();
		if (character == null)
		{
			yield break;
		}

		yield return StartCoroutine(ResourceManager.Instance.LoadCharacter(character.m_Character.model, parent,
			(GameObject r) => {
				m_Model = r;
			}, active));

		// Must come after the load, because SetupAnimation stops early when m_Model is unset.
		yield return StartCoroutine(SetupAnimation());

		yield return StartCoroutine(AttachAccessory(character.GetAccessory()));

		m_Character = character;
		m_bSetup = true;
	}


	protected override IEnumerator SetupAnimation()
	{
		if (m_Model == null)
		{
			yield break;
		}

		CharacterAnimator ch = m_Model.GetComponent<CharacterAnimator>();
		if (ch == null) yield break;

		m_Animation = gameObject.AddComponent<AnimationManager>();
		m_Animation.animator = ch;

		{
			Animator animator = ch.GetComponent<Animator>();
			if (animator != null)
			{
				yield return StartCoroutine(ResourceManager.Instance.LoadMotionController(animator.runtimeAnimatorController.name,
					(RuntimeAnimatorController ret) => {
						animator.runtimeAnimatorController = ret;
					}));
			}
		}

		Animator[] animators = ch.animators;
		// Starts at 1 and skips the first entry; the Animator on ch itself is handled just above.
		for (int i = 1; i < animators.Length; i++)
		{
			Animator animator = animators[i];

			yield return StartCoroutine(ResourceManager.Instance.LoadMotionController(animator.runtimeAnimatorController.name,
				(RuntimeAnimatorController ret) => {
					animator.runtimeAnimatorController = ret;
				}));
		}
	}

	public override void UnInitialize()
	{
		base.UnInitialize();

		m_bSetup = false;
	}
}
