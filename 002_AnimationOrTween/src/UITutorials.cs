/*
 * Drives a tutorial message overlay and a card-reveal popup, both built on one instantiated panel.
 * Setup finds the anchors, the skip buttons, the result panel and the white-out layer, and
 * registers four click targets in eButton order. Showing a message takes two steps: SetMessageType
 * picks the top or bottom anchor and stores the type, then SetMessage writes into that anchor. A
 * reveal starts when SetGalmetroCardResultIn builds a CardInfo and sets START. Callback_Run then
 * advances eResultState one step per call and stalls at UNIT_IN until SetGalmetroCardResultResume
 * is called. It ends at NONE, which IsResultEnd reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/** UITutorials */
public class UITutorials : UIBase {
	/// <summary>
	/// These values are passed as indices to IsClick and SetEnableButton, so their order must match
	/// the order in which Setup adds buttons to its list.
	/// </summary>
	public enum eButton{
		BG_FADE,
		VIVRECARD_RESULT_OK,
		SKIP_TOP,
		SKIP_BOTTOM,
	}

	public enum eMessageType{
		NONE,		//!< メッセージなし
		UP,			//!< メッセージを上に表示
		DOWN,		//!< メッセージを下に表示

	}

	//! GalmetroCardのリザルト状態
	public enum eResultState{
		NONE,		//!<何もしない.
		START,		//!<開始する.
		CARD_OUT_START,		//!<GalmetroCardが出て待つ.
		CARD_OUT,	//!<GalmetroCardが出る.
		CARD_OUT_END,	//!<GalmetroCardが出て待つ.
		UNIT_IN_START,		//!<仲間が出る.
		UNIT_IN,	//!<仲間が出る.
		UNIT_IN_END	//!<仲間が出て待つ.
	}

	protected GameObject m_Panel_Tutorials = null;

	protected GameObject m_Anchor_Top = null;
	protected GameObject m_Button_skip_Top = null;

	protected GameObject m_Anchor_Bottom = null;
	protected GameObject m_Button_skip_Bottom = null;

	/// <summary>
	/// Holds the last type passed to SetMessageType; SetMessage reads it to decide which anchor's
	/// label gets the text.
	/// </summary>
	protected eMessageType m_eMessageType;

	protected GameObject m_Panel_GalmetroCardResult = null;

	/// <summary>
	/// Objects built for one card reveal; SetGalmetroCardResultIn replaces it on each call.
	/// </summary>
	protected class CardInfo{
		public UITutorials.ResultInfo m_Result;		//!< 結果.
		public GameObject m_Get_Card;		//!< 演出：GalmetroCard.
		public GameObject m_Unit_element_CL = null;	//!< 演出：仲間.
		public GameObject m_pos_GetChara;	//!< 演出：pos.
		public GameObject m_eff_getchara;	//!< 演出：get_chara.
		public GameObject m_eff_getRare;	//!< 演出：eff_get_rare.
	}
	/// <summary>
	/// Callback_Run reads this reveal's objects from START through UNIT_IN_START, so it must be
	/// assigned before the state leaves NONE.
	/// </summary>
	protected CardInfo m_Card;

	/// <summary>
	/// This is non-null only from UNIT_IN_START until UNIT_IN_END, while the revealed character is
	/// shown and waiting for resume.
	/// </summary>
	protected ResultInfo m_ResultActive = null;

	protected eResultState m_eResultState = eResultState.NONE;
	/// <summary>
	/// This holds the character shown by SetCharacter; while it is non-null, further SetCharacter
	/// calls create nothing.
	/// </summary>
	protected GameObject m_Unit_element_CL = null;
	public class ResultInfo{
		public UserDataStructures.Character m_Character;		//!< 追加されたキャラ.
		public UserDataManager.eAddCharacterResult m_eAddCharacterResult;		//!< 追加の結果.

	}

	protected GameObject m_whiteOut;


	public ResultInfo GetResultActive(){ return m_ResultActive; }

	/** GalmetroCardポップアップの終了チェック */
	public bool IsResultEnd(){ return (m_eResultState == eResultState.NONE);}
	

