/*
 * Creates one of four row prefabs for the collected-card list under a given parent, and lets the
 * owner place the row, read its fixed layout height and fill in character details.
 * SetupImmediately must receive the type and the parent transform first. Until then SetPosition
 * does nothing and GetHeight reports the TYPE_01 height.
 */
using UnityEngine;

//=============================================================================================
//	ビブルカード獲得フォームクラス.
//	@note	なし.
//=============================================================================================
public class GalmetroCardUIGalmetroCardGetForm : UIFormBase
{
	public enum eType
	{
		/// <summary>
		/// Each value indexes the prefab path table in SetupImmediately and picks a fixed height.
		/// NUM has no prefab and a height of 0.
		/// </summary>
		TYPE_01	= 0,
		TYPE_02,
		TYPE_03,
		TYPE_04,

		NUM
	}

	protected GameObject	m_GetForm	= null;
	protected eType			m_eType		= eType.TYPE_01;

	public void SetPosition( Vector2 pos )
	{
		if( m_GetForm == null ) { return; }
		m_GetForm.transform.localPosition = new Vector3( pos.x, pos.y, m_GetForm.transform.localPosition.z );
	}

	public float GetHeight()
	{
		return GetHeight( m_eType );
	}

	/// <summary>
	/// Heights are fixed per type rather than measured from the prefab. The list stacks rows by
	/// subtracting them: a 45 title followed by two 28 character rows ends 101 below the start.
	/// </summary>
	public static float GetHeight( eType type )
	{
		float height = 0f;
		switch( type )
		{
			case eType.TYPE_01:	height = 45f;	break;
			case eType.TYPE_02:	height = 45;	break;
			case eType.TYPE_03: height = 28f;	break;
			case eType.TYPE_04:	height = 190; break;
		}

		return height;
	}

	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override void SetupImmediately(object[] args = null)
	{
		// Exactly two arguments are required: the type, read as an int, and the parent Transform.
		// Anything else reports failure and creates nothing. A type outside TYPE_01 to TYPE_04
		// would index past the path table.
		if (args == null || args.Length != 2) { SetupResult(false); return; }

		eType eType				= (eType)(int)args[0];
		Transform parentTransform   = (Transform)args[ 1 ];

		string[] prefabPath = {
			"Prefabs/Units/GalmetroCard_Get_form_01",
			"Prefabs/Units/GalmetroCard_Get_form_02",
			"Prefabs/Units/GalmetroCard_Get_form_03",
			"Prefabs/Units/GalmetroCard_Get_form_04" };

		// プレハブ data 設定
		GameObject prefab = Add( Utility.CreateGameObject( prefabPath[(int)eType], parentTransform ) );

		m_GetForm	= prefab;
		m_eType		= eType;

		switch( eType )
		{
			case eType.TYPE_01:
			case eType.TYPE_02:
				break;
			case eType.TYPE_03:
				break;
			case eType.TYPE_04:
				// Only the TYPE_04 row has its text set here, taken from dialog message 200001.
				GameObject text = prefab.transform.FindChild("Label_attention").gameObject;
				text.GetComponent<UILabel>().text = UIManager.GetDialogMessage(200001);
				break;
		}
	}
	public void SetCharacter( ParameterStructures.Character character )
	{
		if( character == null ) { return; }
		// Only TYPE_03 rows carry these labels, so other types return without change.
		if( m_eType != eType.TYPE_03 ) { return; }

		// One element color tints both the values and their captions.
		Color color = UIManager.GetElementColor( character.element );

		//  レア
		GameObject object_rare		= m_GetForm.transform.FindChild("01_rare/Label_rare_value").gameObject;
		GameObject object_rare_label = m_GetForm.transform.FindChild("01_rare/Label_rare").gameObject;
		object_rare.GetComponent<UILabel>().text = character.rare.ToString();
		object_rare.GetComponent<UILabel>().color = color;
		object_rare_label.GetComponent<UILabel>().color = color;

		//  属性
		GameObject object_element = m_GetForm.transform.FindChild("02_element/Label_element").gameObject;
		GameObject object_element_label = m_GetForm.transform.FindChild("02_element/Label").gameObject;
		// The element name comes from message 200100 plus the element number.
		object_element.GetComponent<UILabel>().text = UIManager.GetDialogMessage(200100 + (int)character.element);
		object_element.GetComponent<UILabel>().color = color;
		object_element_label.GetComponent<UILabel>().color = color;

		//  名前
		GameObject object_name		= m_GetForm.transform.FindChild("03_chara/Label_chara").gameObject;
		object_name.GetComponent<UILabel>().text = character.name_msg.GetMessage();
		object_name.GetComponent<UILabel>().color = color;
	}
}
