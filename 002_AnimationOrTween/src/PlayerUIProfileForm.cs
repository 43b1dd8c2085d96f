/*
 * Builds one profile row: SetupImmediately instantiates the row prefab under a given parent, and
 * SetItem and SetContent then write the item name and its value into the row's two labels. Both
 * setters read m_Profile_form, so SetupImmediately must have succeeded first.
 */
using UnityEngine;
using static ParameterStructures;
using static UserDataStructures;

public class PlayerUIProfileForm : UIFormBase
{
	// 項目
	public enum eType
	{
		TYPE_01 = 0,

		NUM,
	};

	// パーツ
	protected GameObject m_Profile_form;

	//---------------------------------------------------------------------------
	/*!
	@brief	コンストラクタ
	*/
	//---------------------------------------------------------------------------
	public PlayerUIProfileForm()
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
	@brief	即座にセットアップ
	@param	args		引数
	*/
	//---------------------------------------------------------------------------
	protected override void SetupImmediately( object[] args = null )
	{
		// Needs exactly a row type and a parent Transform. Otherwise it reports failure and
		// creates no row, so later setter calls would throw on the null m_Profile_form.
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
			"Prefabs/Units/Profile_form_01",
		};
		// The row type indexes the prefab path array, and TYPE_01 (0) is its only entry.
		GameObject profile_form = Add( Utility.CreateGameObject( aPrefab[(int)type], parent ) );

		m_Profile_form = profile_form;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	プロフィールアイテム設定
	@param	item	アイテム
	*/
	//---------------------------------------------------------------------------
	public void SetItem( string item )
	{
		// Writes to the child named Label; SetContent writes to Label_value.
		GameObject label = m_Profile_form.transform.Find( "Label" ).gameObject;
		label.GetComponent<UILabel>().text = item;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	プロフィール内容設定
	@param	content	内容
	*/
	//---------------------------------------------------------------------------
	public void SetContent( string content )
	{
		GameObject label_content = m_Profile_form.transform.Find( "Label_value" ).gameObject;
		label_content.GetComponent<UILabel>().text = content;
	}
}
