/*
 * Shows one item entry, either from the player's inventory or from the shop. Setup loads the
 * prefab through a coroutine, then registers one button (buy or use, by type) at index 0. A
 * SetItem overload fills the name, description and icon, plus either the held count or the price
 * and sale badge. Renewal refreshes the count, and greys out the buy button when the player holds
 * too few of the consumed item. On a click, GetSelected returns both stored item references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIItemForm : UIFormBase
{
	protected GameObject							m_Item_form;
	protected GameObject							m_Unit_Item;
	protected UserDataStructures.Item				m_Item;
	/// <summary>
	/// Set by the shop overload of SetItem; while it is non-null, Renewal checks whether the player
	/// can afford the item.
	/// </summary>
	protected UserDataStructures.Shop.Item.Article m_ShopItem;
	protected UIItemForm.eType						m_eType;

	// アイテムフォームタイプ
	public enum eType
	{
		TYPE_01 = 0,
		TYPE_02,
		NUM
	};

	// アイテムフォームボタン
	public enum eButton
	{
		/// <summary>
		/// BUY and USE share index 0 because each form type registers exactly one button, so both
		/// checks report that same button.
		/// </summary>
		BUY = 0,
		USE = 0,
		NUM
	};

	/// <summary>
	/// 選択結果一括返却用。
	/// </summary>
	public class SelectedInfo
	{
		public UIItemForm						m_This;
		public UserDataStructures.Item			m_Item;
		public UserDataStructures.Shop.Item.Article m_ShopItem;
	};
	public UserDataStructures.Item GetItem()
	{
		return m_Item;
	}
	public UserDataStructures.Shop.Item.Article GetShopItem()
	{
		return m_ShopItem;
	}
	/// <summary>
	/// Defaults the visible.
	/// </summary>
	/// <returns><c>true</c>, if visible was defaulted, <c>false</c> otherwise.</returns>
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	/// <summary>
	/// Setup the UIItemForm
	/// </summary>
	/// <param name="args">Arguments.</param>
	protected override IEnumerator Setup(object[] args = null)
	{
		// Expects exactly {eType, parent Transform}.
		if(args == null || args.Length != 2)
		{
			SetupResult(false);
			yield break;
		}
		UIItemForm.eType Form	= (UIItemForm.eType)args[0];
		Transform parent		= (Transform)args[1];
		//----------------------------------
		// フォームプレハブのロード
		string[] name = { "Item_form_01", "Item_form_02" };
		// Waiting on the loader coroutine lets its callback store the prefab before it is added
		// and searched below. The form type indexes the name array.
		yield return StartCoroutine(ResourceManager.Instance.LoadShop(name[(int)Form], parent, (ret) =>
		{
			m_Item_form = ret;
		}, true ));
		Add(m_Item_form);
		
		List<GameObject> Buttons = new List<GameObject>();
		// 各フォームのセットアップ
		switch( Form ) {
		case UIItemForm.eType.TYPE_01:
			{		
				// ボタンをリストに追加
				GameObject Button_Buy = ((Transform)m_Item_form.transform.FindChild( "Button_Buy" )).gameObject;
				Buttons.Add( Button_Buy );
			}
			break;

		case UIItemForm.eType.TYPE_02:
			{
				// ボタンをリストに追加
				GameObject Button_Use = ((Transform)m_Item_form.transform.FindChild( "Button_Use" )).gameObject;
				Buttons.Add( Button_Use );
			}
			break;
		default:
			break;
		}
		
		InitializeClick( Buttons );
		m_eType			= Form;

		yield break;
	}

	public void SetItem( UserDataStructures.Item item )
	{
		if( item == null ) {
			return;
		}
		m_Item		= item;
		// アイテム名
		GameObject Label_item_object = ((Transform)m_Item_form.transform.FindChild( "Label_item" )).gameObject;
		Label_item_object.GetComponent<UILabel>().text = item.m_Item.name_msg.GetMessage();
		// アイテム説明
		GameObject Label_description_object = ((Transform)m_Item_form.transform.FindChild( "Label_description" )).gameObject;
		Label_description_object.GetComponent<UILabel>().text = item.m_Item.detail_msg.GetMessage();
		// 前回までに生成されていたら破棄
		Destroy( m_Unit_Item );
		// アイテムアイコン
		GameObject pos_allitem = ((Transform)m_Item_form.transform.FindChild( "Item/pos_allitem" )).gameObject;
		m_Unit_Item = Add(UIManager.CreateUnitItem( item.m_Item, pos_allitem.transform ) );
		// プレゼント数
		GameObject Label_value_object = ((Transform)m_Item_form.transform.FindChild( "numbers/Label_value" )).gameObject;
		Label_value_object.GetComponent<UILabel>().text = item.m_iNumber.ToString();
	}

	/// <summary>
	/// アイテムのセット
	/// </summary>
	/// <param name="shopitem"></param>
	public void SetItem( UserDataStructures.Shop.Item.Article shopitem, bool sale )
	{
		if( shopitem == null ) {
			return;
		}
		// Stored before the parameter lookup, so it stays set, and Renewal still uses it, even
		// when the lookup fails and no labels are updated.
		m_ShopItem = shopitem;
		ParameterStructures.ShopItem shopitemparam = ParameterManager.Instance.GetShopItem(shopitem.m_iShopItemID);
		if (shopitemparam == null) 
		{
			return;
		}
		// アイテム名
		GameObject Label_item_object = ((Transform)m_Item_form.transform.FindChild( "Label_item" )).gameObject;
		Label_item_object.GetComponent<UILabel>().text = shopitemparam.name_msg.GetMessage();
		// アイテム説明
		GameObject Label_description_object = ((Transform)m_Item_form.transform.FindChild( "Label_description" )).gameObject;
		Label_description_object.GetComponent<UILabel>().text = shopitemparam.detail_msg.GetMessage();
		// 前回までに生成されていたら破棄
		Destroy( m_Unit_Item );
		// アイテムアイコン
		GameObject pos_allitem = ((Transform)m_Item_form.transform.FindChild( "Item/pos_allitem" )).gameObject;
		m_Unit_Item = Add(UIManager.CreateUnitItem( shopitemparam, pos_allitem.transform ) );
		// 購入ボタン
		GameObject Label_value_object = ((Transform)m_Item_form.transform.FindChild( "Button_Buy/Label_value" )).gameObject;
		// The required count is passed as the format argument to message 992 for the buy button
		// label.
		object[] ParamInt = { shopitem.m_iConsumeItemNumber };
		Label_value_object.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 992, ParamInt );
		// プレゼント数削除
		GameObject Label_numbers_object = ((Transform)m_Item_form.transform.FindChild( "numbers" )).gameObject;
		// Shop entries hide the held-count display.
		NGUITools.SetActive(Label_numbers_object, false);
		// SALE
		GameObject SALE_object = ((Transform)m_Item_form.transform.FindChild("popup_SALE")).gameObject;
		NGUITools.SetActive(SALE_object, sale);

		// Runs at once so the buy button state matches the current inventory.
		Renewal();
	}
	
	/// <summary>
	/// アイテム数変化の更新処理
	/// </summary>
	public void Renewal()
	{
		// アイテムの数
		if( m_Item != null ) {
			GameObject Label_value_object = ((Transform)m_Item_form.transform.FindChild( "numbers/Label_value" )).gameObject;
			Label_value_object.GetComponent<UILabel>().text = m_Item.m_iNumber.ToString();
		}

		if( m_ShopItem != null ) {
			// アイテム不足(帰化ボタン) SHOP画面
			int iHas  = UserDataManager.GetItemNumber( m_ShopItem.m_eConsumeItemID );
			// For example, holding 3 when 5 are needed disables button 0, while holding 5 or more
			// enables it.
			if( iHas < m_ShopItem.m_iConsumeItemNumber ) {
				// ボタンを灰色にする
				SetEnableButton( 0, false );
			}
			else {
				SetEnableButton( 0, true );
			}
		}		
	}

	public UIItemForm.SelectedInfo GetSelected()
	{
		// Both checks test button 0. One of the two item fields stays null unless both SetItem
		// overloads have been called.
		if( IsClickBuyButton() || IsClickUseButton() ) {
			UIItemForm.SelectedInfo info	= new UIItemForm.SelectedInfo();
			info.m_This						= this;
			info.m_Item						= m_Item;
			info.m_ShopItem					= m_ShopItem;
			return info;
		}
		return null;
	}

	public bool IsClickBuyButton() { return IsClick( (int)UIItemForm.eButton.BUY ); }
	public bool IsClickUseButton() { return IsClick( (int)UIItemForm.eButton.USE ); }
}
