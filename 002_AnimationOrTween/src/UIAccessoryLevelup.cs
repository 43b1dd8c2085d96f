/*
 * Drives the accessory level-up result panel. Setup builds the prefab under the centre UI root and
 * caches the accessory root and its particle effect. It also registers the tweeners and the two
 * click targets, background fade first and OK second. SetAccessory can be called again for another
 * ID; it refreshes the caption, icon, name and description, and replaces the icon created by the
 * previous call. Opening plays a sound before the base open handling. Closing stops the effect
 * cached in Setup, so Setup must have run before the panel closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-------------------------------
// UIアクセサリーレベルアップ画面
//-------------------------------
public class UIAccessoryLevelup : UIBase
{
	//-------------------------
	// Public enum.
	//-------------------------
	// アクセサリーのレベルアップのベース画面パーツ
	public enum eButton
	{
		/// <summary>
		/// Each value is an index into the button list that Setup passes to InitializeClick, so the
		/// order here must match the order the buttons are added.
		/// </summary>
		BG_FADE = 0,
		OK,

		/// <summary>
		/// Count of registered buttons, two here.
		/// </summary>
		NUM,
	}

	//-------------------------
	// Public class.
	//-------------------------

	// 主人公の元ステータス
	public class OldValue
	{
		public int m_iLevel;
		public int m_iHitPoint;
		public int m_iAttack;
	}

	/// <summary>
	/// Root found once in Setup; later lookups for caption, icon position and the OK button all
	/// search below it.
	/// </summary>
	private GameObject m_Accessory;
	/// <summary>
	/// Icon created by the latest SetAccessory call, kept so the next call can destroy it before
	/// making a new one.
	/// </summary>
	private GameObject m_Unit_element;
	/// <summary>
	/// Particle effect under the icon position; Callback_SetOut stops it when the panel closes.
	/// </summary>
	private GameObject m_eff_01;

	protected override IEnumerator Setup(params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Accessory_Levelup", GlobalInterface.UIRootCenter.transform, false));

		// アクセサリーベース部分
		m_Accessory = prefab.transform.FindChild("Accessory").gameObject;

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// The path is relative to the accessory root cached just above, so that root must be
		// assigned first.
		m_eff_01 = m_Accessory.transform.FindChild("02_Accessory/pos_Accessory/eff_01").gameObject;

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		// Added first so it gets index BG_FADE (0); the OK button that follows gets index OK (1).
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(m_Accessory.transform.FindChild("Button_OK").gameObject);
		InitializeClick(buttons);

		// Setup finishes in a single step; the coroutine yields nothing.
		yield break;
	}

	/**
	 * アクセサリーをセットします
	 */
	public IEnumerator SetAccessory(int id)
	{
		// The children are looked up again on every call rather than cached, so the method
		// reflects the current prefab hierarchy.
		GameObject Caption1 = m_Accessory.transform.FindChild("01_Caption1").gameObject;
		GameObject Accessory = m_Accessory.transform.FindChild ("02_Accessory").gameObject;
		{	// キャプション部分

			// What's になるもしくは Levelup になる
			GameObject Label_levelup = Caption1.transform.FindChild ("Label_levelup").gameObject;
			// The caption always shows dialog message 1106, whatever accessory is passed.
			Label_levelup.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1106);
		}
		{	// アクセサリー部分

			// アクセサリー取得
			UserDataStructures.Accessory accessory = UserDataManager.GetAccessory(id);

			// 前のアクセサリー削除
			Object.Destroy(m_Unit_element);

			// アクセサリー
			GameObject pos_Accessory = Accessory.transform.FindChild ("pos_Accessory").gameObject;
			// The new icon is parented to pos_Accessory and is drawn with the accessory's rarity
			// and its current level from GetLevel.
			m_Unit_element = UIManager.CreateUnitAccessory(accessory.m_Accessory, pos_Accessory.transform, accessory.m_Accessory.rare, accessory.GetLevel());

			// アクセサリーの名前
			GameObject Accessory_Name = Accessory.transform.FindChild ("Accessory_Name").gameObject;
			Accessory_Name.GetComponent<UILabel>().text = accessory.m_Accessory.name_msg.GetMessage();

			// 説明部分
			GameObject Effect = Accessory.transform.FindChild ("Effect").gameObject;
			GameObject Label_effect = Effect.transform.FindChild ("Label_effect").gameObject;
			Label_effect.GetComponent<UILabel>().text = accessory.m_Accessory.detail_msg.GetMessage ();
		}

		yield break;
	}

	/**
	 * オープン時の処理
	 */
	protected override void Callback_SetIn(bool bSkip)
	{
		// 一部のサウンドをここで再生させつつ
		// 急にここでサウンドが鳴る仕組みだと直感的にUIが操作できないので
		// ここでサウンドを鳴らす
		SoundManager soundmng = SoundManager.Instance;
		// The level-up sound plays here, at the start of the open handling, before the base class
		// runs its own.
		soundmng.PlaySE("se039");

		base.Callback_SetIn(bSkip);
	}

	/**
	 * クローズ時の処理
	 */
	protected override void Callback_SetOut(bool bSkip)
	{
		// レベルアップエフェクト止めます.
		m_eff_01.GetComponent<ParticleSystem>().Stop();

		// The effect is stopped before the base close handling, so it does not keep playing while
		// the panel tweens out.
		base.Callback_SetOut(bSkip);
	}

	/**
	 * OKボタンが押されたか？
	 */
	public bool IsClickOKButton()
	{
		// A click on the background fade counts the same as OK, so tapping outside the panel also
		// dismisses it.
		if (this.IsClick((int)UIAccessoryLevelup.eButton.OK) ||
		    this.IsClick((int)UIAccessoryLevelup.eButton.BG_FADE))
		{
			return true;
		}

		// ボタンが押せて[B]ボタン押した時もOK判定
		if (this.IsEnableButton((int)UIAccessoryLevelup.eButton.OK) && 
			Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape counts only while OK is enabled, so disabling that button also blocks the
			// keyboard route.
			return true;
		}

		return false;
	}
}
