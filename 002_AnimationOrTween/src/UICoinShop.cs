/*
 * Builds the coin shop panel. Setup loads the panel prefab asynchronously, then either fills a
 * scrolling grid with one UIShopForm per coin article or, when the shop is disabled, shows a
 * nothing-to-buy label. The three buttons are registered last, in eButton order. Afterwards the
 * caller polls the IsClick* methods for clicks and GetSelected for the chosen article.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class UICoinShop : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		ATTENTION1	= 0,
		ATTENTION2,
		CLOSE,
		MAX,
	}

	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	protected GameObject					m_Panel_CoinShop	= null;
	/// <summary>
	/// One form per article, in article-list order; GetSelected scans them in that same order.
	/// </summary>
	protected List<UIShopForm>				m_aShopForm			= new List<UIShopForm>();

	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// LoadShop hands the loaded panel back through this callback. The field is set only once
		// the yielded coroutine completes, so Add and SetTweener below must stay after the yield.
		Action<GameObject> _SetUI = delegate(GameObject ret)
		{
			this.m_Panel_CoinShop = ret;
		};
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadShop("Panel_CoinShop", GlobalInterface.UIRootCenter.transform, _SetUI, true));
		Add(m_Panel_CoinShop);
		SetTweener(m_Panel_CoinShop.GetComponentsInChildren<UITweener>());

		// リスト作成.
		if(UserDataManager.GetManagement().m_Shop.m_bEnable == true)
		{
			GameObject Panel_BattleShopList	= m_Panel_CoinShop.transform.FindChild("shop/Panel_CoinShopList").gameObject;
			GameObject Grid					= Panel_BattleShopList.transform.FindChild("Grid").gameObject;
			UserDataStructures.Shop shop	= UserDataManager.GetShop();
			List<UserDataStructures.Shop.Coin.Article>	aList	= shop.m_Coin.m_aArticleList;
			for(int i=0; i<aList.Count; i++)
			{
				// Each form is a separate component on the panel object itself. Initialize
				// receives the Grid transform, and SetCoin runs only after that coroutine has
				// finished.
				UIShopForm shopform	= m_Panel_CoinShop.AddComponent<UIShopForm>();
				yield return StartCoroutine(shopform.Initialize(new System.Object[]{UIShopForm.eType.TYPE_01, Grid.transform}));
				shopform.SetCoin(aList[i], shop.m_Coin.m_bSale);
				m_aShopForm.Add(shopform);
			}
			// With smooth animation off, the requested reposition makes the new rows snap into
			// place; the scroll view is then reset to its start.
			Grid.GetComponent<UIGrid>().animateSmoothly = false;
			Grid.GetComponent<UIGrid>().repositionNow = true;
			Panel_BattleShopList.GetComponent<UIScrollView>().ResetPosition();
		}
		// 購入できるものがない.
		else
		{
			GameObject Label_NoToBuy = m_Panel_CoinShop.transform.FindChild("shop/Label_NoToBuy").gameObject;
			NGUITools.SetActive(Label_NoToBuy, true);
		}

		// The position in this list is the button id that IsClick uses, so it must match eButton:
		// 0 is attention 1, 1 is attention 2 and 2 is close.
		List<GameObject>	buttons		= new List<GameObject>();
		buttons.Add(m_Panel_CoinShop.transform.FindChild("shop/Buttons/Button_Attention01").gameObject);
		buttons.Add(m_Panel_CoinShop.transform.FindChild("shop/Buttons/Button_Attention02").gameObject);
		buttons.Add(m_Panel_CoinShop.transform.FindChild("shop/Buttons/Button_Close").gameObject);
		InitializeClick(buttons);
	}

	public UIShopForm.SelectedInfo GetSelected()
	{
		// Returns the first non-null selection. It returns null when no form reports one, or when
		// the list is empty because the shop was disabled.
		for(int i=0; i<m_aShopForm.Count; i++)
		{
			UIShopForm.SelectedInfo info	= m_aShopForm[i].GetSelected();
			if(info != null){return info;}
		}
		return null;
	}

	public bool IsClickAttention1Button()
	{
		return IsClick((int)eButton.ATTENTION1);
	}

	public bool IsClickAttention2Button()
	{
		return IsClick((int)eButton.ATTENTION2);
	}

	public bool IsClickCloseButton()
	{
		if(IsClick((int)(eButton.CLOSE)) == true){return true;}

		// Escape counts as close only while the close button is enabled.
		if(	IsEnableButton((int)eButton.CLOSE) == true	&&
			Input.GetKeyDown(KeyCode.Escape) == true)
		{
			return true;
		}

		return false;
	}
}
