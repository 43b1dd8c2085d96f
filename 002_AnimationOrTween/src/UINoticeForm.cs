/*
 * Represents one entry in the notice list, built from one of three prefabs chosen by eType.
 * TYPE_06 is a bare separator with no buttons and no details panel, and it reports a height of 0.
 * The other types get an ON_OFF button that reveals a collapsed details panel. TYPE_02 also gets a
 * clickable banner, whose click GetSelected turns into a SelectedInfo carrying the transition
 * picked in SetNews. UINotices creates these forms, fills them and lays them out using GetHeight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINoticeForm : UIFormBase
{
	public enum eButton{
		ON_OFF = 0,
		BANNER,
		NUM
	}

	/// <summary>
	/// The values index the prefab array in SetupImmediately, so their order must match that array.
	/// </summary>
	public enum eType
	{
		TYPE_01 = 0,
		TYPE_02,
		TYPE_06,
		NUM
	}

	/// <summary>
	/// Explicit values match the transition values stored in each news item, which SetNews copies
	/// in directly.
	/// </summary>
	public enum eTransition
	{
		NONE = 0,
		VIVRECARD_EVENT = 1,
		SELECTSTAGE = 2,
		DANCEHALL = 3,
		PLAYER_INVITE = 4,
		SHOP_COIN = 5,
		SHOP_ITEM = 6,
		NUM
	}

	public class SelectedInfo
	{
		public UINoticeForm m_This;
		public eTransition m_eTransition;
	}

	protected GameObject m_Panel_Notices;
	protected GameObject m_details;
	protected BoxCollider[] m_aCollider;

	protected eType m_eType;
	protected eTransition m_eTransition;

	protected override bool IsDefaultVisible()
	{
		return true;
	}

	public void SetPosition(Vector2 pos)
	{
		if( m_Panel_Notices == null ){ return; }
		m_Panel_Notices.transform.localPosition = new Vector3( pos.x, pos.y, m_Panel_Notices.transform.localPosition.z );
	}

	/// <summary>
	/// Height = the sum of all collider heights, minus the details label's collider height, plus
	/// the label's real height scaled by the details y-scale. Example: colliders of 100 and 40 (the
	/// 40 being the label's), a label height of 120 and a y-scale of 0.5 give 140 − 40 + 60 = 160.
	/// While the scale stays 0, the details add nothing.
	/// </summary>
	public float GetHeight()
	{
		if( m_aCollider == null )
		{
			return 0.0f;
		}
		if( m_eType == eType.TYPE_06 )
		{
			return 0.0f;
		}

		float size = 0.0f;
		for( int i = 0; i < m_aCollider.Length; i++ )
		{
			size += m_aCollider[i].size.y;
		}

		GameObject Label_details = m_details.transform.FindChild("Label_details").gameObject;
		size -= Label_details.GetComponent<BoxCollider>().size.y;
		size += Label_details.GetComponent<UILabel>().height * m_details.transform.localScale.y;

		return size;
	}

	/// <summary>
	/// construct
	/// </summary>
	protected override void SetupImmediately( System.Object[] args = null )
	{
		// args must be exactly [eType, parent Transform]. Anything else reports a failed setup and
		// creates nothing.
		if( args == null || args.Length != 2 )
		{
			SetupResult(false);
			return;
		}
		eType type = (eType)args[0];
		Transform parent = (Transform)args[1];

		string[] Prefabs = {
			"Prefabs/Units/Notice_form_05",
			"Prefabs/Units/Notice_form_04",
			"Prefabs/Units/Notice_form_06",
		};
		// Every BoxCollider in the prefab, including the details label's, is cached for GetHeight.
		GameObject prefab = Add(Utility.CreateGameObject(Prefabs[(int)type], parent, false));
		m_aCollider = prefab.GetComponentsInChildren<BoxCollider>();

		m_Panel_Notices = prefab;
		m_eType = type;

		if( m_eType != eType.TYPE_06 )
		{
			// Button index 0 is always ON_OFF. Only TYPE_02 adds index 1, the banner, so TYPE_01
			// never reports a banner click.
			List<GameObject> buttons = new List<GameObject>();
			GameObject Button_OnOff = prefab.transform.FindChild("Button_OnOff").gameObject;
			buttons.Add(Button_OnOff);
			if( m_eType == eType.TYPE_02 )
			{
				buttons.Add(prefab.transform.FindChild("Texture01").gameObject);
			}
			InitializeClick(buttons);
			
			m_details = m_Panel_Notices.transform.FindChild("details").gameObject;
			// Details start collapsed, with a y-scale of 0 and inactive, so they add no height
			// until opened.
			Vector3 scale = new Vector3(1.0f,0.0f,1.0f);
			m_details.transform.localScale = scale;
			NGUITools.SetActive(m_details, false);
			
			GameObject Button_close = Button_OnOff.transform.FindChild("Button_close").gameObject;
			// The close button starts invisible, and its TweenAlpha is set to fade it from 0 to 1
			// when played.
			Button_close.GetComponent<UIWidget>().alpha = 0.0f;
			Button_close.GetComponent<TweenAlpha>().from = 0.0f;
			Button_close.GetComponent<TweenAlpha>().to = 1.0f;
		}
	}

	public IEnumerator SetNews(UserDataStructures.News news)
	{
		if( news == null )
		{
			yield break;
		}
		if( m_eType == eType.TYPE_06 )
		{
			yield break;
		}

		switch( m_eType )
		{
		case eType.TYPE_01:
			{
				GameObject Label_date_value = m_Panel_Notices.transform.FindChild("Label_date_value").gameObject;
				Label_date_value.GetComponent<UILabel>().text = news.m_dtOpDate.ToString("yyyy/MM/dd");
			}
			{
				GameObject Label_title = m_Panel_Notices.transform.FindChild("Label_title").gameObject;
				Label_title.GetComponent<UILabel>().text = news.m_strArticle;
			}
			{
				GameObject Label_details = m_details.transform.FindChild("Label_details").gameObject;
				Label_details.GetComponent<UILabel>().text = news.m_strBody;
			}
			break;
		case eType.TYPE_02:
			{
				GameObject Label_date_value = m_Panel_Notices.transform.FindChild("Label_date_value").gameObject;
				Label_date_value.GetComponent<UILabel>().text = news.m_dtOpDate.ToString("yyyy/MM/dd");
			}
			{
				GameObject Label_title = m_Panel_Notices.transform.FindChild("Label_title").gameObject;
				Label_title.GetComponent<UILabel>().text = news.m_strArticle;
			}
			{
				GameObject Label_details = m_details.transform.FindChild("Label_details").gameObject;
				Label_details.GetComponent<UILabel>().text = news.m_strBody;
			}
			{
				// The last non-NONE transition in the list wins. If all of them are NONE,
				// m_eTransition keeps its previous value.
				for( int i = 0; i < news.m_aeTransition.Count; i++ )
				{
					if( news.m_aeTransition[i] != eTransition.NONE )
					{
						m_eTransition = news.m_aeTransition[i];
					}
				}
			}
			{
				// Each banner URL is loaded in order into the same Texture01 object, and each load
				// is awaited before the next begins.
				for( int i = 0; i < news.m_astrBanner_URL.Count; i++ )
				{
					yield return StartCoroutine(Utility.LoadPicture(news.m_astrBanner_URL[i], m_Panel_Notices.transform.FindChild("Texture01").gameObject));
				}
			}
			break;
		}

		yield break;
	}

	public SelectedInfo GetSelected()
	{
		// A new SelectedInfo is returned only on a frame where the banner counts as clicked.
		// Otherwise the result is null.
		if( IsClickBannerButton() == true )
		{
			SelectedInfo Info = new SelectedInfo();
			Info.m_This = this;
			Info.m_eTransition = m_eTransition;
			return Info;
		}
		return null;
	}

	protected override bool Callback_OnClick(int index)
	{
		// ON_OFF only opens the details and never closes them here. It returns false, while every
		// other index returns true.
		bool click = true;

		eButton buttonType = (eButton)index;
		switch( buttonType )
		{
		case eButton.ON_OFF:
			{
				if( m_details.activeSelf == false )
				{
					NGUITools.SetActive(m_details, true);
				}
			}
			click = false;
			break;
		}

		return click;
	}

	/// <summary>
	/// バナーが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickBannerButton()
	{
		return IsClick((int)eButton.BANNER);
	}
}
