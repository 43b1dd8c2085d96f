/*
 * Builds the friend-selection panel and fills its scroll grid with one UIFriendForm per friend.
 * Setup instantiates the panel prefab, caches the list panel and grid, and adds one TYPE_03 form
 * with no friend, kept in m_RemoveForm, which stays in the grid across refreshes. SetFriendList
 * must run after Setup: it discards the previous friend forms, creates TYPE_02 forms in the
 * requested mode, orders them with Sort and names them by position. GetSelected then polls the
 * remove form and the friend forms for a click result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISelectFriend : UIBase
{
	public enum eMode
	{
		NONE = 0,
		SELECT_FRIEND,
		FRIEND_SEARCH,
	}

	protected GameObject	m_Panel_selectFriend;
	protected GameObject	m_Panel_FriendsList;
	protected GameObject	m_Grid;
	protected UIFriendForm	m_RemoveForm;

	/// <summary>
	/// Friend forms from the latest SetFriendList call, in display order after Sort; m_RemoveForm
	/// is held separately and never enters this list.
	/// </summary>
	protected List<UIFriendForm>	m_aFriendFormList = new List<UIFriendForm>();
	
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override IEnumerator Setup( params object[] args )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_selectFriend",GlobalInterface.UIRootCenter.transform,false ) );
		m_Panel_selectFriend	= prefab;
		m_Panel_FriendsList		= prefab.transform.FindChild( "Friend/Panel_FriendsList" ).gameObject;
		m_Grid					= m_Panel_FriendsList.transform.FindChild( "Grid" ).gameObject;
		
		// アニメーションツイーナー
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );


		GameObject Panel_FriendsList	= m_Panel_selectFriend.transform.FindChild( "Friend/Panel_FriendsList" ).gameObject;
		GameObject Grid					= Panel_FriendsList.transform.FindChild( "Grid" ).gameObject;

		Grid.GetComponent<UIGrid>().sorting			= UIGrid.Sorting.Custom;
		Grid.GetComponent<UIGrid>().animateSmoothly	= false;

		// Arguments are type, friend, parent; the remove form gets no friend, so it must stay out
		// of Sort, which reads every form's friend.
		object[] param	= { UIFriendForm.eType.TYPE_03,null,Grid.transform };
		UIFriendForm form	= m_Panel_selectFriend.AddComponent<UIFriendForm>();
		form.InitializeImmediately( param );
		m_RemoveForm = form;

		yield break;
	}

	public IEnumerator SetFriendList( List<UserDataStructures.Friend> list, eMode mode )
	{
		// The remove form is shown only in SELECT_FRIEND; FRIEND_SEARCH and NONE hide it.
		m_RemoveForm.SetVisible( mode == eMode.SELECT_FRIEND ? true : false );

		// 破棄しなければならない
		for( int i = 0 ; i < m_aFriendFormList.Count ; i++ )
		{
			m_aFriendFormList[i].SetVisible( false );
			Destroy( m_aFriendFormList[i] );
		}

		m_aFriendFormList.Clear();
		
		m_Grid.GetComponent<UIGrid>().Reposition();
		m_Panel_FriendsList.GetComponent<UIScrollView>().ResetPosition();

		for( int i = 0 ; i < list.Count ; i++ )
		{
			UserDataStructures.Friend friend	= list[i];
			
			object[] param	= { UIFriendForm.eType.TYPE_02,friend,m_Grid.transform };
			UIFriendForm form	= m_Panel_selectFriend.AddComponent<UIFriendForm>();
			form.InitializeImmediately( param );

			// NONE calls neither mode setter and leaves each form in its default state.
			switch (mode)
			{
				case UISelectFriend.eMode.FRIEND_SEARCH:
					form.SetFriendSearchMode();
					break;
				case UISelectFriend.eMode.SELECT_FRIEND:
					form.SetSelectFriendMode();
					break;
			}

			m_aFriendFormList.Add( form );
		}

		// ソートを行う(並びもここで調整される。)
		Sort( m_aFriendFormList );

		// ソート後、名前を決定
		for( int i = 0 ; i < m_aFriendFormList.Count ; i++ )
		{
			// Names are zero-padded sorted indices, e.g. three friends become 0000, 0001 and 0002.
			string	name	= string.Format( "{0:0000}",i );
			m_aFriendFormList[i].SetName( name );
		}

		// The remove form takes the friend count as its name, 0003 in that example, so its name
		// follows the last friend.
		m_RemoveForm.SetName( string.Format( "{0:0000}",m_aFriendFormList.Count ) );

		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		m_Panel_FriendsList.GetComponent<UIScrollView>().ResetPosition();

		yield break;
	}

	/// <summary>
	/// Orders friends by rank, highest first, then moves every friend in the REGIST state ahead of
	/// the rest. Each pass swaps in any later element that beats position i, so the rank pass
	/// decides the order and the registration and level passes only set the arrangement it starts
	/// from.
	/// </summary>
	private void Sort( List<UIFriendForm> list )
	{
		if (list == null) return;

		// 登録順
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (list[i].GetFriend().m_iRegist > list[j].GetFriend().m_iRegist)
				{
					UIFriendForm temp = list[i];
					list[i] = list[j];
					list[j] = temp;                    
				}
			}
		}

		// レベル順
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (list[i].GetFriend().m_iLevel < list[j].GetFriend().m_iLevel)
				{
					UIFriendForm temp = list[i];
					list[i] = list[j];
					list[j] = temp;                    
				}
			}
		}
		
		// ランク順
		for( int i = 0 ; i < list.Count - 1; i++ )
		{
			for( int j = i + 1; j < list.Count; j++ )
			{
				if( list[i].GetFriend().m_iRank < list[j].GetFriend().m_iRank )
				{
					UIFriendForm temp = list[i];
					list[i] = list[j];
					list[j] = temp;                    
				}
			}
		}

		// Splitting into two lists keeps rank order inside each group, e.g. ranks 9, 7, 5 with
		// only 7 registered become 7, 9, 5.
		List<UIFriendForm> listResist	= new List<UIFriendForm>();
		List<UIFriendForm> listOther	= new List<UIFriendForm>();
		for( int i = 0 ; i < list.Count ; i++ )
		{
			if( list[i].GetFriend().m_eFriendState == Constant.eFriendState.REGIST )
			{
				listResist.Add( list[i] );
			}
			else
			{
				listOther.Add( list[i] );
			}
		}
		// 中身を入れ替える
		list.Clear();
		list.AddRange( listResist );
		list.AddRange( listOther );	
	}

	/// <summary>
	/// Returns the first click result found, checking the remove form before the friends in display
	/// order, or null when nothing was clicked.
	/// </summary>
	public UIFriendForm.SelectedInfo GetSelected()
	{
		UIFriendForm.SelectedInfo	selected	= m_RemoveForm.GetSelected();
		if( selected != null )
		{
			return selected;
		}

		for( int i = 0 ; i < m_aFriendFormList.Count ; i++ )
		{
			selected	= m_aFriendFormList[i].GetSelected();
			if( selected != null )
			{
				return selected;
			}
		}

		return null;
	}
}
