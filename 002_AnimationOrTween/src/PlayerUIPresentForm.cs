/*
 * Builds and fills one row of a present list: it instantiates a row prefab under a given parent,
 * then fills its labels and buttons from a Present. SetupImmediately must run first, because the
 * fill methods read m_Present_form, which only that call assigns. SetPresent lays out a row the
 * player can still act on; SetPresentLog lays out the same labels for a history row. After either
 * call, GetPresent returns the shown Present. GetSelected pairs this form with that Present
 * whenever either row button reports a click. The two buttons are registered in the same order as
 * eButton, so IsClick can be indexed by that enum.
 */
using UnityEngine;
using System.Collections.Generic;
using static ParameterStructures;
using static UserDataStructures;

public class PlayerUIPresentForm : UIFormBase
{
	// 項目
	public enum eType
	{
		/// <summary>
		/// TYPE_01 is the only row type, and its value is used as the index into the prefab path
		/// array in SetupImmediately.
		/// </summary>
		TYPE_01 = 0,

		NUM,
	};

	// ボタン
	public enum eButton
	{
		/// <summary>
		/// These values are indexes into the button list passed to InitializeClick, so their order
		/// must match the order the buttons are added in SetupImmediately.
		/// </summary>
		RECEIVE = 0,
		CONFIRM,

		NUM,
	}

	// パーツ
	protected GameObject m_Present_form;

	// データ
	protected Present m_Present;

	//---------------------------------------------------------------------------
	/*!
	@brief	コンストラクタ
	*/
	//---------------------------------------------------------------------------
	public PlayerUIPresentForm()
	{

	}

