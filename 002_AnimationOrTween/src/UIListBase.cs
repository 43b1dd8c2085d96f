/*
 * Gives list screens a tab bar of up to eight tabs. InitializeTab wires each tab button to a fixed
 * handler for its index, and every handler routes to OnTabClick. OnTabClick plays the tab's sound
 * and asks Callback_OnTabClick; on true it calls SwitchTab, which shows that tab's content and
 * hides the rest of its group. m_iSelectedTab tracks the current tab through these steps.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class UIListBase : UIBase
{
	/// <summary>
	/// One per OnTabClickNN handler; SetTab wires nothing for higher indices.
	/// </summary>
	private const int TAB_MAX = 8;

	// 選択されているタブ
	protected int						m_iSelectedTab;
	// タブ配列
	protected List<TabInfo>				m_aTab = new List<TabInfo>();
	// 全タブ操作
	protected bool						m_bEnableTab = true;
	// タブ情報
	public class TabInfo
	{
		public GameObject			m_Content = null;	// コンテンツオブジェクト
		public GameObject			m_Tab = null;		// タブオブジェクト
		/// <summary>
		/// Tabs that share a group ID hide each other's content, and tabs in other groups are left
		/// alone.
		/// </summary>
		public int					m_iGroupID = 0;	// 同時に表示しないタブのグループ
		public bool					m_bEnable = true;	// 操作可能
		public string				m_strSE = "se052";	// 押下時のSE
	}
	
	protected UIListBase()
	{
	}

	// タブのセットアップ
	protected bool InitializeTab( List<TabInfo> tabs )
	{
		// 登録数チェック
		if( tabs == null ) {
			return false;
		}
		int num = tabs.Count;
		if( num > TAB_MAX ) {
			Debug.LogWarning( "Length > " + TAB_MAX );
			// Only the first eight tabs get handlers, but m_aTab keeps the whole list.
			num = TAB_MAX;
		}
		// タブ情報セット
		for( int i=0; i<num; i++ ) {
			SetTab( tabs[ i ].m_Tab, i );
		}
		m_aTab = tabs;

		return true;
	}

	// タブ切り替え
	public void SwitchTab( int index )
	{
		int groupid = m_aTab[ index ].m_iGroupID;
		// For example, with groups [0,0,1] and index 1, tab 0's content is hidden, tab 1's is
		// shown and tab 2's is untouched. Null content is skipped.
		for( int i=0; i<m_aTab.Count; i++ ) {
			GameObject obj = m_aTab[ i ].m_Content;
			if( obj == null ) {
				continue;
			}
			if( i == index ) {
				NGUITools.SetActive( obj, true );
			}
			else if( m_aTab[ i ].m_iGroupID == groupid ) {
				NGUITools.SetActive( obj, false );
			}
		}
		// The hook runs before m_iSelectedTab changes, so it can still read the previous tab.
		Callback_SwitchTab( index );
		m_iSelectedTab = index;
	}

	// タブ設定
	protected void SetTab( GameObject obj, int index )
	{
		if( obj == null ) {
			return ;
		}
		UIButton btn = obj.GetComponent<UIButton>();
		if( btn == null ) {
			return ;
		}
		switch( index ) {
		case 0: EventDelegate.Set( btn.onClick, OnTabClick00 ); break;
		case 1: EventDelegate.Set( btn.onClick, OnTabClick01 ); break;
		case 2: EventDelegate.Set( btn.onClick, OnTabClick02 ); break;
		case 3: EventDelegate.Set( btn.onClick, OnTabClick03 ); break;
		case 4: EventDelegate.Set( btn.onClick, OnTabClick04 ); break;
		case 5: EventDelegate.Set( btn.onClick, OnTabClick05 ); break;
		case 6: EventDelegate.Set( btn.onClick, OnTabClick06 ); break;
		case 7: EventDelegate.Set( btn.onClick, OnTabClick07 ); break;
		}
	}

	// タブボタンクリック時
	protected void OnTabClick( int index )
	{
		if( index < 0 || m_aTab.Count <= index || m_aTab[ index ] == null ) {
			return ;
		}

		// 操作不可の場合には、SE・Callbackが処理を行わないようにする
		if( !m_bEnableTab ) {
			return ;
		}

		int prevTab = m_iSelectedTab;
		// The sound plays only when the tab actually changes; clicking the current tab goes
		// straight to the hook.
		if( m_iSelectedTab != index ) {
			// タブの音
			if( m_aTab[ index ].m_strSE != string.Empty ) {
				if( m_bForceSE ) {
					SoundManager.Instance.PlayForceSE( m_aTab[ index ].m_strSE, 1f );
				}
				else {
					SoundManager.Instance.PlaySE( m_aTab[ index ].m_strSE, false, 1f );
				}
			}
			
			m_iSelectedTab = index;
		}
		
		if( Callback_OnTabClick( index ) ) {
			// Restored so that SwitchTab's hook sees the previous tab. When the hook returns
			// false, the content stays as it was but m_iSelectedTab keeps the clicked index.
			m_iSelectedTab = prevTab;
			SwitchTab( index );
		}
	}
	protected void OnTabClick00() { OnTabClick( 0 ); }
	protected void OnTabClick01() { OnTabClick( 1 ); }
	protected void OnTabClick02() { OnTabClick( 2 ); }
	protected void OnTabClick03() { OnTabClick( 3 ); }
	protected void OnTabClick04() { OnTabClick( 4 ); }
	protected void OnTabClick05() { OnTabClick( 5 ); }
	protected void OnTabClick06() { OnTabClick( 6 ); }
	protected void OnTabClick07() { OnTabClick( 7 ); }

	// タブ切り替え後のコールバック
	protected virtual void Callback_SwitchTab( int index ) {}
	// タブオンクリックのコールバック。タブ切り替えが成功すればtrue。失敗すればfalse。
	protected virtual bool Callback_OnTabClick( int index ) { return true; }

	// 個別にタブを操作可能にするかどうか
	public void SetEnableTab( int index, bool b )
	{
		if( index >= m_aTab.Count ) {
			return ;
		}
		UIButton btn = m_aTab[ index ].m_Tab.GetComponent<UIButton>();
		if( btn == null ) {
			return ;
		}
		btn.isEnabled = b;
		// Each UIButtonColor tweens its target to its default or disabled colour over its own
		// duration, so the tab's look follows its enabled state.
		UIButtonColor[] btncs = m_aTab[ index ].m_Tab.GetComponents<UIButtonColor>();
		if( btncs != null ) {
			foreach( UIButtonColor btc in btncs ) {
				if( b ) {
					TweenColor.Begin( btc.tweenTarget, btc.duration, btc.defaultColor );
				}
				else {
					TweenColor.Begin( btc.tweenTarget, btc.duration, btc.disabledColor );
				}
			}
		}
	}

	// 全タブ操作可能にするかどうか
	public void SetEnableTab( bool b )
	{
		// Blocks every tab click before the sound and hooks run, without changing how the tabs
		// look.
		m_bEnableTab = b;
	}
}
