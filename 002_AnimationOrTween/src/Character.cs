/*
 * Drives one character model: Initialize runs the virtual setup steps for model, animation,
 * accessory and face in that order. It stops at the first step after which m_bSetupResult is
 * false, and only after all four does it run Callback_Setup. The base SetupModel leaves m_Model
 * unset, so unless a subclass assigns it the later steps return at once and most public calls do
 * nothing. Motion calls go to the AnimationManager created during setup, face objects are toggled
 * so one shows at a time, and OnDestroy tears everything down through UnInitialize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character : Callback
{
	// 顔
	public enum eFace
	{
		NORMAL = 0,
		SMILE,
		FROWN,

		NUM
	}

	// パーツ
	protected GameObject m_Model;
	protected AnimationManager m_Animation;
	protected GameObject m_Accessory;
	protected GameObject m_Default_Acc;
	protected GameObject m_Attach_Acc;
	protected GameObject[] m_aFace = new GameObject[(int)eFace.NUM];
	protected eFace m_eFace;
	protected bool m_bForceFace;
	/// <summary>
	/// Counts forced SetFace calls; AutoResetFace compares it with the value read when its timer
	/// began, to tell whether another forced face came since.
	/// </summary>
	private int m_nForceFaceCount;

	// 情報
	protected UserDataStructures.Character m_Character;

	// UserDataStructures.Characterを取得
	public UserDataStructures.Character GetCharacter() { return m_Character; }
	public ParameterStructures.Character GetCharacterParameter() { return m_Character != null ? m_Character.m_Character : null; }

	// UserDataStructures.Accessoryを取得
	public UserDataStructures.Accessory GetAccessory() { return m_Character != null ? m_Character.GetAccessory() : null; }

	// setup結果
	private bool m_bSetupResult = true;
	/// <summary>
	/// Subclass steps call this with false to stop Initialize; the flag starts true and nothing in
	/// this class sets it back.
	/// </summary>
	protected void SetupResult(bool b) { m_bSetupResult = b; }

	// Unityコールバック
	private void Awake()
	{
	}

	private void Start ()
	{
	}

	// 初期化・終了化
	public virtual IEnumerator Initialize()
	{
		yield return StartCoroutine(Setup());
		if (!m_bSetupResult) {
			Debug.LogError(name + " Initialize Error.");
			yield break;
		}

		yield return StartCoroutine(Callback_Setup());
	}
	public virtual void UnInitialize()
	{
		Destroy(m_Model);
		Destroy(m_Animation);
		Destroy(m_Accessory);

		m_Model = null;
		m_Animation = null;
		m_Accessory = null;
		m_Character = null;
	}

	// セットアップ
	protected IEnumerator Setup()
	{
		// The order matters: animation, accessory and face setup all read m_Model and return at
		// once while it is null.
		yield return StartCoroutine(SetupModel());
		if (!m_bSetupResult) {
			Debug.LogError(name + " Character::SetupModel() Error.");
			yield break;
		}

		yield return StartCoroutine(SetupAnimation());
		if (!m_bSetupResult) {
			Debug.LogError("Character::SetupAnimation() Error.");
			yield break;
		}

		yield return StartCoroutine(SetupAccessory());
		if (!m_bSetupResult) {
			Debug.LogError("Character::SetupAccessory() Error.");
			yield break;
		}

		yield return StartCoroutine(SetupFace());
		if (!m_bSetupResult) {
			Debug.LogError("Character::SetupFace() Error.");
			yield break;
		}
	}

	// セットアップモデル
	protected virtual IEnumerator SetupModel()
	{
		yield break;
	}

	// セットアップアニメーション
	protected virtual IEnumerator SetupAnimation()
	{
		if (m_Model == null) { yield break; }

		// Without a CharacterAnimator on the model no AnimationManager is added, so m_Animation
		// stays null and motion calls do nothing; this is not treated as a failure.
		CharacterAnimator pFromAnimator = m_Model.GetComponent<CharacterAnimator>();
		if (pFromAnimator == null) { yield break; }

		m_Animation = gameObject.AddComponent<AnimationManager>();
		m_Animation.animator = pFromAnimator;

		yield break;
	}

	// セットアップアクセサリー
	protected virtual IEnumerator SetupAccessory()
	{
		if (m_Model == null) { yield break; }

		Transform pDefault_Acc = Utility.GetChildFromHierarchy(m_Model, "Default_Acc");
		Transform pAttach_Acc = Utility.GetChildFromHierarchy(m_Model, "Attach_Acc");
		if (pDefault_Acc == null || pAttach_Acc == null) { yield break; }

		m_Default_Acc = pDefault_Acc.gameObject;
		m_Attach_Acc = pAttach_Acc.gameObject;

		UserDataStructures.Accessory pAcc = GetAccessory();
		if (pAcc == null) { yield break; }

		// Waits for the load; the callback stores the loaded object, which SetVisible and
		// AttachAccessory later toggle or destroy.
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadAccessory(pAcc.m_Accessory.model, m_Attach_Acc.transform, (GameObject ret) =>
		{
			m_Accessory = ret;
		}));

		m_Default_Acc.SetActive(false);
		m_Attach_Acc.SetActive(true);
	}

	// セットアップ表情
	protected virtual IEnumerator SetupFace()
	{
		if (m_Model == null) { yield break; }

		// face check
		string model = m_Model.name.Replace("(Clone)", string.Empty);
		model = model.Replace("P_Cha", "Cha");
		Transform pParent = m_Model.transform.FindChild(model + "_face");
		if (pParent == null) { yield break; }

		string child = model.Replace("Cha", "face");
		for (int i = 0; i < (int)eFace.NUM; ++i) {
			Transform pFace = pParent.FindChild(child + "_" + string.Format("{0:00}", i));
			if (pFace == null) { continue; }

			m_aFace[i] = pFace.gameObject;
		}
	}

	// アクセサリーの取り付け
	public virtual IEnumerator AttachAccessory(UserDataStructures.Accessory accessory)
	{
		if (m_Model == null) { yield break; }

		// The nodes are looked up again rather than taken from the fields, so a model lacking them
		// makes the call return without touching the current accessory.
		Transform pDefault_Acc = Utility.GetChildFromHierarchy(m_Model, "Default_Acc");
		Transform pAttach_Acc = Utility.GetChildFromHierarchy(m_Model, "Attach_Acc");
		if (pDefault_Acc == null || pAttach_Acc == null) { yield break; }

		m_Default_Acc = pDefault_Acc.gameObject;
		m_Attach_Acc = pAttach_Acc.gameObject;

		Destroy(m_Accessory);

		if (accessory == null) {
			m_Default_Acc.SetActive(true);
		} else {
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadAccessory(accessory.m_Accessory.model, m_Attach_Acc.transform, (GameObject ret) =>
			{
				m_Accessory = ret;
			}));

			m_Default_Acc.SetActive(false);
			m_Attach_Acc.SetActive(true);
		}
	}

	// アクセサリーを外す
	public virtual void DetachAccessory()
	{
		// With null, AttachAccessory reaches no yield, so it finishes inside this StartCoroutine
		// call.
		StartCoroutine(AttachAccessory(null));
	}

	// パーツコールバック
	protected virtual IEnumerator Callback_Setup() {
		yield break;
	}

	// モーション再生・停止
	public void PlayMotion( AnimationManager.eAnimType type )
	{
		// Play, stop and layer changes are ignored while the model is inactive or has no manager;
		// StopAllMotion and the query methods check only the manager.
		if (!IsVisible() || m_Animation == null) { return; }

		m_Animation.PlayAnim( type );
	}
	public void StopMotion( AnimationManager.eAnimType type )
	{
		if (!IsVisible() || m_Animation == null) { return; }

		m_Animation.StopAnim( type );
	}

	// モーション停止（全て）
	public void StopAllMotion()
	{
		if (m_Animation == null) { return; }

		m_Animation.StopAllAnim();
	}

	// モーション再生中か？
	public bool IsPlayingMotion(AnimationManager.eAnimType type)
	{
		if (m_Animation == null) { return false; }

		return m_Animation.IsPlaying(type);
	}

	// モーション再生速度設定
	public void SetMotionSpeed(float speed)
	{
		if (m_Animation == null) { return; }

		// Sets the CharacterAnimator's speed field; its next Update copies the value to every
		// Animator under the model.
		m_Animation.animator.speed = speed;
	}

	// モーション取得終了時間
	public float GetMotionLength(AnimationManager.eAnimType type)
	{
		if (m_Animation == null) { return 0.0f; }

		return m_Animation.GetLength(type);
	}

	// モーションレイヤー切り替え
	public void SetMotionLayer(AnimationManager.eLayer layer)
	{
		if (!IsVisible() || m_Animation == null) { return; }

		m_Animation.SetLayer(layer);
	}

	// 顔設定
	public void SetFace(eFace face, bool force = false, float resetTime = -1.0f )
	{
		if (m_eFace == face && !force) { return; }

		// A face the model lacks is rejected, leaving the current face, force flag and timers
		// untouched.
		if (m_aFace[(int)face] == null) { return; }

		for (int i = 0; i < (int)eFace.NUM; ++i) {
			if (i == (int)face) {
				m_aFace[i].SetActive(true);
			} else {
				if (m_aFace[i] != null) {
					m_aFace[i].SetActive(false);
				}
			}
		}

		m_bForceFace = force;
		if (force) { ++m_nForceFaceCount; }
		m_eFace = face;

		if (resetTime >= 0.0f) {
			// Each call with resetTime 0 or more starts its own timer; the default of -1 starts
			// none.
			StartCoroutine(AutoResetFace(face, resetTime));
		}
	}

	private IEnumerator AutoResetFace(eFace face, float resetTime)
	{
		// Example: SetFace(SMILE, true, 2) raises the count to 1 before this reads it; if no
		// forced call comes within 2 seconds the count is still 1 and NORMAL is restored.
		int forceCount = m_nForceFaceCount;
		yield return new WaitForSeconds(resetTime);

		// A forced face set since the timer started blocks the reset; the timer does not check
		// which face is shown. A forced face set by the same call that started the timer does not block it.
		if (!m_bForceFace || m_nForceFaceCount == forceCount) {
			SetFace(eFace.NORMAL);
		}
	}
	
	//==============================
	// サイズ・表示
	//==============================

	// サイズ設定
	public void SetScale( Vector3 scale )
	{
		if (m_Model == null) { return; }
		m_Model.transform.localScale = scale;
	}

	// サイズ取得
	public Vector3 GetScale() { return ( m_Model == null ) ? Vector3.one : m_Model.transform.localScale; }

	// 表示しているか
	public virtual bool IsVisible()
	{
		// Uses activeSelf, so a model under an inactive parent still counts as visible.
		return ( m_Model == null ) ? false : m_Model.activeSelf;
	}

	// 表示・非表示
	public virtual void SetVisible(bool b)
	{
		if (m_Animation != null) {
			if (!b) {
				// Hiding stops every animation before disabling the manager; showing only
				// re-enables it and starts nothing.
				m_Animation.StopAllAnim();
			}
			m_Animation.enabled = b;
		}

		if (m_Accessory != null) {
			m_Accessory.SetActive(b);
		}
		if (m_Model != null) {
			m_Model.SetActive(b);
		}
	}

	private void OnDestroy()
	{
		UnInitialize();
	}
}
