/*
 * Builds and drives the shop panel used by ShopScene. Setup loads the panel prefab, fills a coin
 * grid and an item grid with one form per downloaded article, writes the character box extension
 * labels, and registers three buttons and three tabs whose list order must match eButton and eTab.
 * Callback_Run keeps the extension label and button in step with the user's possession max.
 * ShopScene polls the click and selection methods each frame and calls RenewalItem after
 * purchases.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ShopUIShop : UIListBase
{
	/// <summary>
	/// The values are the tab indices registered in Setup, Content1 to Content3 in order. ShopScene
	/// passes eTab.ITEM to SwitchTab.
	/// </summary>
	public enum eTab
	{
		COIN = 0,
		ITEM,
		EXPANSION,

		NUM,
	};

	/// <summary>
	/// The values are indices into the button list given to InitializeClick, so the order here and
	/// the order there must match.
	/// </summary>
	public enum eButton
	{
		ATTENTION1,
		ATTENTION2,

		EXTENSION,

		NUM,
	};

	//=====================================================================================
	// メンバ変数
	//=====================================================================================
	protected GameObject m_Shop = null;
	/// <summary>
	/// Forms are kept in grid order, and the selection getters scan them front to back.
	/// </summary>
	protected List<UIShopForm> m_aShopForm = new List<UIShopForm>();// ショップリスト
	protected List<UIItemForm> m_aItemForm = new List<UIItemForm>();// アイテムリスト

	//
	protected int m_iCharacterPossessionMax = 0;
	
	//=====================================================================================
	// UIListBase オーバーライド
	//=====================================================================================
	protected override IEnumerator Setup(params object[] args)
	{
		//======================================================
		// シーンの生成
		
		yield return StartCoroutine(ResourceManager.Instance.LoadShop("Panel_Shop", GlobalInterface.UIRootCenter.transform, delegate(GameObject ret) {
			// The loaded panel is captured from the callback. Everything below finds children
			// under it by path, so loading is awaited first.
			m_Shop = ret;
		}));

		//---------------------------------------
		// アニメーション用コンポーネントの取得とセット
		Add(m_Shop);

		// アニメーション用コンポーネントの取得とセット
		this.SetTweener(m_Shop.GetComponentsInChildren<UITweener>());

		UserDataStructures.Shop shop = UserDataManager.GetShop();

		//---------------------------------------
		// シーンの初期化
		{
			// 生成
			GameObject Grid = m_Shop.transform.FindChild("shop/Content1/Panel_ShopList/Grid").gameObject;

			// DL済みの個数を取得
			List<UserDataStructures.Shop.Coin.Article> DLarticleList = shop.m_Coin.m_aArticleList;
			// Forms are created and initialized one after another, each awaited, so setup time
			// grows with the article count. An empty list leaves the grid empty.
			for(int i = 0; i < DLarticleList.Count; i++){
				// インスタンスおよびプレハブ生成
				UIShopForm shopform = m_Shop.AddComponent<UIShopForm>();
				yield return StartCoroutine(shopform.Initialize(UIShopForm.eType.TYPE_02, Grid.transform));

				// SPやアイコンの設定
				shopform.SetCoin(DLarticleList[i], shop.m_Coin.m_bSale);

				// リストへ追加
				m_aShopForm.Add(shopform);
			}

			// グリッドセット
			Grid.GetComponent<UIGrid>().animateSmoothly = false;
			// A single reposition after all forms exist lays the grid out without animation.
			Grid.GetComponent<UIGrid>().repositionNow = true;
		}

		// アイテム
		{
			// 生成
			GameObject Grid = m_Shop.transform.FindChild("shop/Content2/Panel_ItemList/Grid").gameObject;

			// DL済みの個数を取得
			List<UserDataStructures.Shop.Item.Article> DLarticleList = shop.m_Item.m_aArticleList;
			for(int i = 0; i < DLarticleList.Count; i++){
				// インスタンスおよびプレハブ生成
				UIItemForm itemform = m_Shop.AddComponent<UIItemForm>();
				yield return StartCoroutine(itemform.Initialize(UIItemForm.eType.TYPE_01, Grid.transform));

				// SPやアイコンの設定
				itemform.SetItem(DLarticleList[i], shop.m_Item.m_bSale);

				// リストへ追加
				m_aItemForm.Add(itemform);
			}

			// グリッドセット
			Grid.GetComponent<UIGrid>().animateSmoothly = false;
			Grid.GetComponent<UIGrid>().repositionNow = true;
		}

		// Only the first extension article is used. With none, the cost text is empty and the
		// after value equals the current max.
		UserDataStructures.Shop.Extension.Article article = ( shop.m_Extension.m_aArticleList.Count > 0 ) ? shop.m_Extension.m_aArticleList[0] : null;
		// 拡張
		{
			GameObject Label = m_Shop.transform.FindChild("shop/Content3/window1/Label").gameObject;
			Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(906, new object[]{ (article != null) ? article.m_iCoin.ToString() : string.Empty });

			GameObject Label_value = m_Shop.transform.FindChild("shop/Content3/window1/Label_value").gameObject;
			int charamax_now = UserDataManager.GetUser().m_iCharacterPossessionMax;
			// The after value is capped at CHARACTER_POSESSION_MAX. For example, a current max of
			// 95 plus an extension of 10 with a cap of 100 shows 100.
			int charamax_after = Mathf.Min(UserDataManager.GetUser().m_iCharacterPossessionMax + ((article != null) ? article.m_iExtensionNumber : 0), Constant.CHARACTER_POSESSION_MAX);
			Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(990, new object[]{ charamax_now, charamax_after });
		}

		//---------------------------------------
		// クリックイベント登録
		List<GameObject> buttons = new List<GameObject>();
		// This order must follow eButton: ATTENTION1, ATTENTION2, EXTENSION.
		buttons.Add(m_Shop.transform.FindChild("shop/Content1/Buttons/Button_Attention01").gameObject);
		buttons.Add(m_Shop.transform.FindChild("shop/Content1/Buttons/Button_Attention02").gameObject);
		buttons.Add(m_Shop.transform.FindChild("shop/Content3/window1/Button_Extension").gameObject);
		InitializeClick(buttons);
		
		//---------------------------------------
		// タブ登録
		List<TabInfo> tabList = new List<TabInfo>();
		// The loop pairs ContentN with TabN for N = 1 to 3, all in group 1, so index 0 is the coin
		// tab.
		for(int i = 0; i < 3; i++){
			GameObject content = m_Shop.transform.FindChild("shop/Content"+(i+1)).gameObject;
			GameObject tab = m_Shop.transform.FindChild("shop/Tab"+(i+1)).gameObject;
			TabInfo tabinfo = new TabInfo();
			tabinfo.m_Content = content;
			tabinfo.m_Tab = tab;
			tabinfo.m_iGroupID = 1;
			tabList.Add(tabinfo);
		}
		InitializeTab(tabList);

		// ショップリスト
		if(UserDataManager.GetManagement().m_Shop.m_bEnable == false){
			// When management disables the shop list, the coin tab is disabled and the item tab is
			// shown.
			SetEnableTab(0, false);
			SwitchTab(1);
		}
	}
	
	/// <summary>
	/// Refreshes only when the user's possession max differs from the cached
	/// m_iCharacterPossessionMax. The cache starts at 0, so the first call refreshes unless the
	/// user's max is 0.
	/// </summary>
	protected override void Callback_Run()
	{
		UserDataStructures.Shop	shop = UserDataManager.GetShop();

		UserDataStructures.Shop.Extension.Article article = ( shop.m_Extension.m_aArticleList.Count > 0 ) ? shop.m_Extension.m_aArticleList[0] : null;
		if(article != null){
			UserDataStructures.User user = UserDataManager.GetUser();
			if(user.m_iCharacterPossessionMax != m_iCharacterPossessionMax){
				GameObject Label_value = m_Shop.transform.FindChild("shop/Content3/window1/Label_value").gameObject;
				// The button's enable state is set only on these refreshes. Below the cap it is
				// enabled when coins cover the article's cost; at the cap, a fixed message
				// replaces the values and the button is disabled.
				if(user.m_iCharacterPossessionMax < Constant.CHARACTER_POSESSION_MAX){
					int charamax_now = user.m_iCharacterPossessionMax;
					int charamax_after = Mathf.Min(user.m_iCharacterPossessionMax + article.m_iExtensionNumber, Constant.CHARACTER_POSESSION_MAX);
					Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(990, new object[]{ charamax_now, charamax_after });
					SetEnableButton((int)eButton.EXTENSION, (user.m_iPirateCoin >= article.m_iCoin) ? true : false);
				}
				else{
					Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(905);
					SetEnableButton((int)eButton.EXTENSION, false);
				}
				m_iCharacterPossessionMax = user.m_iCharacterPossessionMax;
			}
		}
		else{
			// Without an article, the button is disabled on every call.
			SetEnableButton((int)eButton.EXTENSION, false);
		}
	}

	//=====================================================================================
	// 外部関数
	//=====================================================================================
	public void RenewalItem()
	{
		// Each item form refreshes itself, so counts shown after a purchase or a coin buy are
		// redrawn.
		for(int i = 0; i < m_aItemForm.Count; i++){
			m_aItemForm[i].Renewal();
		}
	}
	
	public UIShopForm.SelectedInfo GetSelectedShopForm()
	{
		// Returns the first form that reports a selection, or null. ShopScene calls this each
		// frame while in TOP.
		for(int i = 0; i < m_aShopForm.Count; i++){
			UIShopForm.SelectedInfo selected = m_aShopForm[i].GetSelected();
			if(selected != null){
				return selected;
			}
		}
		return null;
	}

	public UIItemForm.SelectedInfo GetSelectedItemForm()
	{
		for(int i = 0; i < m_aItemForm.Count; i++){
			UIItemForm.SelectedInfo selected = m_aItemForm[i].GetSelected();
			if(selected != null){
				return selected;
			}
		}
		return null;
	}

	// 上限かどうか
	public bool IsOver(ParameterStructures.ShopItem shopitem)
	{
		if(shopitem == null){
			return false;
		}

		// Four parallel slots hold item IDs and amounts, and IDs of 0 or below are skipped. The
		// result is true if any slot would exceed its item's max; for example, owning 8 and buying
		// 3 with a max of 10 gives 11 > 10. A null shop item counts as not over.
		for(int i = 0; i < 4; i++){
			if(shopitem.ItemID[i] <= 0){
				continue;
			}

			Constant.eItemID item_id = (Constant.eItemID)shopitem.ItemID[i];
			if(UserDataManager.GetItemNumber(item_id) + shopitem.num[i] > UserDataManager.GetItemNumberMax(item_id)){
				return true;
			}
		}

		return false;
	}

	public bool IsClickAttention1Button()
	{
		// IsClick takes the eButton value as an index into the list registered in Setup.
		return IsClick((int)eButton.ATTENTION1);
	}

	public bool IsClickAttention2Button()
	{
		return IsClick((int)eButton.ATTENTION2);
	}

	public bool IsClickExtensionButton()
	{
		return IsClick((int)eButton.EXTENSION);
	}
}