	// ------------------------------------------------
	// UIBase virtual
	// ------------------------------------------------
	/** Setup */
	protected override IEnumerator Setup(params object[] args){
		GameObject prefab;

		// アンカー用のゲームオブジェクト.
		prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Tutorials", GlobalInterface.UIRootCenter.transform, false ) );
		// Every later child lookup in this class is relative to this panel, so the child paths
		// below must match the prefab's hierarchy.
		m_Panel_Tutorials = prefab;

		// 上.
		m_Anchor_Top = prefab.transform.FindChild("Anchor_Top").gameObject;
		m_Button_skip_Top = m_Anchor_Top.transform.FindChild("Button_skip").gameObject;

		// 下.
		m_Anchor_Bottom = prefab.transform.FindChild("Anchor_Bottom").gameObject;
		m_Button_skip_Bottom = m_Anchor_Bottom.transform.FindChild("Button_skip").gameObject;

		m_Panel_GalmetroCardResult = prefab.transform.FindChild("Panel_GalmetroCardResult").gameObject;
		m_whiteOut = prefab.transform.FindChild("whiteOut").gameObject;

		// イベントリスナ
		List<GameObject> buttons = new List<GameObject>();
		// Index 0 is BG_FADE, 1 is VIVRECARD_RESULT_OK, 2 is SKIP_TOP and 3 is SKIP_BOTTOM,
		// matching eButton.
		buttons.Add( prefab.transform.FindChild("BG_fade").gameObject );
		buttons.Add( m_Panel_GalmetroCardResult.transform.FindChild("CardResult/Button_OK").gameObject );
		buttons.Add( m_Button_skip_Top );
		buttons.Add( m_Button_skip_Bottom );

		InitializeClick( buttons );

		// The panel starts with both message anchors hidden and background taps disabled.
		SetMessageType(eMessageType.NONE);

		yield break;
	}

	protected override void Callback_Run(){
		// Each call performs one step and sets the next state, so a full reveal spans several
		// calls plus the 0.5 s and 0.2 s waits.
		switch(m_eResultState){
		case eResultState.START:
			// This starts the 0.5 s delay that CARD_OUT_START polls before the card tween plays.
			Utility.WaitForTime(0.5f);
			m_eResultState = eResultState.CARD_OUT_START;
			break;

		case eResultState.CARD_OUT_START:
			// The state stays here while IsWaitForTime still returns true.
			if( Utility.IsWaitForTime() == true ){
				break;
			}
			m_eResultState = eResultState.CARD_OUT;
			break;

		case eResultState.CARD_OUT:
			// The card prefab's tween plays first, then a 0.2 s wait runs before the character
			// appears.
			Utility.PlayTween( m_Card.m_Get_Card, false, true );
			Utility.WaitForTime(0.2f);
			m_eResultState = eResultState.CARD_OUT_END;
			break;

		case eResultState.CARD_OUT_END:
			if( Utility.IsWaitForTime() == true ){
				break;
			}
			m_eResultState = eResultState.UNIT_IN_START;
			break;

		case eResultState.UNIT_IN_START:
			// カードが出る演出.
			NGUITools.SetActive( m_Card.m_eff_getchara, true );
			// The plain effect always shows; the rare effect shows only when the revealed
			// character's card is rare.
			NGUITools.SetActive( m_Card.m_eff_getRare, m_Card.m_Result.m_Character.m_Character.IsGalmetroCardRare() );
			// This tweens the character holder, which SetGalmetroCardResultIn left at zero scale.
			Utility.PlayTween( m_Card.m_pos_GetChara, false, true );

			m_eResultState = eResultState.UNIT_IN;

			m_ResultActive = m_Card.m_Result;
			break;

		// Nothing moves the state on automatically here; SetGalmetroCardResultResume must change
		// it to UNIT_IN_END.
		case eResultState.UNIT_IN:
			// 空白.
			break;

		case eResultState.UNIT_IN_END:
			// Clearing the active result, re-enabling the OK button that SetGalmetroCardResultIn
			// disabled, and returning to NONE makes IsResultEnd true.
			m_ResultActive = null;
			SetEnableButton( (int)eButton.VIVRECARD_RESULT_OK, true );
			m_eResultState = eResultState.NONE;
			break;
		}
	}

