using System.Collections;
using UnityEngine;

/*
 * @file	GalmetroCardUICharacter.cs
 * @brief	ビブルカード詳細画面のキャラクター
 */
public class GalmetroCardUICharacter : UICharacter
{
	protected enum eMotion
	{
		IDLE0,
		IDLE1,
		IDLE2,
		NUM,
	}

	protected eMotion m_eMotion;
	protected bool m_bSetupWait;

	public bool IsSetupWait()
	{
		return m_bSetupWait;
	}

	/**
	 * @fn		IEnumerator Setup(UserDataStructures.Character character, Transform parent, bool active)
	 * @brief	セットアップ
	 * @param	character	キャラクターデータ
	 * @param	parent		親トランスフォーム
	 * @param	active		表示
	 * @return	IEnumerator	コルーチン
	 */
	public override IEnumerator Setup(UserDataStructures.Character character, Transform parent, bool active = true)
	{
		// Stays true until base setup completes and a motion is chosen; callers poll IsSetupWait
		// to know when the character is ready.
		m_bSetupWait = true;
		yield return StartCoroutine(base.Setup(character, parent, active));
		// Random.Range with int bounds excludes the max, so this picks 0, 1 or 2 (NUM is 3). The
		// pick happens only after base setup finishes.
		m_eMotion = (eMotion)Random.Range(0, (int)eMotion.NUM);
		m_bSetupWait = false;
	}

	/**
	 * @fn		void Run()
	 * @brief	実行
	 * @return	void
	 */
	protected override void Run()
	{
		if (m_Animation != null)
		{
			if (m_Animation.SetLayer(AnimationManager.eLayer.GALMETRO_CARD))
			{
				CharacterAnimator animator = m_Animation.animator;
				if (animator != null)
				{
					// Order must match eMotion: IDLE0 to IDLE2 index VC_idle0 to VC_idle2.
					string[] name = { "VC_idle0", "VC_idle1", "VC_idle2" };

					string current = name[(int)m_eMotion];
					animator.SetBool(current, true);
				}
			}
		}
	}
}
