/*
 * Builds a centred panel with three heading labels and three value labels, and picks each value
 * message by whether the cooperator's first item is a coin. The click targets are the background
 * and the OK button. IsClickOKButton treats a click on either of them, or Escape while OK is
 * enabled, as closing the panel. Hiding runs the tweeners in reverse and makes the panel invisible
 * when they finish; showing plays them forward and drops that handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIDeal : UIBase
{
	// 選択肢.
	public enum eButton
	{
		BG_FADE = 0,
		OK,

		NUM,
	};

	public SelectStageUIDeal() {}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Deal",GlobalInterface.UIRootCenter.transform, false));

		List<GameObject> buttons = new List<GameObject>();	// ボタンリスト.
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(prefab.transform.FindChild("deal/Button_OK").gameObject);
		InitializeClick(buttons);


		GameObject Label1 = prefab.transform.FindChild("deal/Label1").gameObject;
		Label1.GetComponent<UILabel>().text = UIManager.GetDialogMessage(53);

		GameObject Label_value1 = prefab.transform.FindChild("deal/Label_value1").gameObject;
		{
			int iMessageId = 56;
			// The Count check guards the [0] access: an empty item list gives the non-coin message
			// 56, and a coin as the first item gives 55. The same test picks 57 or 58 and 51 or 52
			// below.
			if (UserDataManager.GetUser().m_Cooperator.m_aItemList.Count > 0 && UserDataManager.GetUser().m_Cooperator.m_aItemList[0].m_Item.ItemID == Constant.eItemID.COIN) 
			{
				iMessageId = 55;
			} 
			Label_value1.GetComponent<UILabel>().text = UIManager.GetDialogMessage(iMessageId);
		}

		GameObject Label2 = prefab.transform.FindChild("deal/Label2").gameObject;
		Label2.GetComponent<UILabel>().text = UIManager.GetDialogMessage(54);

		GameObject Label_value2 = prefab.transform.FindChild("deal/Label_value2").gameObject;
		{
			int iMessageId = 58;
			if (UserDataManager.GetUser().m_Cooperator.m_aItemList.Count > 0 && UserDataManager.GetUser().m_Cooperator.m_aItemList[0].m_Item.ItemID == Constant.eItemID.COIN) 
			{
				iMessageId = 57;
			} 
			Label_value2.GetComponent<UILabel>().text = UIManager.GetDialogMessage(iMessageId);
		}

		GameObject Label3 = prefab.transform.FindChild("deal/Label3").gameObject;
		Label3.GetComponent<UILabel>().text = UIManager.GetDialogMessage(59);

		GameObject Label_value3 = prefab.transform.FindChild("deal/Label_value3").gameObject;
		{
			int iMessageId = 52;
			if (UserDataManager.GetUser().m_Cooperator.m_aItemList.Count > 0 && UserDataManager.GetUser().m_Cooperator.m_aItemList[0].m_Item.ItemID == Constant.eItemID.COIN) 
			{
				iMessageId = 51;
			} 
			Label_value3.GetComponent<UILabel>().text = UIManager.GetDialogMessage(iMessageId);
		}


		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
	
		yield break;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			m_aTweener[i].Play(true);
			EventDelegate.Remove(m_aTweener[i].onFinished,OnFinished_Tweener);
		}
	}

	protected override void Callback_SetOut(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			m_aTweener[i].Toggle();
			// Set leaves this handler as the only finish callback, so repeated hide calls do not
			// stack it.
			EventDelegate.Set(m_aTweener[i].onFinished,OnFinished_Tweener);
		}
	}

	private void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	/// <summary>
	/// Returns true for a click on OK or on the faded background. Escape counts only while the OK
	/// button is enabled, so the key is ignored otherwise.
	/// </summary>
	public bool IsClickOKButton()
	{	
		if(IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE)){
			return true;
		}
		//キーボードの場合Escが押された時にCancel扱いにして終了させる
		if( IsEnableButton((int)eButton.OK) ){
			if( Input.GetKeyDown(KeyCode.Escape) ){
				return true;
			}
		}
		return false;
	}
}
