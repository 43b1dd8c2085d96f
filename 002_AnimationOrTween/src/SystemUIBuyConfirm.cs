/*
 * Builds the purchase-history panel. It loads the panel prefab under the center UI root, fills the
 * header labels from dialog messages and the current purchase totals, then adds one
 * SystemUIBuyForm row per history entry to the panel's grid. The row components are attached to
 * the panel prefab, but each one parents its own row object under the grid. After all rows exist,
 * the grid is laid out and the scroll view reset. Setup does all its work synchronously and ends
 * with yield break.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// システム
/// </summary>
public class SystemUIBuyConfirm : UIBase
{
	
UIGrid				m_Grid;
Transform			m_parent;
UIScrollView		m_ScrollView;

/// <summary>
/// Keeps each row component added in Setup.
/// </summary>
List< SystemUIBuyForm > m_aBuyForm = new List< SystemUIBuyForm >();

	/// <summary>
	/// 最初の表示状態（有効状態）
	/// </summary>
	protected override bool IsDefaultVisible(){ return true; }

	/// <summary>
	/// Setup.
	/// </summary>
	protected override IEnumerator Setup( params object[] args )
	{
		//---------------------------------------------------------------------------
		// プレハブ取得	
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Buy_Confirm", GlobalInterface.UIRootCenter.transform, false ) );
		// Each FindChild path must exist in the prefab, or the following .gameObject dereferences
		// null.
		GameObject window = prefab.transform.FindChild( "BG_Info/window" ).gameObject;
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );

		UserDataStructures.Purchase purchase = UserDataManager.GetPurchase();

		
		GameObject Label_01 = window.transform.FindChild( "Label_01" ).gameObject;
		Label_01.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150004 );

		GameObject Label_02 = window.transform.FindChild( "Label_02" ).gameObject;
		Label_02.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150006 );
		
		GameObject Label_title = window.transform.FindChild( "01_title/Label_title" ).gameObject;
		Label_title.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150001 );
		
		GameObject Label_buy_value = window.transform.FindChild( "02_buy/Label_buy_value" ).gameObject;
		// Message 150002 is formatted with the paid amount, and 150003 below with the free amount.
		Label_buy_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150002 ,purchase.purchase );
		
		GameObject Label_free_value = window.transform.FindChild( "03_free/Label_free_value" ).gameObject;
		Label_free_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150003 ,purchase.free );
		
		GameObject Label_subtitle = window.transform.FindChild( "04_subtitle/Label_subtitle" ).gameObject;
		Label_subtitle.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 150005 );

		


		
		
		
		//---------------------------------------------------------------------------



		// 一覧
		m_Grid = window.transform.FindChild( "Panel_BuyList/Grid" ).gameObject.GetComponent<UIGrid>();
		m_Grid.sorting = UIGrid.Sorting.Custom;
		// With smooth animation off, Reposition places rows directly instead of animating them.
		m_Grid.animateSmoothly = false;
		m_parent = m_Grid.transform;
		
		//フレーム
		m_ScrollView = window.transform.FindChild( "Panel_BuyList" ).gameObject.GetComponent<UIScrollView>();
	

		// An empty history adds no rows, leaving the grid empty.
		for( int i = 0 ; i < purchase.m_aHistoryList.Count ; i++ )
		{
			


			SystemUIBuyForm form = prefab.AddComponent<SystemUIBuyForm>();
			form.InitializeImmediately( SystemUIBuyForm.eType.TYPE_01 ,m_parent ,purchase.m_aHistoryList[i] );
			
			m_aBuyForm.Add(form);

		}



		// Runs once after all rows are added; ResetPosition then returns the scroll view to its
		// start.
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
		yield break;

	}
	

}