	//---------------------------------------------------------------------------
	/*!
	@brief	デフォルトで活動しているかどうか
	@retval	TRUE	活動している
	@retval	FALSE	活動していない
	*/
	//---------------------------------------------------------------------------
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	プレゼントを取得
	@return プレゼント
	*/
	//---------------------------------------------------------------------------
	public Present GetPresent()
	{
		// Stays null until SetPresent or SetPresentLog has been called with a non-null present.
		return m_Present;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	即座にセットアップ
	@param	args		引数
	*/
	//---------------------------------------------------------------------------
	protected override void SetupImmediately( object[] args = null )
	{
		// Expects exactly two arguments: the row type and the parent Transform. Anything else
		// reports a failed setup and creates nothing. Arguments of the wrong type make the casts
		// below throw InvalidCastException.
		if( null == args || 2 != args.Length )
		{
			SetupResult( false );
			return;
		}

		// タイプ
		eType type = (eType)args[0];

		// 親
		Transform parent = (Transform)args[1];

		// プレハブ
		string[] aPrefab = new string[(int)eType.NUM]
		{
			"Prefabs/Units/Present_form_01",
		};
		// The prefab path is picked by row type; a type value outside the array makes this index
		// throw.
		GameObject present_form = Add( Utility.CreateGameObject( aPrefab[(int)type], parent ) );

		m_Present_form = present_form;

		// ボタンのタップ判定
		List<GameObject> aButton = new List<GameObject>();
		// Receive is added first and confirm second, matching eButton.RECEIVE = 0 and
		// eButton.CONFIRM = 1.
		aButton.Add( present_form.transform.Find( "Button_receive" ).gameObject );
		aButton.Add( present_form.transform.Find( "Button_confirm" ).gameObject );

		// 初期化
		InitializeClick( aButton );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	プレゼント設定
	@param	present		プレゼント
	*/
	//---------------------------------------------------------------------------
	public void SetPresent( Present present )
	{
		// A null present leaves the row and m_Present as they were.
		if( null == present )
		{
			return;
		}

		GameObject Label_present = m_Present_form.transform.Find( "Label_present" ).gameObject;
		// A custom message text wins. Only an empty string falls through to a table lookup; a null
		// m_strMessage is not equal to string.Empty, so it takes the else branch and sets the
		// label to null.
		if( present.m_strMessage == string.Empty )
		{
			// メッセージ取得
			Message msg = new Message();
			// Message IDs below Constant.UNIQUE_ID_MIN are not looked up in the present message
			// table, and the label is blanked instead.
			if( present.m_iMessageID >= Constant.UNIQUE_ID_MIN )
			{
				msg.Initialize( ParameterManager.eTable.PRESENT_MESSAGE, present.m_iMessageID );
				Label_present.GetComponent<UILabel>().text = msg.GetMessage();
			}
			else
			{
				Label_present.GetComponent<UILabel>().text = string.Empty;
			}
		} else {
			Label_present.GetComponent<UILabel>().text = present.m_strMessage;
		}

		// メッセージ取得
		string strMessage = string.Empty;
		// The format message ID depends only on the item kind. The branches below decide what
		// m_iValue means and which arguments fill the format.
		int iMessageID = ParameterStructures.Item.GetUnitMessageID( present.m_eItemID );
		switch( present.m_eItemID ) {
		// For characters and accessories, m_iValue is read as the character or accessory ID, and
		// only its name goes into the message. If the lookup returns null, the label is set to an
		// empty string.
		case Constant.eItemID.CHARACTER:
			ParameterStructures.Character character = ParameterManager.Instance.GetCharacter( present.m_iValue );
			if( character != null ) {
				string strItem = character.name_msg.GetMessage();
				strMessage = UIManager.GetDialogMessage( iMessageID, strItem );
			}
			break;
		case Constant.eItemID.ACCESSORY:
			ParameterStructures.Accessory accessory = ParameterManager.Instance.GetAccessory( present.m_iValue );
			if( accessory != null ) {
				string strItem = accessory.name_msg.GetMessage();
				strMessage = UIManager.GetDialogMessage( iMessageID, strItem );
			}
			break;
		// For other items, m_iValue is a count: an item whose name is "Coin" with m_iValue 50
		// formats the message with "Coin" and "50".
		default:
			ParameterStructures.Item item = ParameterManager.Instance.GetItem( present.m_eItemID );
			if( item != null ) {
				string strItem = item.name_msg.GetMessage();
				string strNumber = present.m_iValue.ToString();
				strMessage = UIManager.GetDialogMessage( (int)iMessageID, strItem, strNumber );
			}
			break;
		}

		GameObject Label = m_Present_form.transform.Find( "Pay/Label" ).gameObject;
		Label.GetComponent<UILabel>().text = strMessage;

		GameObject Label_time = m_Present_form.transform.Find( "Label_time" ).gameObject;
		// Age of the present, measured from the user data clock rather than the device clock.
		System.TimeSpan time = UserDataManager.GetEtc().GetTime() - present.m_dtDateTime;
		// Only the largest non-zero unit is shown. 2 days 5 hours gives message 412 with "2"; 0
		// days 3 hours gives 411 with "3"; 45 minutes gives 410 with "45".
		if( time.Days > 0 ) {
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 412, time.Days.ToString() );
		} else if( time.Hours > 0 ) {
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 411, time.Hours.ToString() );
		} else {
			// A present dated later than the current time gives a negative span. Days and Hours
			// are then not positive, and the minutes are clamped to 0 so the label never shows a
			// negative value.
			int min = Mathf.Max( time.Minutes, 0 );
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 410, min.ToString() );
		}

		GameObject Button_receive = m_Present_form.transform.Find( "Button_receive" ).gameObject;
		GameObject Button_confirm = m_Present_form.transform.Find( "Button_confirm" ).gameObject;
		// A present with detail shows only the confirm button; any other present shows only the
		// receive button.
		if( present.m_bDetail )
		{
			NGUITools.SetActive( Button_receive, false );
			NGUITools.SetActive( Button_confirm, true );
		}
		else
		{
			NGUITools.SetActive( Button_receive, true );
			NGUITools.SetActive( Button_confirm, false );
		}

