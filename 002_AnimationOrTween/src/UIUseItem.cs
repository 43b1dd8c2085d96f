/*
 * Lists the player's items in a grid with a close button. Setup creates one UIItemForm for each
 * item with a positive count, waiting for each form to initialize. If no form was created, it
 * shows a "do not have" label instead. Renewal refreshes or hides those forms after counts change,
 * and GetSelected returns the first form's selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/** UIUseItem */
public class UIUseItem : UIBase {
	public enum eButton{
		CLOSE,

		NUM,	//!< ボタン数
	}
	protected GameObject m_UseItem = null;
	protected List<UIItemForm> m_aItemForm = new List<UIItemForm>();

	// ------------------------------------------------
	// UIBase virtual
	// ------------------------------------------------

	/** Setup */
	protected override IEnumerator Setup(params object[] args){
		GameObject prefab;

		// アンカー用のゲームオブジェクト.
		prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_UseItem", GlobalInterface.UIRootCenter.transform ) );
		m_UseItem = prefab;

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		List<UserDataStructures.Item> itemList = UserDataManager.GetItemList(false);
		if( itemList.Count > 0 ){
			GameObject Grid = m_UseItem.transform.FindChild("Item/Panel_ItemList/Grid").gameObject;
			for(int ii=0; ii<itemList.Count; ii++ ){
				// Items with a zero or negative count get no form, so m_aItemForm can be shorter
				// than itemList.
				if( itemList[ii].m_iNumber <= 0 ){
					continue;
				}
				var itemform = m_UseItem.AddComponent<UIItemForm>();
				// Each form's Initialize coroutine finishes before SetItem fills it and the loop
				// moves on.
				yield return StartCoroutine( itemform.Initialize( UIItemForm.eType.TYPE_02, Grid.transform) );

				itemform.SetItem( itemList[ii] );
				m_aItemForm.Add( itemform );
			}

			// リストの再配置.
			Grid.GetComponent<UIGrid>().animateSmoothly = false;
			Grid.GetComponent<UIGrid>().repositionNow = true;

		}

		// アイテムがない場合の処理
		if( m_aItemForm.Count <= 0 ){
			GameObject Label_DoNotHave = prefab.transform.FindChild("Item/Label_DoNotHave").gameObject;
			NGUITools.SetActive( Label_DoNotHave, true );
		}

		// イベントリスナ
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild("Item/Button_Close").gameObject );

		InitializeClick( buttons );

		yield break;
	}

	/** 再表示 */
	public void Renewal(){
		for(int ii=0; ii<m_aItemForm.Count; ii++ ){
			// Forms whose count has dropped to zero are hidden rather than removed, and Reposition
			// then lays out the grid.
			if( m_aItemForm[ii].GetItem().m_iNumber <= 0 ){
				m_aItemForm[ii].SetVisible( false );
			}else{
				m_aItemForm[ii].Renewal();
			}
		}
		GameObject Panel_ItemList = m_UseItem.transform.FindChild("Item/Panel_ItemList").gameObject;
		GameObject Grid = Panel_ItemList.transform.FindChild("Grid").gameObject;
		Grid.GetComponent<UIGrid>().Reposition();
	}

	//! UseItemで選ばれたされたアイテム情報を取得
	public UIItemForm.SelectedInfo GetSelected(){
		// The first form that has a selection wins; null means nothing is selected.
		for(int ii=0; ii<m_aItemForm.Count; ii++ ){
			UIItemForm.SelectedInfo sel = m_aItemForm[ii].GetSelected();
			if( sel != null ){
				return sel;
			}
		}
		return null;
	}


	/** ボタン閉じる */
	public bool IsClickCloseButton(){
		if( IsClick((int)eButton.CLOSE) ){ return true; }
		// Escape also closes the list, but only while the close button is enabled.
		if( IsEnableButton((int)eButton.CLOSE) == true ){
			if( Input.GetKeyDown(KeyCode.Escape) == true ){
				return true;
			}
		}
		return false;
	}
}//class UIUseItem : UIBase
