/*
 * Shows one purchasable coin bundle and reports when its buy button is pressed. Setup, given a
 * type and a parent transform, waits for ResourceManager to load the matching shop prefab and
 * registers its buy button; SetCoin then fills the labels and coin sprite and stores the article,
 * which GetSelected returns with this form once buy is clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShopForm : UIFormBase
{
	public class SelectedInfo
	{
		public UIShopForm			m_This;
		public UserDataStructures.Shop.Coin.Article	m_Coin;
	}

	/** ボタン */
	public enum eButton
	{
		BUY,

		NUM,
	};

	/** 購入画面の種類 */
	public enum eType
	{
		TYPE_01,
		TYPE_02,
		
		NUM
	};

	// プレハブ
	protected GameObject	m_Shop_form;
	
	protected UserDataStructures.Shop.Coin.Article	m_Coin;

	// 表示するかどうか
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override IEnumerator Setup( params object[] args )
	{
		// Exactly two arguments, type then parent, are required; anything else reports failure and
		// stops.
		if( args == null || args.Length != 2 )
		{
			SetupResult( false );
			yield break;
		}
		eType	type	= (eType)args[0];
		Transform parent	= (Transform)args[1];

        // Indexed by type, so TYPE_01 loads Shop_form_01 and TYPE_02 loads Shop_form_02.
        string[] name = new string[] { "Shop_form_01", "Shop_form_02" };
		// Waiting on the load coroutine lets the callback set m_Shop_form before its button is
		// looked up.
		yield return StartCoroutine
		(
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadShop
			(
				name[(int)type],
				parent,
				delegate(GameObject ret){ m_Shop_form = ret; },
				true
			)
		);
		
		List<GameObject>	buttons	= new List<GameObject>();
		// Only one button is registered, so click index 0 is eButton.BUY.
		buttons.Add( m_Shop_form.transform.FindChild( "Button_Buy" ).gameObject );
		
		InitializeClick( buttons );
	}

	public void SetCoin( UserDataStructures.Shop.Coin.Article coin, bool sale )
	{
		// コインの数量
		GameObject	Label_Coin_value	= m_Shop_form.transform.FindChild( "Label_Coin_value" ).gameObject;
		object[] param		= { coin.m_iNumber };
		Label_Coin_value.GetComponent<UILabel>().text	= UIManager.GetDialogMessage( 918,param );

        // 価格
        GameObject	Button_Buy	= m_Shop_form.transform.FindChild("Button_Buy").gameObject;
        GameObject	Label_Price = Button_Buy.transform.FindChild( "Label_Price_value" ).gameObject;
		Label_Price.GetComponent<UILabel>().text		= coin.m_iPrice.ToString();
		
		// SALEの表示
		GameObject	popup_SALE	= m_Shop_form.transform.FindChild( "popup_SALE" ).gameObject;
		NGUITools.SetActive( popup_SALE,sale );
		
		// Bonus
		GameObject	Label_Bonus_value	= m_Shop_form.transform.FindChild( "Label_Bonus_value" ).gameObject;
		// Bonus text appears only on sale with a positive sale number; otherwise it is cleared.
		if( sale && coin.m_iSaleNumber > 0 )
		{
			object[] param2		= { coin.m_iSaleNumber };
			Label_Bonus_value.GetComponent<UILabel>().text	= UIManager.GetDialogMessage( 919,param2 );
		}
		else
		{
			Label_Bonus_value.GetComponent<UILabel>().text	= string.Empty;
		}

		// The unique ID is clamped to 1–6 to pick a sprite, e.g. ID 9 gives coin_06 and ID 0 gives
		// coin_01.
		int	iid		= Mathf.Clamp( (int)coin.m_lUniqueID,1,6 );
		GameObject	coinImage = m_Shop_form.transform.FindChild("size/Coin").gameObject;
		coinImage.GetComponent<UISprite>().spriteName	= "coin_0" + iid.ToString();
		
		m_Coin	= coin;
	}

	// 選択したものを調べる
	public SelectedInfo GetSelected()
	{
		// 「購入する」が押された
		if( IsClickBuyButton() )
		{
			return new SelectedInfo(){ m_This = this, m_Coin = m_Coin };
		}

		return null;
		
	}
	
	/** 「購入する」を押したかを取得する */
	public bool IsClickBuyButton()
	{
		return IsClick( (int)eButton.BUY );
	}
}