		// Stored last, so a null present or an exception from a failed Find above leaves the
		// previous present in place.
		m_Present = present;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	プレゼント履歴設定
	@param	present		プレゼント
	*/
	//---------------------------------------------------------------------------
	public void SetPresentLog( Present present )
	{
		// Fills the labels exactly as SetPresent does. Only the button step differs, so a row can
		// move from the list to the history without being rebuilt.
		if( null == present )
		{
			return;
		}

		GameObject Label_present = m_Present_form.transform.Find( "Label_present" ).gameObject;
		if( present.m_strMessage == string.Empty )
		{
			// メッセージ取得
			Message msg = new Message();
			if( present.m_iMessageID >= Constant.UNIQUE_ID_MIN )
			{
				msg.Initialize( ParameterManager.eTable.PRESENT_MESSAGE, present.m_iMessageID );
				Label_present.GetComponent<UILabel>().text = msg.GetMessage();
			}
			else
			{
				Label_present.GetComponent<UILabel>().text = string.Empty;
			}
		} else {
			Label_present.GetComponent<UILabel>().text = present.m_strMessage;
		}

		// メッセージ取得
		string strMessage = string.Empty;
		int iMessageID = ParameterStructures.Item.GetUnitMessageID( present.m_eItemID );
		switch( present.m_eItemID ) {
		case Constant.eItemID.CHARACTER:
			ParameterStructures.Character character = ParameterManager.Instance.GetCharacter( present.m_iValue );
			if( character != null ) {
				string strItem = character.name_msg.GetMessage();
				strMessage = UIManager.GetDialogMessage( iMessageID, strItem );
			}
			break;
		case Constant.eItemID.ACCESSORY:
			ParameterStructures.Accessory accessory = ParameterManager.Instance.GetAccessory( present.m_iValue );
			if( accessory != null ) {
				string strItem = accessory.name_msg.GetMessage();
				strMessage = UIManager.GetDialogMessage( iMessageID, strItem );
			}
			break;
		default:
			ParameterStructures.Item item = ParameterManager.Instance.GetItem( present.m_eItemID );
			if( item != null ) {
				string strItem = item.name_msg.GetMessage();
				string strNumber = present.m_iValue.ToString();
				strMessage = UIManager.GetDialogMessage( (int)iMessageID, strItem, strNumber );
			}
			break;
		}

		GameObject Label = m_Present_form.transform.Find( "Pay/Label" ).gameObject;
		Label.GetComponent<UILabel>().text = strMessage;

		GameObject Label_time = m_Present_form.transform.Find( "Label_time" ).gameObject;
		System.TimeSpan time = UserDataManager.GetEtc().GetTime() - present.m_dtDateTime;
		if( time.Days > 0 ) {
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 412, time.Days.ToString() );
		} else if( time.Hours > 0 ) {
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 411, time.Hours.ToString() );
		} else {
			int min = Mathf.Max( time.Minutes, 0 );
			Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 410, min.ToString() );
		}

		GameObject Button_receive = m_Present_form.transform.Find( "Button_receive" ).gameObject;
		GameObject Button_confirm = m_Present_form.transform.Find( "Button_confirm" ).gameObject;
		// History rows never offer receive. Confirm appears only for presents with detail, so
		// GetSelected on a history row can only be triggered by confirm.
		NGUITools.SetActive( Button_receive, false );
		if( present.m_bDetail )
		{
			NGUITools.SetActive( Button_confirm, true );
		}
		else
		{
			NGUITools.SetActive( Button_confirm, false );
		}

		m_Present = present;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	選択したプレゼントを取得
	@retval	プレゼント	選択したもの
	@retval	null		選択していない
	*/
	//---------------------------------------------------------------------------
	public SelectedInfo GetSelected()
	{
		// A new SelectedInfo is made on each call while a click is reported; with no click the
		// result is null.
		if( IsClickReceiveButton() == true || IsClickConfirmButton() == true )
		{
			return new SelectedInfo()
			{
				m_This		= this,
				m_Present	= m_Present,
			};
		}

		return null;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	受け取るボタンを押したかどうか
	@retval	TRUE	押した
	@retval	FALSE	押していない
	*/
	//---------------------------------------------------------------------------
	public bool IsClickReceiveButton()
	{
		return IsClick( (int)eButton.RECEIVE );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	確認ボタンを押したかどうか
	@retval	TRUE	押した
	@retval	FALSE	押していない
	*/
	//---------------------------------------------------------------------------
	public bool IsClickConfirmButton()
	{
		return IsClick( (int)eButton.CONFIRM );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	選択情報
	*/
	//---------------------------------------------------------------------------
	public class SelectedInfo
	{
		// FORM
		public PlayerUIPresentForm	m_This;

		// プレゼント
		public Present	m_Present;
	}
}
