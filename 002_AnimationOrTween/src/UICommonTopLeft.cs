/*
 * Builds the top-left header, which holds a back button and a subtitle logo sprite. Setup
 * instantiates the prefab, registers the back button as button 0 and keeps references to the
 * button group and the logo. SetSubtitle and SetBackButtonEnable use those references, so both
 * require Setup to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UICommonTopLeft : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		BACK	= 0,

		NUM		= 1,
	}

	public enum eSubtitle
	{
		ACCESSORY = 0,
		BUY,
		CHARACTER,
		CHARACTER_GET,
		CHARACTER_INFORMATION,
		CHARACTER_RETURN,
		CREDIT,
		DANCE_HALL,
		DP_GASYA,
		EVENT_DANCE_HALL,
		FRIENDS_LIST,
		HELP,
		LEADER_GROW,
		MISSIONS,
		PLAYER,
		PLAYER_INFO,
		PRESENT_BOX,
		RANKING,
		RANKING_PAY_LIST,
		RESULT,
		SELECT_BGM,
		SELECT_STAGE,
		SETTING,
		SHOP,
		SKILL_COMBO,
		SYSTEM,
		TEAM_EDITOR,
		TRANSFER,
		GALMETRO_CARD,
	}

	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	private GameObject	m_Buttons	= null;
	private GameObject	m_logo		= null;

	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject	prefab		= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Common_topleft", GlobalInterface.UIRootTopLeft.transform, false));
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ボタンリスト.
		GameObject Buttons		= prefab.transform.FindChild("Buttons").gameObject;

		// 各コンポーネント関係.
		List<GameObject>	buttons		= new List<GameObject>();
		buttons.Add(Buttons.transform.FindChild("Button_back").gameObject);
		InitializeClick(buttons);

		// Kept so SetBackButtonEnable can find the back button again later.
		m_Buttons = Buttons;

		// サブタイトル.
		GameObject Subtitle		= Buttons.transform.FindChild("Subtitle").gameObject;
		GameObject Subtitle_BG	= Subtitle.transform.FindChild("Subtitle_BG").gameObject;
		m_logo					= Subtitle_BG.transform.FindChild("logo").gameObject;
		yield break;
	}

	public void SetSubtitle(eSubtitle subtitle)
	{
		UISprite uisprite		= m_logo.GetComponent<UISprite>();
		// Entry N is the sprite name for eSubtitle value N, so the array and the enum must keep
		// the same order and length. A value past the end of the array throws
		// IndexOutOfRangeException.
		string[] message		= new string[]
		{
			"subtitle_accessory"		,
			"subtitle_buy"				,
			"subtitle_character"		,
			"subtitle_characterGet"		,
			"subtitle_characterInformation",
			"subtitle_characterReturn"	,
			"subtitle_credit"			,
			"subtitle_dancehall"		,
			"subtitle_DPgasya"			,
			"subtitle_eventdancehall"	,
			"subtitle_friendslist"		,
			"subtitle_help"				,
			"subtitle_leaderGrow"		,
			"subtitle_missions"			,
			"subtitle_player"			,
			"subtitle_playerInfo"		,
			"subtitle_presentbox"		,
			"subtitle_ranking"			,
			"subtitle_rankingPayList"	,
			"subtitle_result"			,
			"subtitle_selectBGM"		,
			"subtitle_selectStage"		,
			"subtitle_setting"			,
			"subtitle_shop"				,
			"subtitle_skillcombo"		,
			"subtitle_system"			,
			"subtitle_teameditor"		,
			"subtitle_transfer"			,
			"subtitle_vivrecard"		,
		};
		uisprite.spriteName		= message[(int)subtitle];
		// Sizes the widget to the native pixel size of the newly assigned sprite.
		uisprite.MakePixelPerfect();
	}

	public void SetBackButtonEnable(bool b)
	{
		GameObject Button_back	= m_Buttons.transform.FindChild("Button_back").gameObject;
		NGUITools.SetActive(Button_back, b);
	}

	public bool IsClickBackButton()
	{
		// Escape counts as a back press even when the back button has been hidden with
		// SetBackButtonEnable(false).
		if(Input.GetKeyDown(KeyCode.Escape) == true)
		{
			return true;
		}

		return IsClick((int)eButton.BACK);
	}
}
