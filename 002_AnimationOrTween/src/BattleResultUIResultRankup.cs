/*
 * Shows the rank-up panel after a battle. Setup builds the panel from the Panel_Result_Rankup
 * prefab, keeps its Details node and the firework effect, registers the OK button and collects the
 * tweeners. On set-in, SetUserData writes before/after values for rank, stamina and basic HP into
 * the labels, and a sound effect plays. On set-out, the fireworks stop. Setup must have run before
 * SetUserData, which reads m_Details, and callers poll IsClickOKButton to learn when the player
 * closes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ダンスランクアップ
public class BattleResultUIResultRankup : UIBase
{
	public enum eButton
	{
		OK = 0,
		NUM
	}

	/// <summary>
	/// Details node of the created panel; assigned in Setup and read by SetUserData.
	/// </summary>
	private GameObject m_Details;
	/// <summary>
	/// Firework particle system under 01_Rankup; it starts through play-on-awake and is stopped in
	/// Callback_SetOut.
	/// </summary>
	private GameObject m_eff_01;
	
	/// <summary>
	/// Each "before" label is filled from UserDataManager.GetUser() and each "after" label from the
	/// user held in GetBattleResult(). Stamina and basic HP are not read from the user but from a
	/// Rank object initialized from that user's rank number.
	/// </summary>
	public void SetUserData()
	{
		GameObject Detail = m_Details.transform.FindChild("window_Details").gameObject;
		UserDataStructures.User beforeuser = UserDataManager.GetBattleResult().m_User;	// リザルト後のステータス
		UserDataStructures.User afteruser = UserDataManager.GetUser();							// リザルト前のステータス
		
		ParameterStructures.Rank beforerank = new ParameterStructures.Rank();
		ParameterStructures.Rank afterank = new ParameterStructures.Rank();
		
		beforerank.InitializeFromRank(beforeuser.GetRank());		// リザルト後のランク
		afterank.InitializeFromRank(afteruser.GetRank());			// リザルト前のランク
		
		// ランク
		GameObject SetRank = Detail.transform.FindChild("03_Rank").gameObject;
		GameObject Rank_before = SetRank.transform.FindChild("Label_Rank_beforevalue").gameObject;
		GameObject Rank_after = SetRank.transform.FindChild("Label_Rank_aftervalue").gameObject;
		Rank_before.GetComponent<UILabel>().text = afteruser.GetRank().ToString();			// リザルト前
		Rank_after.GetComponent<UILabel>().text = beforeuser.GetRank().ToString();			// リザルト後

		// スタミナ
		GameObject SetStamina = Detail.transform.FindChild("04_Stamina").gameObject;
		GameObject Stamina_before = SetStamina.transform.FindChild("Label_Stamina_beforevalue").gameObject;
		GameObject Stamina_after = SetStamina.transform.FindChild("Label_Stamina_aftervalue").gameObject;
		Stamina_before.GetComponent<UILabel>().text = afterank.stamina.ToString();			// リザルト前
		Stamina_after.GetComponent<UILabel>().text = beforerank.stamina.ToString();			// リザルト後

		// ベーシックHP
		GameObject SetBasicHP = Detail.transform.FindChild("05_BasicHP").gameObject;
		GameObject BasicHP_before = SetBasicHP.transform.FindChild("Label_BasicHP_beforevalue").gameObject;
		GameObject BasicHP_after = SetBasicHP.transform.FindChild("Label_BasicHP_aftervalue").gameObject;
		BasicHP_before.GetComponent<UILabel>().text = afterank.Hp_add.ToString();			// リザルト前
		BasicHP_after.GetComponent<UILabel>().text = beforerank.Hp_add.ToString();			// リザルト後
		
	}

	protected override IEnumerator Setup(System.Object[] args = null)
	{
		// パネル作成
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Result_Rankup", GlobalInterface.UIRootCenter.transform, false));

		m_Details = prefab.transform.FindChild("Details").gameObject;

		// ボタン
		GameObject Buttons = m_Details.transform.FindChild("Buttons").gameObject;
		List<GameObject> buttons = new List<GameObject>();
		// OK is the only and first entry, at position 0, which is the value eButton.OK passes to
		// IsClick.
		buttons.Add(Buttons.transform.FindChild("Button_OK").gameObject);

		// ボタンリスナー登録
		InitializeClick(buttons);
		
		// 花火
		GameObject Rankup = m_Details.transform.FindChild("window_Details/01_Rankup").gameObject;
		m_eff_01 = Rankup.transform.FindChild("eff_01").gameObject;
		// Lets the effect start on its own when the particle system wakes, since nothing here
		// calls Play.
		m_eff_01.GetComponent<ParticleSystem>().playOnAwake = true;
		
		// TweenComponent取得
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		yield break;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		// The labels are refilled on every set-in, before the base handling runs.
		SetUserData();

		// SEを再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se039", false, 1f);

		base.Callback_SetIn(bSkip);
	}
	
	protected override void Callback_SetOut(bool bSkip)
	{
		// Stops the fireworks before the base set-out handling.
		m_eff_01.GetComponent<ParticleSystem>().Stop();
      	base.Callback_SetOut(bSkip);
	}

   	/// <summary>
   	/// True for a click on OK, or for an Escape press only while the OK button is enabled;
   	/// otherwise false.
   	/// </summary>
   	public bool IsClickOKButton()
	{
		if (IsClick((int)eButton.OK) == true)
		{
			return true;
		}
		else if (IsEnableButton((int)eButton.OK) == true)
		{
			if (Input.GetKeyDown(KeyCode.Escape) == true)
			{
				return true;
			}
		}
		return false;
	}


}