	public IEnumerator SetCharacter(UserDataStructures.Character character){
		// A null character, or one already on display, ends the coroutine without creating
		// anything.
		if(character == null){ yield break;}

		if(m_Unit_element_CL != null){ yield break;}

		GameObject pos_chara = m_Panel_Tutorials.transform.FindChild("pos_chara").gameObject;

		// 仲間の表示.
		m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, pos_chara.transform, true);

		yield break;

	}
	public void DeleteCharacter(){
		GameObject.Destroy(m_Unit_element_CL);
	}

	/** メッセージの表示タイプの設定.
	 * @param type		メッセージの表示タイプ.
	 * @param skip		バトルスキップボタンの表示.
	 */
	public void SetMessageType(eMessageType type, bool skip=false ){
		// The skip flag matters only for UP and DOWN; an unlisted value touches no objects but is
		// still stored below.
		switch(type){
		case eMessageType.NONE:
			NGUITools.SetActive( m_Anchor_Top, false );
			NGUITools.SetActive( m_Anchor_Bottom, false );
			// While no message is shown, taps on the background fade are disabled.
			SetEnableButton((int)eButton.BG_FADE, false );
			break;

		case eMessageType.UP:
			NGUITools.SetActive( m_Anchor_Top, true );
			NGUITools.SetActive( m_Anchor_Bottom, false );
			NGUITools.SetActive( m_Button_skip_Top, (skip)? true: false );
			SetEnableButton((int)eButton.BG_FADE, true);
			break;

		case eMessageType.DOWN:
			NGUITools.SetActive( m_Anchor_Top, false );
			NGUITools.SetActive( m_Anchor_Bottom, true );
			NGUITools.SetActive( m_Button_skip_Bottom, (skip)? true: false );
			SetEnableButton((int)eButton.BG_FADE, true);
			break;

		default:
			break;
		}

		m_eMessageType = type;
	}

	//! メッセージを設定
	public void SetMessage( string str ){
		// Text is written only into the anchor chosen by the last SetMessageType call; with NONE
		// the string is dropped.
		switch(m_eMessageType){
		case eMessageType.UP:
		{
			GameObject lbl = m_Anchor_Top.transform.FindChild("Tutorial/Label").gameObject;
			lbl.GetComponent<UILabel>().text = str;

			// The triangle marker is shown and its tween replayed each time a new message is set.
			GameObject lbl_up = m_Anchor_Top.transform.FindChild("Tutorial/Triangle").gameObject;
			NGUITools.SetActive( lbl_up, true );
			Utility.PlayTween( lbl_up );
			break;
		}
		case eMessageType.DOWN:
		{
			GameObject lbl = m_Anchor_Bottom.transform.FindChild("Tutorial/Label").gameObject;
			lbl.GetComponent<UILabel>().text = str;

			GameObject lbl_down = m_Anchor_Bottom.transform.FindChild("Tutorial/Triangle").gameObject;
			NGUITools.SetActive( lbl_down, true );
			Utility.PlayTween( lbl_down );
			break;
		}
		}
	}

	// GalmetroCardResult
	public void SetGalmetroCardResultAlpha( float alpha ){
		UIPanel panel = m_Panel_GalmetroCardResult.GetComponent<UIPanel>();

		// If the result panel has no UIPanel, the call changes nothing.
		if(panel == null){
			return;
		}
		panel.alpha = alpha;
	}

	//! GalmetroCardResultの設定.
	public void SetGalmetroCardResultIn( ResultInfo result){
		NGUITools.SetActive( m_Panel_GalmetroCardResult, true );
		Utility.PlayTween( m_Panel_GalmetroCardResult, false, false );


		GameObject CardResult = m_Panel_GalmetroCardResult.transform.FindChild("CardResult").gameObject;
		Utility.PlayTween( CardResult, false, false );
		GameObject pos_card = CardResult.transform.FindChild("GetChara_one").gameObject;

		NGUITools.SetActive(pos_card, true);

		// The rank plus one is padded to two digits: rank 0 gives "01" and loads
		// Prefabs/Units/GetCard_01, and rank 9 gives "10".
		string strRank = string.Format("{0:00}", (int)result.m_Character.m_Character.GetGalmetroCardRank()+1);

		CardInfo card = new CardInfo();
		// 演出：effカード.
		card.m_Result = result;
		GameObject pos_eff_card_anim = pos_card.transform.FindChild("pos_eff/pos_eff01").gameObject;
		card.m_Get_Card = Utility.CreateGameObject("Prefabs/Units/GetCard_"+strRank, pos_eff_card_anim.transform, false );
		card.m_pos_GetChara = pos_card.transform.FindChild("pos/pos_GetChara01").gameObject;
		// Zero scale keeps the character hidden until the UNIT_IN_START tween plays on this
		// holder.
		card.m_pos_GetChara.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		
		// 演出：仲間.
		card.m_Unit_element_CL = UIManager.CreateUnitElementCL( result.m_Character.m_Character, card.m_pos_GetChara.transform , true);

		card.m_eff_getchara = pos_eff_card_anim.transform.FindChild("eff_getchara").gameObject;
		card.m_eff_getRare = pos_eff_card_anim.transform.FindChild("eff_getRare").gameObject;
		
		// Both effects start hidden; Callback_Run turns them on at UNIT_IN_START.
		NGUITools.SetActive( card.m_eff_getchara, false );
		NGUITools.SetActive( card.m_eff_getRare, false );
		
		// Replacing m_Card and setting START restarts the sequence, even if an earlier reveal was
		// still in progress.
		m_Card = card;
		m_eResultState = eResultState.START;

		// OK stays disabled until the state reaches UNIT_IN_END.
		SetEnableButton( (int)eButton.VIVRECARD_RESULT_OK, false );

	}

	//! GalmetroCardResultのアウト.
	public void SetGalmetroCardResultOut(){
		// Toggle reverses every tweener under the result panel, so the entry tweens play
		// backwards.
		UITweener[] UIT = m_Panel_GalmetroCardResult.GetComponentsInChildren<UITweener>();
		foreach(UITweener t in UIT){
			t.Toggle();
		}
	}

	//! GalmetroCardResultのゲーム再開処理.
	public void SetGalmetroCardResultResume(){
		// 仲間が出終わってから、タッチできるようにする.
		if(m_eResultState == eResultState.UNIT_IN){
			// The change happens only at UNIT_IN, so calls made before the character has appeared
			// are ignored.
			m_eResultState = eResultState.UNIT_IN_END;
		}
	}

	public void WhiteIn()
	{
		// Toggle reverses the white-out tween's current direction.
		UITweener tween = m_whiteOut.GetComponent<UITweener>();
		tween.Toggle();
	}

	public void WhiteOut()
	{
		UITweener tween = m_whiteOut.GetComponent<UITweener>();
		// The tween plays forward, and the layer is activated so it can be seen.
		tween.Play(true);
		NGUITools.SetActive( m_whiteOut, true );
	}


	/** BGのボタンがクリックされた */
	public bool IsClickBGFadeButton(){ return IsClick( (int)eButton.BG_FADE ); }
	
	//! GalmetroCardResultでOKボタンが押されたかをチェック
	public bool IsClickGalmetroCardResultOKButton( ){ return IsClick( (int)eButton.VIVRECARD_RESULT_OK ); }

	//! バトルスキップボタンを押されたかをチェック.
	public bool IsClickSkipButton(){
		// Either skip button counts as a skip; each is checked by its own index.
		if(	IsClick((int)eButton.SKIP_TOP) == true || IsClick((int)eButton.SKIP_BOTTOM) == true ){
			return true;
		}

		return false;
	}
}//class UITutorials : UIBase
