/*
 * Lets the player turn a returned accessory into either berries or experience. Setup builds the
 * prefab, caches the Details root and registers the Berry and Levelup buttons in eButton order.
 * SetAccessory(ID) loads the user's accessory and works out the return values. It then fills the
 * caption, icon, experience gauges and before/after levels, and enables or disables both buttons.
 * IsLevelup, SelectExprience and SelectBerry read the accessory and return values that
 * SetAccessory stores, so it must be called first. The two Select methods write straight into user
 * data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//---------------------------------
// UIアクセサリーの帰還画面
//---------------------------------
public class UIAccessoryReturn : UIBase
{
	// アクセサリーの帰還のベース画面パーツ
	public enum eButton
	{
		/// <summary>
		/// Indices into the list given to InitializeClick; Button_Berry is added first and
		/// Button_Levelup second.
		/// </summary>
		BERRY = 0,
		LEVELUP,

		NUM,
	}

	//-------------
	// Protected 変数宣言
	//-------------
    protected GameObject m_Details;
	/// <summary>
	/// Icon from the last SetAccessory call, destroyed before the next one is created.
	/// </summary>
	protected GameObject m_Unit_element;
	protected GameObject m_Unit_status_01;
	/// <summary>
	/// The user's own accessory, filled by SetAccessory and later changed by SelectExprience.
	/// </summary>
	protected UserDataStructures.Accessory m_accessory;
	/// <summary>
	/// Experience granted if the player picks level-up; computed in SetAccessory.
	/// </summary>
	protected int m_iReturnExperience;
	/// <summary>
	/// Berry granted if the player picks the berry option; also checked against the berry cap in
	/// SetAccessory.
	/// </summary>
	protected int m_iReturnBerry;

	//-------------
	// Protected 変数宣言終わり
	//-------------

	protected override IEnumerator Setup(params object[] args)
	{
		// プレハブを追加
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Accessory_Return", GlobalInterface.UIRootCenter.transform, false));

		//-------------
		// アクセサリー関連
		//-------------

		// アクセサリー部分
		m_Details = prefab.transform.FindChild("Details").gameObject;

		// ボタン周り
		GameObject Buttons = m_Details.transform.FindChild("Accessory/Buttons").gameObject;

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(Buttons.transform.FindChild("Button_Berry").gameObject);
		buttons.Add(Buttons.transform.FindChild("Button_Levelup").gameObject);
		// List order sets the button indices: BERRY is 0 and LEVELUP is 1.
		InitializeClick(buttons);

		// トゥイーン設定.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		yield break;
	}

	/**
	 * アクセサリーをセットします
	 */
	public IEnumerator SetAccessory(int ID)
	{
		// その部分の一覧取得
		GameObject Caption1 = m_Details.transform.FindChild("Accessory/01_Caption1").gameObject;
		// All section roots sit under Details/Accessory, so the prefab hierarchy must keep these
		// names for the lookups to succeed.
		GameObject Accessory = m_Details.transform.FindChild("Accessory/02_Accessory").gameObject;
		GameObject Berry = m_Details.transform.FindChild("Accessory/04_Berry").gameObject;
		GameObject Levelup = m_Details.transform.FindChild("Accessory/05_Levelup").gameObject;
		GameObject Buttons = m_Details.transform.FindChild("Accessory/Buttons").gameObject;

		//-------------
		// テキスト変更群
		//-------------
		{	// キャプション部分

			// What'sになる
			GameObject Label_Whats = Caption1.transform.FindChild("Label_have").gameObject;
			// The caption is always dialog message 1105.
			Label_Whats.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1105);
		}
		{	// アクセサリー部分
			// アクセサリー取得
			m_accessory = UserDataManager.GetAccessory(ID);

			// 返却経験値
			UserDataStructures.Accessory returnAccessory = new UserDataStructures.Accessory();
			// The return values come from a new accessory built from the same ID with its
			// experience set to 0, not from the user's accessory in m_accessory.
			returnAccessory.m_Accessory = new ParameterStructures.Accessory();
			returnAccessory.m_Accessory.InitializeFromAccessoryID(ID);
			returnAccessory.SetExperience(0);
			m_iReturnExperience = returnAccessory.m_iReturnExperience;
			
			m_iReturnBerry = returnAccessory.m_iReturnBerry;

			// 前の消去
			Object.Destroy(m_Unit_element);

			// アクセサリー
			GameObject pos_Accessory = Accessory.transform.FindChild ("pos_Accessory").gameObject;
			// The icon uses the user's accessory, so it shows that accessory's rarity and current
			// level.
			m_Unit_element = UIManager.CreateUnitAccessory(m_accessory.m_Accessory, pos_Accessory.transform, m_accessory.m_Accessory.rare, m_accessory.GetLevel());

			// アクセサリーの名前
			GameObject Accessory_Name = Accessory.transform.FindChild ("Accessory_Name").gameObject;
			Accessory_Name.GetComponent<UILabel>().text = m_accessory.m_Accessory.name_msg.GetMessage();

			// 経験値ゲージ
			GameObject Exp_Gauge = Accessory.transform.FindChild ("Exp_Gauge").gameObject;
			// Slider value is the current progress through the present level, as given by
			// GetExperienceRatio.
			Exp_Gauge.GetComponent<UISlider>().value = m_accessory.GetExperienceRatio();
			GameObject Label_NextLevel_value = Exp_Gauge.transform.FindChild("Label_NextLevel_value").gameObject;
			// Shows how much experience is still needed to reach the next level.
			Label_NextLevel_value.GetComponent<UILabel>().text = m_accessory.GetExperienceRest().ToString();

			// 説明部分
			GameObject Effect = Accessory.transform.FindChild ("Effect").gameObject;
			GameObject Label_effect = Effect.transform.FindChild ("Label_effect").gameObject;
			Label_effect.GetComponent<UILabel>().text = m_accessory.m_Accessory.detail_msg.GetMessage ();
		}
		{	// Berry部分
			GameObject Label_Berry_value = Berry.transform.FindChild ("Label_Berry_value").gameObject;
			// The berry amount is shown even when the button below ends up disabled.
			Label_Berry_value.GetComponent<UILabel>().text = m_iReturnBerry.ToString ();

			// 最大以上の時にボタンを押せなく設定
			if (UserDataManager.GetUser().m_iBerry + m_iReturnBerry > Constant.BERRY_MAX)
			{
				// The berry option is blocked only when the total would go above BERRY_MAX;
				// landing exactly on the cap is allowed. For example, with the cap at 1000, a
				// balance of 900 and a return of 100, the total is 1000 and the button stays
				// enabled.
				SetEnableButton((int)eButton.BERRY, false);
			}
			else
			{
				SetEnableButton((int)eButton.BERRY, true);
			}
		}
		{	// LV_UP部分

			GameObject Label_Levelup_beforevalue = Levelup.transform.FindChild ("Label_Levelup_beforevalue").gameObject;
			// The before value reads m_iLevel directly, while IsLevelup uses GetLevel().
			Label_Levelup_beforevalue.GetComponent<UILabel>().text = m_accessory.m_iLevel.ToString();

			GameObject Label_Levelup_aftervalue = Levelup.transform.FindChild ("Label_Levelup_aftervalue").gameObject;
			// The after level is derived from total experience plus the return experience, so it
			// can jump more than one level.
			int afterLevel = ParameterStructures.AccessoryStatus.GetLevelFromExperience (m_accessory.m_iExperienceTotal + m_iReturnExperience);
			Label_Levelup_aftervalue.GetComponent<UILabel>().text = afterLevel.ToString();

			// 経験値ゲージ
			GameObject Exp_Gauge = Levelup.transform.FindChild ("Exp_Gauge").gameObject;
			// The base gauge repeats the current ratio; the up-gauge below is drawn as that value
			// plus the gain.
			Exp_Gauge.GetComponent<UISlider>().value = m_accessory.GetExperienceRatio();

			GameObject Label_Up_value = Exp_Gauge.transform.FindChild("Label_Up_value").gameObject;
			Label_Up_value.GetComponent<UILabel>().text = m_iReturnExperience.ToString();

			// 経験値上昇量ゲージ
			GameObject Exp_Up_Gauge = Levelup.transform.FindChild ("Exp_Up_Gauge").gameObject;
			// The gain is expressed as a fraction of the current level's experience span. For
			// example, with start 100, next 300 and a return of 50, the ratio is 50/200 = 0.25,
			// which is added to the current ratio.
			float ExpUpRatio = (float)m_iReturnExperience / (float)(m_accessory.m_iExperienceNext - m_accessory.m_iExperienceStart);
			Exp_Up_Gauge.GetComponent<UISlider>().value = m_accessory.GetExperienceRatio() + ExpUpRatio;
		}
		{	// Button部分
			GameObject Label_LevelMAX = Buttons.transform.FindChild ("Label_LevelMAX").gameObject;
			
			// 最大レベルだったら、レベルアップ表示のボタンを無効に.
			// 非活性はレベルアップメッセージそのものが出ないようにしています.
			if (m_accessory.m_iLevel >= m_accessory.m_Accessory.Max_AccessoryLv)
			{
				// At or above the accessory's maximum level the level-up option is disabled and
				// the MAX label is shown instead.
				SetEnableButton((int)UIAccessoryReturn.eButton.LEVELUP, false);
				NGUITools.SetActive(Label_LevelMAX, true);
			}
			else
			{
				// Below the maximum the button is re-enabled and the label hidden, because the
				// same panel can be reused for another accessory.
				SetEnableButton((int)UIAccessoryReturn.eButton.LEVELUP, true);
				NGUITools.SetActive(Label_LevelMAX, false);
			}
		}

		yield break;
	}

	/**
	 * レベルアップ情報を返します
	 */
	public bool IsLevelup()
	{
		// MAXの場合は.
		if (m_accessory.GetLevel() >= m_accessory.m_Accessory.Max_AccessoryLv) {
			// At maximum level no amount of experience reports a level-up.
			return false;
		}

		// 経験値の総合と帰還経験値を足して、次の経験値を上回っているかどうか.
		if (m_accessory.m_iExperienceTotal + m_iReturnExperience >= m_accessory.m_iExperienceNext)
		{
			// A level-up is reported when total plus return reaches the next threshold. For
			// example, a total of 250 and a return of 50 against a threshold of 300 gives 300 >=
			// 300, so the result is true.
			return true;
		}

		return false;
	}

	/**
	 * 経験値をセットする
	 */
	public void SelectExprience()
	{
		// Applies the return experience to the user's accessory held from SetAccessory.
		m_accessory.AddExperience(m_iReturnExperience);
	}
	
	/**
	 * Berryをセットする
	 */
	public void SelectBerry()
	{
		// Adds the berry with no cap check of its own; the cap is enforced only by SetAccessory
		// disabling the berry button.
		UserDataManager.GetUser().m_iBerry += m_iReturnBerry;
	}

	/**
	 * ベリー変換ボタンが押されたか？
	 */
	public bool IsClickBerryButton()
	{
		// Berry has no Escape shortcut; only a real click counts.
		return this.IsClick((int)UIAccessoryReturn.eButton.BERRY);
	}

	/**
	 * レベルアップボタンが押されたか？
	 */
	public bool IsClickLevelupButton()
	{
		// A disabled level-up button should not report clicks, which is how the maximum-level
		// state blocks this path.
		return this.IsClick((int)UIAccessoryReturn.eButton.LEVELUP);
	}
}
