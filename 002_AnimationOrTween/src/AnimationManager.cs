/*
 * Drives a CharacterAnimator by setting its bool and float parameters for dances, hit reactions,
 * entrance, game over and looping motions, then turns most of them off again with coroutines after
 * a timed delay. Each eAnimType value indexes both MOTION_NAME, which holds the parameter name,
 * and m_afLength, which holds the reset delay, so the enum and both arrays must keep the same
 * order. PlayAnim decides per type whether to clear everything first, how long to wait and which
 * motion to chain next. StopAnim and StopAllAnim clear the flags. Dance opens a short synchro
 * window, and Update closes it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アニメーション管理
/// </summary>
public class AnimationManager : MonoBehaviour
{
	/// <summary>
	/// アニメーションの種類
	/// </summary>
	public enum eAnimType
	{
		Min = 0,

		DanceMin = 0,
		// ダンス
		Dance1 = 0,
		Dance2,
		Dance3,
		Dance4,
		Dance5,
		Dance6, // マルチ用としても仕様してる
		/// <summary>
		/// DanceMax repeats Dance6's value of 5, so Prelude continues at 6 and Hit ends at 14,
		/// matching the fifteen entries of each table.
		/// </summary>
		DanceMax = 5,

		// 出現
		Prelude,
		// ミス/痛がる
		Miss,
		// ダメージ
		Damage,
		// GameOver
		GameOver,
		// エンディングへの移行
		Ending,
		// idle
		Idle,
		// 必殺技
		Special,
		// 戦闘中
		Fight,
		//敵の攻撃を当てる
		Hit,

		/// <summary>
		/// StopAllAnim walks from Min to Max inclusive, so every playable type from 0 to 14 is
		/// visited.
		/// </summary>
		Max = 14,

		Num,
		/// <summary>
		/// In AutoReset, Invalid means no follow-up motion; it is not a valid index into either
		/// table.
		/// </summary>
		Invalid = -1,
	}

	public enum eLayer
	{
		/// <summary>
		/// The numeric value of each layer is passed straight to SetLayer as the layer index.
		/// </summary>
		NORMAL = 0,
		GALMETRO_CARD,
		NUM,
	}

	public CharacterAnimator animator;
	/// <summary>
	/// True for synchroTime seconds after a dance starts from rest; Dance6 plays only while it is
	/// set.
	/// </summary>
	private bool synchro = false;
	private float synchroTimeCount = 0;
	/// <summary>
	/// Set by GameOver so that pending AutoReset coroutines do not chain another motion; the next
	/// PlayAnim call clears it.
	/// </summary>
	private bool m_bStopAll = false;

	// ダメージや必殺技の時間
	public float m_fResetTime = 0.35f;
	public float synchroTime = 0.02f;

	/// <summary>
	/// ダンスの種類ごとの数値
	/// </summary>
	private static float[] DANCE_VALUE = { 0.2f, 0.4f, 0.6f, 0.8f, 1.0f, 0.0f };

	/// <summary>
	/// AnimationTable.csから
	/// 再生中か判定したいアニメの長さを取ってきて入れてください
	/// </summary>
	private float[] m_afLength =
	{
		1f, 1f, 1f, 1f, 1f, 1f,
		10.67f, 	// Prelude
		1f,			// Miss
		0.43f,		// Damage
		1f,			// GameOver
		11f,		// Ending
		1f,			// Idle
		3f + 1f,	// Special
		1f,			// Fight
		1f,			// Hit
	};

	/// <summary>
	/// モーション名
	/// ※ enum eAnimTypeと同じ並びにして下さい
	/// </summary>
	private static string[] MOTION_NAME =
	{
		"Dance1", "Dance2", "Dance3", "Dance4", "Dance5", "Dance6",
		"Prelude",
		"Miss",
		"Damage",
		"GameOver",
		"Ending",
		"Idle",
		"Special",
		"Fight",
		"Hit"
	};

	/// <summary>
	/// デフォルトのリセット時間を取得
	/// </summary>
	public float GetDefaultResetTime()
	{
		return m_fResetTime;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// The check comes before the increment, so with synchroTime 0.02 and frames of about
		// 0.0167 s the count reaches 0.0333 on the second frame and the window closes on the
		// third.
		if (synchro)
		{
			if (synchroTimeCount >= synchroTime)
			{
				synchroTimeCount = 0;
				synchro = false;
			}
			else
			{
				synchroTimeCount += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// ダンス再生
	/// </summary>
	public IEnumerator Dance(eAnimType type)
	{
		// animator取れない/負けワンレンならダンスを再生しない
		if (animator && !animator.GetBool("Miss"))
		{
			// Dance6 never opens the window itself; it only joins a dance that another type began
			// within the last synchroTime.
			if (type == eAnimType.Dance6)
			{ // シンクロしてたら
				if (!synchro)
				{
					yield break;
				}
			}
			else
			{ // ダンス開始時にシンクロ開始
				if (animator.GetBool("Dance") == false)
				{
					synchro = true;
				}
			}

			// シンクロしてる誤差よりも再生がずれないように
			yield return new WaitForSeconds(synchroTime);

			// Dance1 to Dance5 map to 0.2 through 1.0 and Dance6 maps to 0.0 in the Action
			// parameter.
			float danceVal = DANCE_VALUE[(int)type];

			if (animator.GetBool("Dance"))
			{
				// While a dance is already running, any of Dance1 to Dance5 is dropped; Dance6
				// only overrides Action when it is not already 0.0.
				if (type != eAnimType.Dance6 || animator.GetFloat("Action") == danceVal)
				{ // ダンス前に次のダンスのを開始しそうになってないかチェック
					yield break;
				}
			}

			animator.SetFloat("Action", danceVal);
			animator.SetBool("Dance", true);
			// With m_fResetTime 0.35 and speed 2, the dance is held for 0.175 s. A speed of 0
			// makes the wait infinite.
			yield return new WaitForSeconds(m_fResetTime / animator.speed);
			// For dance types StopAnim only clears Dance and Press.
			StopAnim(type);
		}
	}

	/// <summary>
	///	ダンス開始/終了時
	/// </summary>
	/// <param name="isPress"></param>
	public IEnumerator PressDance(bool isPress)
	{
		// A press that is already active is ignored, but a release always passes through to the
		// Miss check.
		if (isPress && animator.GetBool("Press"))
		{
			yield break;
		}

		// animator取れない/負けワンレンならダンスを再生しない
		if (animator && !animator.GetBool("Miss"))
		{
			animator.SetBool("Press", isPress);
		}
	}

	/// <summary>
	///	リセット
	/// </summary>
	public void ResetDance()
	{
		if (animator)
		{
			// These are separate parameters from Dance and Action and are only cleared here, never
			// set in this class.
			animator.SetBool("Dance1", false);
			animator.SetBool("Dance2", false);
			animator.SetBool("Dance3", false);
			animator.SetBool("Dance4", false);
			animator.SetBool("Dance5", false);
		
			animator.SetBool("DanceMulti1", false);
			animator.SetBool("DanceMulti2", false);
			animator.SetBool("DanceMulti3", false);
			animator.SetBool("Miss", false);

			// 出現後のモーション
			animator.SetBool("Ready01", false);
			animator.SetBool("Ready02", false);
		}
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="type">アニメの種類</param>
	public void PlayAnim(eAnimType type)
	{
		PlayAnim(type, m_fResetTime);
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="type">アニメの種類</param>
	/// <param name="resetTime">リセット時間</param>
	public void PlayAnim(eAnimType type, float resetTime)
	{
		// Cleared on every call; GameOver sets it again after its nested Idle call, which would
		// otherwise reset it.
		m_bStopAll = false;
		switch (type)
		{
			case eAnimType.Miss:
				{ // Damage優先で痛がる
					StopAllAnim();
					animator.SetBool(MOTION_NAME[(int)type], true);
					// Miss resets after the shared m_fResetTime rather than its m_afLength entry.
					StartCoroutine(AutoReset(type, m_fResetTime / animator.speed));
				}
				break;
			case eAnimType.Prelude:
				{
					StopAllAnim();
					animator.SetBool(MOTION_NAME[(int)type], true);
					StartCoroutine(AutoReset(type, m_afLength[(int)type] / animator.speed));
				}
				break;
			case eAnimType.Special:
				{ // 必殺技
					StopAllAnim();	// ●キャラ専用の必殺なのでダンス終了
					// Special has no AutoReset, so it stays on until StopAnim or StopAllAnim
					// clears it.
					animator.SetBool(MOTION_NAME[(int)type], true);
				}
				break;
			case eAnimType.Damage:
				{ // 痛がらせる
					// A Damage that is still playing is not restarted.
					if (animator.GetBool(MOTION_NAME[(int)type]))
					{
						break;
					}
					animator.SetBool(MOTION_NAME[(int)type], true);

					// If Fight was on, it is switched off during Damage and restored afterwards by
					// AutoReset, unless m_bStopAll has been set by then.
					if (animator.GetBool(MOTION_NAME[(int)eAnimType.Fight]))
					{ // 戦闘中状態で再生されるので戦闘中状態にループさせる
						StopAnim(eAnimType.Fight);
						StartCoroutine(AutoReset(type, m_afLength[(int)type] / animator.speed, eAnimType.Fight));
					}
					else
					{
						StartCoroutine(AutoReset(type, m_afLength[(int)type] / animator.speed));
					}
				}
				break;
			case eAnimType.GameOver:
				{ // 負けワンレン
					StopAllAnim();	// ワンレンモーションをつなげる為ダンス終了
					PlayAnim(eAnimType.Idle);
					// Idle is raised briefly and GameOver is set 1/12 s later.
					StartCoroutine(AutoSet(type, (1.0f / 12.0f)));
					m_bStopAll = true;
				}
				break;
			case eAnimType.Ending:
			case eAnimType.Idle:
				{ // ループ再生
					animator.SetBool(MOTION_NAME[(int)type], true);
					// Ending and Idle are only pulsed for 1/60 s.
					StartCoroutine(AutoReset(type, (1.0f / 60.0f)));
				}
				break;
			default:
				// Fight, Hit and the dance types are set here with no automatic reset.
				animator.SetBool(MOTION_NAME[(int)type], true);
				break;
		}
	}

	/// <summary>
	/// アニメーションを停止(通常はダンスでのみ使用)
	/// </summary>
	/// <param name="type">停止するアニメの種類</param>
	public void StopAnim(eAnimType type)
	{
		if (animator == null)
		{
			return;
		}

		// Every call, including the per-type loop in StopAllAnim, clears Dance and Press first.
		animator.SetBool("Dance", false);
		animator.SetBool("Press", false);

		// ダンスは除外
		switch (type)
		{
			case eAnimType.Dance1:
			case eAnimType.Dance2:
			case eAnimType.Dance3:
			case eAnimType.Dance4:
			case eAnimType.Dance5:
			case eAnimType.Dance6:
				return;
		}

		// A flag is written only when it is currently true.
		if (!animator.GetBool(MOTION_NAME[(int)type]))
		{
			return;
		}

		animator.SetBool(MOTION_NAME[(int)type], false);
	}

	/// <summary>
	/// アニメーションをすべて終了
	/// </summary>
	public void StopAllAnim()
	{
		// AnimType++ works on the enum's integer value, stepping through 0 to 14.
		for (eAnimType AnimType = eAnimType.Min; AnimType <= eAnimType.Max; AnimType++)
		{
			StopAnim(AnimType);
		}
	}

	/// <summary>
	/// 再生中か？
	/// </summary>
	/// <param name="type">判定するアニメの種類</param>
	/// <returns>true : 再生中</returns>
	public bool IsPlaying(eAnimType type)
	{
		// Reports only the parameter flag, so types that are set without a reset stay playing
		// until they are stopped.
		return animator.GetBool(MOTION_NAME[(int)type]);
	}

	/// <summary>
	/// /自動でのリセット
	/// </summary>
	/// <param name="type">リセットするアニメの種類</param>
	private IEnumerator AutoReset(eAnimType type, eAnimType trans = eAnimType.Invalid)
	{
		// Uses m_fResetTime without dividing by animator.speed, unlike the PlayAnim calls.
		yield return StartCoroutine(AutoReset(type, m_fResetTime, trans));
	}

	/// <summary>
	/// /自動でのリセット
	/// </summary>
	/// <param name="type">リセットするアニメの種類</param>
	/// <param name="resetTime">リセットするタイミング</param>
	private IEnumerator AutoReset(eAnimType type, float resetTime, eAnimType trans = eAnimType.Invalid)
	{
		yield return new WaitForSeconds(resetTime);
		// Disabling the component does not stop a coroutine, so this check skips the reset when
		// the component is disabled during the wait.
		if(!enabled)
		{
			yield break;
		}

		StopAnim(type);
		// Damage uses this step to return to Fight.
		if (!m_bStopAll && eAnimType.Invalid != trans)
		{
			PlayAnim(trans);
		}
	}

	/// <summary>
	/// /自動でのセット
	/// </summary>
	/// <param name="type">セットするアニメの種類</param>
	/// <param name="resetTime">セットするタイミング</param>
	private IEnumerator AutoSet(eAnimType type, float resetTime)
	{
		yield return new WaitForSeconds(resetTime);
		if(!enabled)
		{
			yield break;
		}

		// Sets the flag without any reset, so GameOver stays on until it is stopped.
		animator.SetBool(MOTION_NAME[(int)type], true);
	}

	/// <summary>
	/// アニメーションの再生時間を設定
	/// </summary>
	/// <param name="type">アニメーションの種類</param>
	/// <param name="fLength">再生時間</param>
	public void SetLength(eAnimType type, float fLength)
	{
		// Changes only this instance's delay table; values such as Invalid or Num fall outside the
		// array and throw.
		m_afLength[(int)type] = fLength;
	}

	/// <summary>
	/// アニメーションの再生時間を取得
	/// </summary>
	/// <param name="type">アニメーションの種類</param>
	/// <returns>再生時間</returns>
	public float GetLength(eAnimType type)
	{
		return m_afLength[(int)type];
	}

	/// <summary>
	/// レイヤーの反映
	/// </summary>
	/// <param name="layer">レイヤー</param>
	public bool SetLayer(eLayer layer)
	{
		// The enum value is cast to the layer index and given full weight 1.0.
		return animator.SetLayerWeight((int)layer, 1.0f);
	}
}
