/*
 * Runs the dance hall song choice screen. Setup builds the panel with its start button disabled,
 * and SetDanceHallBGMList fills it with one form per song. Callback_Run checks those forms on each
 * run to track which song is chosen and playing. The start button is enabled only while the chosen
 * song plays; disabling it clears the choice, turns off every play button and by default restarts
 * the hall BGM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceHallUISelectBGM : UIBase
{
#region enum
	public enum eButton {
		START = 0,	// BGM選択シーン : 決定ボタン.
	};
#endregion

#region variables
	protected GameObject m_Panel_SelectBGM			= null;	// BGM選択シーン.
	protected GameObject m_Button_Start				= null; // バトル開始ボタン.
	protected DanceHallUIBGMForm.SelectedInfo m_Selected	= null;	// 選択した音楽.
	protected List<DanceHallUIBGMForm> m_aBGMForm = new List<DanceHallUIBGMForm>();
#endregion


#region Initialize
	// 表示したら表示状態にする場合は true を、非表示状態にする場合はoverrideして false を返す.
	protected override bool IsDefaultVisible()
	{
		return true;
	}
	
	protected override IEnumerator Setup(object[] args = null)
	{
		var prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_SelectBGM", GlobalInterface.UIRootCenter.transform, false ) );
		
		m_Panel_SelectBGM = prefab;
		m_Button_Start				= prefab.transform.FindChild("Trans/Button_Start").gameObject;
		
		{
			var buttons = new List<GameObject>();
			buttons.Add( m_Button_Start );
			InitializeClick( buttons );
		}
		
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		
		//バトルスタートを殺しておく
		SetEnableStartButton( false, false );
		
		yield break;
	}
#endregion

#region Callback	
	protected override void Callback_Run()
	{
		int selected = -1;
		DanceHallUIBGMForm.SelectedInfo info = null;
		// Only the first form that reports a selection counts; if none does, nothing changes on
		// this run.
		for( int i = 0; i < m_aBGMForm.Count; i++ ){
			info = m_aBGMForm[i].GetSelected();
			if( info != null ){
				selected = i;
				break;
			}
		}
		if( selected >= 0 ){
			bool bFirst = true;
			
			// The chosen form is played and stored only if it reports IsPlay. Every other form has
			// its play button turned off, and so does the chosen one when it is not playing. If no
			// form is played, bFirst stays true and the start button is disabled, which also
			// clears m_Selected and restarts the hall BGM.
			for( int i = 0; i < m_aBGMForm.Count; i++ ){
				if( m_aBGMForm[i].IsPlay() && selected == i ){
					m_aBGMForm[i].Play();
					m_Selected = info;
					SetEnableStartButton( true );
					bFirst = false;
				}
				else{
					m_aBGMForm[i].SetPlayButton( false );
				}
			}
			if( bFirst == true ){
				SetEnableStartButton( false );
			}
		}
	}
#endregion

#region Set
	// BGMデータをセット.
	public IEnumerator SetDanceHallBGMList( List<UserDataStructures.DanceHall.BGM> list )
	{
		//ダンスホール以外だったら抜ける
		if(list == null){
			// A null list leaves the existing forms in place.
			yield break;
		}
		
		GameObject Panel_BGM = m_Panel_SelectBGM.transform.FindChild("Trans/Panel_BGM").gameObject;
		GameObject Grid      = Panel_BGM.transform.FindChild("Grid").gameObject;
		
		// Old forms are hidden before being destroyed, and the grid repositions without animation
		// so the emptied list snaps back at once.
		for( int i = 0; i < m_aBGMForm.Count; i++ ){
			m_aBGMForm[i].SetVisible( false );
			Destroy( m_aBGMForm[i] );
		}
		m_aBGMForm.Clear();
		
		Grid.GetComponent<UIGrid>().animateSmoothly = false;
		Grid.GetComponent<UIGrid>().Reposition();	
		Panel_BGM.GetComponent<UIScrollView>().ResetPosition();
		
		for( int i = 0; i < list.Count; i++ ){
			DanceHallUIBGMForm bgmform = m_Panel_SelectBGM.AddComponent<DanceHallUIBGMForm>();
			bgmform.InitializeImmediately( new object[]{ UITeamForm.eType.TYPE_01, Grid.transform } );
			// Each form's song data is loaded in turn, waiting for one before creating the next,
			// so rows keep list order.
			yield return StartCoroutine(bgmform.SetDanceHallBGM( list[i] ));
			
			m_aBGMForm.Add( bgmform );
		}
		Grid.GetComponent<UIGrid>().Reposition();
		Panel_BGM.GetComponent<UIScrollView>().ResetPosition();
		
		yield break;
	}
#endregion

#region Get
	// 未選択の場合は null が戻ります。
	public DanceHallUIBGMForm.SelectedInfo GetSelected(){
		return m_Selected;
	}
#endregion

#region 
	//スタートボタンの状態を設定
	protected void SetEnableStartButton( bool b, bool bgm = true )
	{
		// Disabling also turns off every form's play button and clears m_Selected; Setup passes
		// bgm false so opening the screen does not restart the hall music.
		SetEnableButton( (int)DanceHallUISelectBGM.eButton.START, b );
		// 非ON.
		if( b == false ){
			for( int i = 0; i < m_aBGMForm.Count; i++ ){
				m_aBGMForm[i].SetPlayButton( false );
			}
			if(bgm){
				// BGM再生.
				SoundManager.Instance.PlayBGM( "bgmDanceHall", "bgm_dancehall", SoundManager.VOLUME_DEFAULT, true, true );
			}
			m_Selected = null;
		}
	}
#endregion
	
#region IsClick
	// バトル開始ボタン..
	public bool IsClickStartButton(){
		return IsClick((int)eButton.START);
	}
#endregion
}
