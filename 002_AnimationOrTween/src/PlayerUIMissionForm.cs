/*
 * Drives one mission row: SetupImmediately creates the row prefab under a given parent and
 * registers it as one clickable button. SetMission fills its labels from a mission and calls
 * UpdateState, which caches the Clear, Label_sended and attention children and shows them for the
 * mission's state. Clear plays the completion effect, locks the row and writes CLEAR back into the
 * shared mission object. Appear and Disappear play tween groups 2 and 1, and ResetAlpha restores
 * full opacity. Clear relies on the children cached by UpdateState, so SetMission must run before
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッションフォームUI.
/// </summary>
public class PlayerUIMissionForm : UIFormBase
{
	protected GameObject m_Mission_form = null;
	protected GameObject m_attention = null;
	protected GameObject m_Clear = null;
	protected GameObject m_Label_sended = null;
	protected UserDataStructures.Mission m_mission = null;

	/// <summary>
	/// 「種類」.
	/// </summary>
	public enum eType
	{
		TYPE_01,

		NUM,
	}

	/// <summary>
	/// 「ボタン」.
	/// </summary>
	public enum eButton
	{
		MISSION,

		NUM,
	}

	/// <summary>
	/// ミッションの取得.
	/// </summary>
	public UserDataStructures.Mission GetMission()
	{
		return m_mission;
	}

	/// <summary>
	/// デフォルト表示かどうか.
	/// </summary>
	protected override bool IsDefaultVisible() { return true; }

	/// <summary>
	/// セットアップ(即時).
	/// </summary>
	protected override void SetupImmediately(object[] args = null)
	{
		// Needs exactly two arguments: the eType, then the parent Transform; anything else reports
		// setup failure.
		if (args == null || args.Length != 2)
		{
			SetupResult(false);
			return;
		}

		eType type = (eType)args[0];
		Transform parent = (Transform)args[1];

		string[] pathArray = new string[]
		{
			"Prefabs/Units/Mission_form_01",
		};
		
		// The type indexes pathArray, so every eType value before NUM needs a prefab path here.
		GameObject prefab = Utility.CreateGameObject(pathArray[(int)type], parent, false);
		GameObject obj = Add(prefab);
		
		List<GameObject> buttonList = new List<GameObject>();
		buttonList.Add(obj);
		InitializeClick(buttonList);
		// The whole row is the single button at index MISSION, and it plays "se047" on click.
		m_aClick[(int)eButton.MISSION].m_strSE = "se047";
		m_Mission_form = obj;
	}

	/// <summary>
	/// ミッション設定.
	/// </summary>
	public void SetMission(UserDataStructures.Mission mission)
	{
		if (mission == null)
			return;

		GameObject title = m_Mission_form.transform.FindChild("Label_mission").gameObject;
		title.GetComponent<UILabel>().text = mission.m_Mission.MissionTitleMsg.GetMessage();
		GameObject content = m_Mission_form.transform.FindChild("Label_mission2").gameObject;
		content.GetComponent<UILabel>().text = mission.m_Mission.MissionMsg.GetMessage();
		GameObject reward = m_Mission_form.transform.FindChild("Pay").gameObject;
		GameObject rewardTxt = reward.transform.FindChild("Label").gameObject;
		rewardTxt.GetComponent<UILabel>().text = mission.m_Mission.MissionRewardMsg.GetMessage();
		// Stored before UpdateState, which reads its state.
		m_mission = mission;
		UpdateState ();
}
	public void UpdateState()
	{
		// These lookups assign the fields that Clear later uses.
		m_Clear = m_Mission_form.transform.FindChild("Clear").gameObject;
		m_Label_sended = m_Mission_form.transform.FindChild("Label_sended").gameObject;
		m_attention = m_Mission_form.transform.FindChild ("attention").gameObject;
		// NONE and APPEAR hide the clear mark; PENDING also shows attention and enables the
		// button; CLEAR shows the marks and disables the collider. Other states change nothing.
		switch (m_mission.m_eMissionState) {
		case Constant.eMissionState.NONE:
		case Constant.eMissionState.APPEAR:
			NGUITools.SetActive(m_Clear, false);
			NGUITools.SetActive(m_Label_sended, false);
			break;
		case Constant.eMissionState.PENDING:
			NGUITools.SetActive(m_Clear, false);
			NGUITools.SetActive(m_Label_sended, false);
			NGUITools.SetActive(m_attention, true);
			m_Mission_form.GetComponent<UIButton>().enabled = true;
			break;
		case Constant.eMissionState.CLEAR:
			NGUITools.SetActive(m_Clear, true);
			NGUITools.SetActive(m_Label_sended, true);
			m_Mission_form.GetComponent<BoxCollider>().enabled = false;
			break;
		}
	}

	/// <summary>
	/// 達成時の動作
	/// </summary>
	public void Clear()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se044", false, 1f);
		NGUITools.SetActive(m_attention, false);
		NGUITools.SetActive(m_Clear, true);
		NGUITools.SetActive(m_Label_sended, true);
		GameObject effect = m_Clear.transform.FindChild("eff").gameObject;
		NGUITools.SetActive(effect, true);
		effect.GetComponent<ParticleSystem>().Play();
		m_Mission_form.GetComponent<UIButton>().enabled = false;
		m_Mission_form.GetComponent<BoxCollider>().enabled = false;
		m_Clear.GetComponent<UITweener>().PlayForward();
		// Writes to the mission object passed to SetMission, so other holders of it also see
		// CLEAR.
		m_mission.m_eMissionState = Constant.eMissionState.CLEAR;
	}

	/// <summary>
	/// 画面外にフェードアウトしていく動作
	/// </summary>
	public void Disappear()
	{
		TweenAlpha[] alphaTweenList = m_Mission_form.GetComponents<TweenAlpha>();
		foreach (TweenAlpha tween in alphaTweenList)
		{
				// Group 1 tweens are the fade-out; group 2 are used by Appear.
				if (tween.tweenGroup == 1) {
						tween.Play (true);
				}
		}
		
		TweenPosition[] posTweenList = m_Mission_form.GetComponents<TweenPosition>();
		foreach (TweenPosition tween in posTweenList)
		{
			if (tween.tweenGroup == 1)
			{
				// from.y and to.y are pinned to the current height, so only the x and z of the
				// tween move the row.
				tween.from.y = m_Mission_form.transform.localPosition.y;
				tween.to.y = m_Mission_form.transform.localPosition.y;
				tween.Play(true);
			}
		}
	}

	/// <summary>
	/// 画面左からイン、最後の位置に移動する動作
	/// </summary>
	public void Appear()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se042", false, 1f);
		TweenAlpha[] alphaTweenList = m_Mission_form.GetComponents<TweenAlpha>();
		foreach (TweenAlpha tween in alphaTweenList)
		{
			if (tween.tweenGroup == 2)
			{
				tween.Play(true);
			}
		}
		
		TweenPosition[] posTweenList = m_Mission_form.GetComponents<TweenPosition>();
		foreach (TweenPosition tween in posTweenList)
		{
			if (tween.tweenGroup == 2)
			{
				tween.from.y = m_Mission_form.transform.localPosition.y;
				tween.to.y = m_Mission_form.transform.localPosition.y;
				tween.Play(true);
			}
		}
	}

	/// <summary>
	/// アルファ値を1にリセットする
	/// </summary>
	public void ResetAlpha()
	{
		// Brings the row back to full opacity, for example after Disappear's fade.
		m_Mission_form.GetComponent<UIWidget>().alpha = 1.0f;
	}
	
	/// <summary>
	/// ミッションボタン押下判定.
	/// </summary>
	public bool IsClickMissionButton() { return IsClick((int)eButton.MISSION); }
}
