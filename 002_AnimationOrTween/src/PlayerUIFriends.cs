/*
 * Builds and drives the friends screen on top of UIListBase: Setup loads the panel prefab, wires
 * four content/tab pairs, two filter lists, the search inputs and seven buttons, and fills the
 * invite-code page from the user's invite data. Friend rows are UIFriendForm components added to
 * the panel. SetFriendList rebuilds them under the current filter's grid, and SetFilter/SwapParent
 * move the rows that match a filter into that filter's grid and show them. Tab clicks only change
 * the filter for the FRIEND and PENDING tabs. Callers read search text, the invite code, the
 * selection and button clicks through the public getters, and SetFriendList must run only after
 * Setup has filled m_aFilter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンド画面.
/// </summary>
public class PlayerUIFriends : UIListBase
{
	/// <summary>
	/// 「タブ」.
	/// </summary>
	public enum eTab
	{
		/// <summary>
		/// Order matters: value i maps to the prefab children Content(i+1) and Tab(i+1) in Setup,
		/// and tab indices from the base class are cast straight to this enum.
		/// </summary>
		FRIEND,
		PENDING,
		SEARCH,
		INVITE,

		NUM,
	}

	/// <summary>
	/// 「フィルター」.
	/// </summary>
	public enum eFilter
	{
		/// <summary>
		/// Values must equal eTab.FRIEND and eTab.PENDING, because SetFilter passes a filter to
		/// SwitchTab and casts it to eTab; filter i also maps to BG_Info/Content(i+1).
		/// </summary>
		FRIEND,
		PENDING,

		NUM,
	}

	/// <summary>
	/// 「ボタン」.
	/// </summary>
	public enum eButton
	{
		/// <summary>
		/// Order must match the order buttons are added in Setup, since the base class indexes
		/// clicks by list position and IsClick/SetEnableButton use these values.
		/// </summary>
		SEARCH_NAME,
		SEARCH_ID,
		TWITTER,
		LINE,
		MAIL,
		COPY,
		SEND,

		NUM,
	}

	protected GameObject m_Panel_Friends = null;

	protected eTab m_eTab;
	protected eFilter m_eFilter;
	/// <summary>
	/// One entry per filter, filled in Setup; index with (int)eFilter.
	/// </summary>
	protected FilterInfo[] m_aFilter = new FilterInfo[(int)eFilter.NUM];
	/// <summary>
	/// Input label text captured in Setup; OnSubmitName only enables the name search when the
	/// current text differs from this value.
	/// </summary>
	protected string m_strFriendName;
	protected string m_strFriendID;

	/// <summary>
	/// Every friend row currently alive, in display order; SetFriendList destroys and rebuilds it,
	/// and SwapParent moves entries between grids.
	/// </summary>
	protected List<UIFriendForm> m_aFriendFormList = new List<UIFriendForm>();

	/// <summary>
	/// フィルター情報.
	/// </summary>
	protected class FilterInfo
	{
		public GameObject m_Content = null;
		public GameObject m_Panel_FriendsList = null;
		public UIScrollView m_ScrollView = null;
		public UIGrid m_Grid = null;

		/// <summary>
		/// リポジション.
		/// </summary>
		public void Reposition()
		{
			// Grid first, then scroll view, so the scroll reset uses the newly laid-out children;
			// either may be null and is then skipped.
			if (m_Grid != null)
				m_Grid.Reposition();

			if (m_ScrollView != null)
				m_ScrollView.ResetPosition();
		}
	}

	public PlayerUIFriends(){}

	/// <summary>
	/// デフォルト表示かどうか.
	/// </summary>
	protected override bool IsDefaultVisible() { return true; }

	/// <summary>
	/// セットアップ.
	/// </summary>
	protected override IEnumerator Setup(object[] aArg = null)
	{
		//--------------------
		// UIをロード.
		//--------------------

		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Friends", GlobalInterface.UIRootCenter.transform, false));
		// Kept so later methods can look up children by path and add UIFriendForm components to
		// it.
		m_Panel_Friends = prefab;
		
		//------------------------------
		// TweenList.
		//------------------------------

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		//--------------------
		// フィルター設定.
		//--------------------

		for (int i = 0;i < (int)eFilter.NUM;++i)
		{
			FilterInfo filter = new FilterInfo();
			
			// Filter i uses Content(i+1), so filter lists live inside the FRIEND and PENDING tab
			// contents.
			filter.m_Content = prefab.transform.FindChild("BG_Info/Content" + (i + 1).ToString()).gameObject;
			
			filter.m_Panel_FriendsList = filter.m_Content.transform.FindChild("Panel_FriendsList").gameObject;
			filter.m_ScrollView = filter.m_Panel_FriendsList.GetComponent<UIScrollView>();
			filter.m_Grid = filter.m_Panel_FriendsList.transform.FindChild("Grid").gameObject.GetComponent<UIGrid>();
			// Custom sorting with no animation; SetSort gives each row a zero-padded name so the
			// grid has a stable order to lay out.
			filter.m_Grid.sorting = UIGrid.Sorting.Custom;
			filter.m_Grid.animateSmoothly = false;
			m_aFilter[i] = filter;
		}
		
		//--------------------
		// タブリスト作成.
		//--------------------

		//【コンテンツ】【タブ】【スクロール】は、↑タブのトップから順序通り.

		GameObject BG_Info = prefab.transform.transform.FindChild("BG_Info").gameObject;
		

		// Every tab shares group 1, so the base class treats the four tabs as one exclusive set.
		List<TabInfo> tabList = new List<TabInfo>();
		for (int i = 0;i < (int)eTab.NUM;++i)
		{
			GameObject content = BG_Info.transform.FindChild("Content" + (i + 1).ToString()).gameObject;
			GameObject tab = BG_Info.transform.FindChild("Tab" + (i + 1).ToString()).gameObject;
	
			TabInfo tabinfo = new TabInfo();
			tabinfo.m_Content = content;
			tabinfo.m_Tab = tab;
			tabinfo.m_iGroupID = 1;
			
			tabList.Add(tabinfo);
			//app審査対応
			if ( NetworkManager.IsAppleExamination() == true ){
				if( i == (int)eTab.INVITE )	{
					NGUITools.SetActive(tab, false);
				}
			}
		}
		
		//--------------------
		// タブ管理初期化.
		//--------------------
		
		InitializeTab(tabList);
		//--------------------
		// 情報設定.
		//--------------------
		
		UserDataStructures.Invite invite = UserDataManager.GetInvite();
		// Either reward may be null, and the labels are then blanked instead of filled.
		UserDataStructures.Invite.Reward reward = invite.GetReward();
		
		//▼紹介コード設定
		GameObject window1 = BG_Info.transform.FindChild("Content4/window1").gameObject;
		GameObject Label = window1.transform.FindChild("userID/Label").gameObject;
		
		Label.GetComponent<UILabel>().text = invite.m_strInviteCode;
		
		//▼紹介コード説明
		{
			GameObject Label_subtitle = window1.transform.FindChild("Label_subtitle").gameObject;
			Label_subtitle.GetComponent<UILabel>().text = UIManager.GetDialogMessage(350, null);
		}
		
		//▼報酬説明
		{
			GameObject Label_explain = window1.transform.FindChild("Label_explain").gameObject;
			GameObject Label_value = window1.transform.FindChild("Label_value").gameObject;
			
			if (reward != null)
			{
				UserDataStructures.Item item = UserDataManager.GetItem(reward.m_eItemID);
				
				Label_explain.GetComponent<UILabel>().text = UIManager.GetDialogMessage(351, (item != null) ? item.m_Item.name_msg.GetMessage() : string.Empty);
				// Remaining count is clamped at zero, e.g. limit 5 with 7 invites shows 0 rather
				// than -2.
				Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(352, Mathf.Max(reward.m_iLimitCount - invite.m_iInviteCount, 0));
			}
			else
			{
				Label_explain.GetComponent<UILabel>().text = string.Empty;
				Label_value.GetComponent<UILabel>().text = string.Empty;
			}
		}
		
		//▼紹介コード入力報酬
		UserDataStructures.Invite.InputReward inputreward = invite.GetInputReward();
		
		GameObject window2 = BG_Info.transform.FindChild("Content4/window2").gameObject;
		
		//▼紹介コード入力説明
		{
			GameObject Label_subtitle = window2.transform.FindChild("Label_subtitle").gameObject;
			Label_subtitle.GetComponent<UILabel>().text = UIManager.GetDialogMessage(353, null);
		}
		
		//▼報酬説明
		{
			GameObject Label_explain = window2.transform.FindChild("Label_explain").gameObject;
			
			if (inputreward != null)
			{
				UserDataStructures.Item item = UserDataManager.GetItem(inputreward.m_eItemID);
				
				Label_explain.GetComponent<UILabel>().text = UIManager.GetDialogMessage(354, (item != null) ? item.m_Item.name_msg.GetMessage() : string.Empty);
			}
			else
			{
				Label_explain.GetComponent<UILabel>().text = string.Empty;
			}
		}
		
		{
			UIInput input = BG_Info.transform.FindChild("Content3/window1/Input").gameObject.GetComponent<UIInput>();
			// The initial label text becomes the baseline for OnSubmitName/OnSubmitID.
			m_strFriendName = input.label.text;
			EventDelegate.Set(input.onSubmit, OnSubmitName);
		}
		
		{
			UIInput input = BG_Info.transform.FindChild("Content3/window2/Input").gameObject.GetComponent<UIInput>();
			m_strFriendID = input.label.text;
			EventDelegate.Set(input.onSubmit, OnSubmitID);
		}
		
		//--------------------
		// ボタン設定.
		//--------------------
		
		//【コンテンツ】【タブ】【ボタン】は、↑から読み取って処理する.
		
		List<GameObject> buttons = new List<GameObject>();
		// Seven buttons added in eButton order: name search, ID search, three share buttons, copy,
		// send.
		buttons.Add(BG_Info.transform.FindChild("Content3/window1/Button_search").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content3/window2/Button_search").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content4/window1/Buttons/01_Button_twitter").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content4/window1/Buttons/02_Button_line").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content4/window1/Buttons/03_Button_mail").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content4/window1/Button_copy").gameObject);
		buttons.Add(BG_Info.transform.FindChild("Content4/window2/Button_send").gameObject);
		
		InitializeClick(buttons);

		//▼デフォルトのフィルターは「フレンド」とする.
		SetFilter(eFilter.FRIEND);

		yield break;
	}

	/// <summary>
	/// フレンド事情の設定.
	/// </summary>
	public IEnumerator SetFriendList(List<UserDataStructures.Friend> list)
	{
		// Rows are built under the grid of whatever filter is active when this is called.
		FilterInfo filter = m_aFilter[(int)m_eFilter];

		//▼いったん削除.
		for (int i = 0;i < m_aFriendFormList.Count;++i)
		{
			m_aFriendFormList[i].SetVisible(false);
			// Destroying the UIFriendForm component runs its OnDestroy, which destroys the
			// objects it created.
			Object.Destroy(m_aFriendFormList[i]);
		}
		m_aFriendFormList.Clear();
		// Repositions right after the clear so the emptied grid and scroll view reset before new
		// rows are added.
		filter.Reposition();

		//--------------------
		// 作成.
		//--------------------
		
		for (int i = 0;i < list.Count;++i)
		{
			UserDataStructures.Friend friend = list[i];

			//フレンド状態に合わせ、親は動的に変更.
			object[] aSetupArg = new object[]
			{
				UIFriendForm.eType.TYPE_01,
				friend,
				filter.m_Grid.transform,
			};
			
			// Every row is a separate component on the panel object; the grid transform passed in
			// aSetupArg is where its visuals are placed.
			UIFriendForm form = m_Panel_Friends.AddComponent<UIFriendForm>();
			form.InitializeImmediately(aSetupArg);
			form.SetFriendListMode();
			// New rows start hidden; only SwapParent shows the ones that match a filter.
			form.SetVisible(false);
			m_aFriendFormList.Add(form);
		}

		// Numbers the rows before filtering so grid order follows list order.
		SetSort();
		
		
		// On the SEARCH or INVITE tab the rows stay hidden until a filter is set again by a tab
		// click.
		if (m_eTab == eTab.FRIEND || m_eTab == eTab.PENDING )
		{
			SetFilter (m_eFilter);
		}
		
		
		yield break;
	}

	/// <summary>
	/// フレンド数の設定.
	/// </summary>
	public void SetFriendCount(int count)
	{
		GameObject Label_friends_value = m_Panel_Friends.transform.FindChild("BG_Info/Content1/number/Label_friends_value").gameObject;
		
		// Shows "count／max" with a full-width slash, e.g. 12 gives "12／" followed by
		// Constant.FRIEND_MAX.
		Label_friends_value.GetComponent<UILabel>().text = count.ToString() + "／" + Constant.FRIEND_MAX.ToString();
	}

	/// <summary>
	/// フィルタの設定.
	/// </summary>
	public void SetFilter(eFilter filter)
	{
		// The filter value is used directly as the tab index (FRIEND→tab 0, PENDING→tab 1).
		SwitchTab((int)filter);
		SwapParent(filter);
		m_eFilter = filter;
		m_eTab = (eTab)filter;
	}
	
	/// <summary>
	/// ソート.
	/// </summary>
	private void SetSort()
	{
		Sort(m_aFriendFormList);
		
		for (int i = 0;i < m_aFriendFormList.Count;++i)
		{
			// Four-digit zero padding keeps text order equal to numeric order, e.g. the third row
			// is named "0003" and sorts before "0010".
			string strNumber = string.Format("{0:0000}", i + 1);
			m_aFriendFormList[i].SetName(strNumber);
		}
		
		m_aFilter[(int)m_eFilter].Reposition();
	}
	
	/// <summary>
	/// ソート.
	/// </summary>
	private void Sort(List<UIFriendForm> list)
	{
		if (list == null)
			return;
	}
	
	
	
	/// <summary>
	/// 親子付け替え.
	/// </summary>
	public void SwapParent(eFilter filter)
	{
		// Only rows that match the filter are moved into this grid and made visible; other rows
		// keep their current parent and visibility.
		FilterInfo filter_info = m_aFilter[(int)filter];
		
		List<UIFriendForm> formlist = m_aFriendFormList;
		
		Transform newParent = filter_info.m_Grid.transform;

		for (int i = 0;i < formlist.Count;++i)
		{
			UserDataStructures.Friend friend = formlist[i].GetFriend();
			
			//追加用フレンドデータ.
			if (friend == null)
			{
				// Rows with no friend data are always moved and shown, whatever the filter.
				formlist[i].SetParent(newParent);
				formlist[i].SetVisible(true);
				continue;
			}
			
			// FRIEND takes rows in REGIST state and PENDING takes rows in PENDING state; any other
			// filter value moves the row without a state check.
			switch (filter)
			{
			case eFilter.FRIEND:
				
				if (friend.m_eFriendState != Constant.eFriendState.REGIST)
					continue;
				
				formlist[i].SetParent(newParent);
				break;
				
			case eFilter.PENDING:
				
				if (friend.m_eFriendState != Constant.eFriendState.PENDING)
					continue;
				
				formlist[i].SetParent(newParent);
				break;
			}
			
			formlist[i].SetVisible(true);
		}
		
		filter_info.Reposition();
	}
	
	
	
	/// <summary>
	/// 検索フレンド名ラベルを取得.
	/// </summary>
	public string GetSearchName()
	{
		GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content3/window1/Input/Label").gameObject;
		
		return Label.GetComponent<UILabel>().text;
	}
	
	/// <summary>
	/// 検索フレンドIDラベルを取得.
	/// </summary>
	public string GetSearchID()
	{
		GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content3/window2/Input/Label").gameObject;
		
		return Label.GetComponent<UILabel>().text;
	}
	
	/// <summary>
	/// 紹介コードラベルを取得.
	/// </summary>
	public string GetInviteCode()
	{
		GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content4/window2/invitesID/Input/Label").gameObject;
		
		return Label.GetComponent<UILabel>().text;
	}

	/// <summary>
	/// 選択フレンド情報を取得.
	/// </summary>
	public UIFriendForm.SelectedInfo GetSelected()
	{
		// Returns the first row that reports a selection, in list order, or null when none does.
		for (int i = 0;i < m_aFriendFormList.Count;++i)
		{
			UIFriendForm.SelectedInfo selected = m_aFriendFormList[i].GetSelected();
			
			if (selected != null)
				return selected;
		}

		return null;
	}

	protected override bool Callback_OnClick(int index)
	{
		// Share buttons return false and copy returns true; every other button, including search
		// and send, falls to the default and returns true.
		bool bResult = false;

		switch ((eButton)index)
		{
		//▼ツイッターに報告共有
		case eButton.TWITTER:
			{
				GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content4/window1/userID/Label").gameObject;
				
				string text = UIManager.GetDialogMessage(370, Label.GetComponent<UILabel>().text);
				
				Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text) );
				UserDataManager.CheckMissionInvite(Constant.eFriendInviteType.TWITTER);
			}
			break;
			
			//▼ラインで報告共有
		case eButton.LINE:
			{
				GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content4/window1/userID/Label").gameObject;
				
				string text = UIManager.GetDialogMessage(371, Label.GetComponent<UILabel>().text);

				Application.OpenURL("http://line.me/R/msg/text/?" + WWW.EscapeURL(text));
				UserDataManager.CheckMissionInvite(Constant.eFriendInviteType.LINE);
			}
			break;
			
			//▼メールで報告共有
		case eButton.MAIL:
			{
				GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content4/window1/userID/Label").gameObject;
				
				string text = UIManager.GetDialogMessage(372, Label.GetComponent<UILabel>().text);
				
				Application.OpenURL("mailto:?subject=&body=" + WWW.EscapeURL(text));
				UserDataManager.CheckMissionInvite(Constant.eFriendInviteType.MAIL);
			}
			break;
			
			//▼コピー
		case eButton.COPY:
			{
				GameObject Label = m_Panel_Friends.transform.FindChild("BG_Info/Content4/window1/userID/Label").gameObject;
				NativePlugin.CopyClipboard(Label.GetComponent<UILabel>().text);
				bResult = true;
			}
			break;
			
		default:
			bResult = true;
			break;
		}

		return bResult;
	}

	protected override bool Callback_OnTabClick(int index)
	{
		//▼同じ場合.
		if (m_eTab == (eTab)index)
			return false;
		
		// Only FRIEND and PENDING change the filter; SEARCH and INVITE just record the new tab
		// below.
		switch ((eTab)index)
		{
		case eTab.FRIEND:  SetFilter(eFilter.FRIEND);  break;
		case eTab.PENDING: SetFilter(eFilter.PENDING); break;
		}
		
		m_eTab = (eTab)index;
		return true;
	}

	//▼検索フレンド名入力決定.
	private void OnSubmitName()
	{
		UIInput input = m_Panel_Friends.transform.FindChild("BG_Info/Content3/window1/Input").gameObject.GetComponent<UIInput>();
		
		// The search button is enabled only for non-empty text that differs from the baseline
		// captured in Setup.
		if (input.label.text != m_strFriendName && input.label.text.Length > 0)
		{
			SetEnableButton((int)eButton.SEARCH_NAME, true);
		}
		else
		{
			SetEnableButton((int)eButton.SEARCH_NAME, false);
		}
	}

	//▼検索フレンドID入力決定.
	private void OnSubmitID()
	{
		UIInput input = m_Panel_Friends.transform.FindChild("BG_Info/Content3/window2/Input").gameObject.GetComponent<UIInput>();
		
		if (input.label.text != m_strFriendID && input.label.text.Length > 0)
		{
			SetEnableButton((int)eButton.SEARCH_ID, true);
		}
		else
		{
			SetEnableButton((int)eButton.SEARCH_ID, false);
		}
	}

	/// <summary>
	/// Keeps m_eTab in step when the base class switches tabs.
	/// </summary>
	protected override void Callback_SwitchTab(int index)
	{
		m_eTab = (eTab)index;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		// Search buttons start disabled each time the screen comes in, until a submit enables
		// them.
		base.Callback_SetIn(bSkip);
		
		//▼ボタンをとりあえず押せなくする.
		SetEnableButton((int)eButton.SEARCH_NAME, false);
		SetEnableButton((int)eButton.SEARCH_ID, false);
	}
    
	/// <summary>
	/// 検索.
	/// </summary>
    public bool IsClickSearchNameButton() { return IsClick((int)eButton.SEARCH_NAME); }
	
	/// <summary>
	/// Polled by the caller; the search itself is done outside this class.
	/// </summary>
	public bool IsClickSearchIDButton() { return IsClick((int)eButton.SEARCH_ID); }

	/// <summary>
	/// コピーボタン押下判定.
	/// </summary>
	public bool IsClickCopyButton() { return IsClick((int)eButton.COPY); }
	
	
	/// <summary>
	/// 送信ボタン押下判定.
	/// </summary>
	public bool IsClickSendButton() { return IsClick((int)eButton.SEND); }
}
