/*
 * Builds the scrollable notice window. For each news item it creates a separator form and then a
 * content form, and it finishes with one more separator, so there is always one more separator
 * than there are news entries. The content forms are filled with their news in the same order as
 * the news list. Callback_Run re-stacks all forms every frame, because opening a notice's details
 * changes its height. The OK button or the Escape key closes the window, and once the close tweens
 * finish, the window hides itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINotices : UIBase
{
	public enum eButton{
		OK = 0,
		BG_FADE,
		NUM,
	}
	
	protected GameObject m_Panel_Notices;
	protected GameObject m_Panel_Notice_contens;
	protected float m_fPrevHeight;
	protected float m_fPanelStartHeight;
	/// <summary>
	/// Parallel lists: m_aSeparateList[i] sits above m_aNoticeFormList[i], and the extra last
	/// separator closes the list.
	/// </summary>
	protected List<UINoticeForm> m_aNoticeFormList = new List<UINoticeForm>();
	protected List<UINoticeForm> m_aSeparateList = new List<UINoticeForm>();

	/// <summary>
	/// construct
	/// </summary>
	protected override IEnumerator Setup( System.Object[] args = null )
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Notices", GlobalInterface.UIRootCenter.transform, false));

		m_Panel_Notice_contens = prefab.transform.FindChild("notice/Panel_Notice_contents").gameObject;
		GameObject Group = m_Panel_Notice_contens.transform.FindChild("Group").gameObject;

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		//一旦全部ぶッこ抜く。（ダンダラかましたかったので）
		List<UserDataStructures.News> newsList = UserDataManager.GetNewsList();
		for( int i = 0; i < newsList.Count; i++ )
		{
			{
				UINoticeForm.eType type = UINoticeForm.eType.TYPE_06;
				UINoticeForm form = prefab.AddComponent<UINoticeForm>();
				form.InitializeImmediately(new object[] { type, Group.transform });
				m_aSeparateList.Add(form);
			}
			{
				UINoticeForm.eType type = UINoticeForm.eType.TYPE_01;
				// News types other than TEXT and TEXT_PICTURE fall back to TYPE_01.
				switch( newsList[i].m_eNewsType )
				{
				case Constant.eNewsType.TEXT: type = UINoticeForm.eType.TYPE_01; break;
				case Constant.eNewsType.TEXT_PICTURE: type = UINoticeForm.eType.TYPE_02; break;
				}

				UINoticeForm form = prefab.AddComponent<UINoticeForm>();
				form.InitializeImmediately(new object[] { type, Group.transform });
				m_aNoticeFormList.Add(form);
			}
		}
		{
			UINoticeForm.eType type = UINoticeForm.eType.TYPE_06;
			UINoticeForm form = prefab.AddComponent<UINoticeForm>();
			form.InitializeImmediately(new object[] { type, Group.transform });
			m_aSeparateList.Add(form);
		}

		for( int i = 0; i < m_aNoticeFormList.Count; i++ )
		{
			// Forms pair with news by index because both lists were built in the same loop order.
			yield return StartCoroutine(m_aNoticeFormList[i].SetNews(newsList[i]));
		}

		m_fPrevHeight = SetPosition();
		m_Panel_Notice_contens.GetComponent<UIScrollView>().ResetPosition();
		// The content panel's y-position is recorded after the scroll reset, as the baseline
		// Callback_Run measures scrolling against.
		m_fPanelStartHeight = m_Panel_Notice_contens.transform.localPosition.y;

		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("notice/Button_OK").gameObject);
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		InitializeClick(buttons);

		m_Panel_Notices = prefab;
		yield break;
	}

	protected float SetPosition()
	{
		// Stacks the forms downward with a 15-unit gap and returns the final y, which is 0 or
		// negative. Example: one news item with a form height of 100 gives separator at 0, form at
		// −15 and last separator at −130, and the method returns −130. With no news, only the
		// final separator is placed, at 0.
		float y = 0.0f;
		for( int i = 0; i < m_aNoticeFormList.Count; i++ )
		{
			m_aSeparateList[i].SetPosition(new Vector2(0,y));
			y -= m_aSeparateList[i].GetHeight();
			y -= 15.0f;

			m_aNoticeFormList[i].SetPosition(new Vector2(0,y));
			y -= m_aNoticeFormList[i].GetHeight();
			y -= 15.0f;
		}
		m_aSeparateList[m_aSeparateList.Count-1].SetPosition(new Vector2(0,y));
		return y;
	}

	public UINoticeForm.SelectedInfo GetSelected()
	{
		for( int i = 0; i < m_aNoticeFormList.Count; i++ )
		{
			UINoticeForm.SelectedInfo Info = m_aNoticeFormList[i].GetSelected();
			if( Info != null )
			{
				return Info;
			}
		}
		return null;
	}

	/// <summary>
	/// Update
	/// </summary>	
	protected override void Callback_Run()
	{
		UIScrollBar ScrollBar = m_Panel_Notices.transform.FindChild("notice/Scroll Bar").gameObject.GetComponent<UIScrollBar>();
		UIPanel Panel = m_Panel_Notice_contens.GetComponent<UIPanel>();

		float height = SetPosition();
		Vector2 viewSize = Panel.GetViewSize();

		//大きくなったらスクロールする
		if( height > m_fPrevHeight )
		{
			// Since y is 0 or negative, this branch runs when the list is shorter than last frame,
			// for example −300 after −500. The scroll view is reset if the content length
			// (−height) is less than the panel's offset from its start plus the visible height.
			if( -height < m_Panel_Notice_contens.transform.localPosition.y + viewSize.y - m_fPanelStartHeight )
			{
				m_Panel_Notice_contens.GetComponent<UIScrollView>().ResetPosition();
				ScrollBar.value = 1.0f;
			}
		}

		m_fPrevHeight = height;
	}
	
	protected override void Callback_SetIn(bool bSkip)
	{
		// Opening removes the hide handler that a previous close installed, so the opening tweens
		// finishing does not hide the window.
		for( int i = 0; i < m_aTweener.Length; i++ )
		{
			m_aTweener[i].Play(true);
			EventDelegate.Remove( m_aTweener[i].onFinished, OnFinished_Tweener );
		}
	}
	
	protected override void Callback_SetOut(bool bSkip)
	{
		for( int i = 0; i < m_aTweener.Length; i++ )
		{
			m_aTweener[i].Toggle();
			EventDelegate.Set( m_aTweener[i].onFinished, OnFinished_Tweener );
		}
	}

	private void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	/// <summary>
	/// OKボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickOKButton()
	{
		// Escape counts as OK, but only while the OK button is enabled.
		if( IsClick((int)eButton.OK) == true )
		{
			return true;
		}

		if( IsEnableButton((int)eButton.OK) == true )
		{
			if (Input.GetKeyDown (KeyCode.Escape) == true)
			{
				return true;
			}
		}

		return false;
	}
}
