/*
 * Shows one accessory as a clickable entry in the accessory list. UIAccessory creates it with
 * SetupImmediately, which builds the entry prefab under the given parent, then fills it with
 * SetAccessory and calls Renewal whenever equipment changes; GetSelected reports a click together
 * with the shown accessory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAccessoryForm : UIFormBase 
{
	public class SelectedInfo
	{
		public UIAccessoryForm m_This;
		public UserDataStructures.Accessory m_Accessory;
	}
	
	public enum eType
	{
		TYPE_01,
		
		NUM,
	}
	
	public enum eButton
	{
		ACCESSORY,
		
		NUM,
	}
	
	protected GameObject m_Accessory_form;
	protected GameObject m_Unit_Accessory;
	
	protected UserDataStructures.Accessory m_Accessory;
	
	protected override bool IsDefaultVisible()
	{
		return true;
	}
	
	protected override void SetupImmediately( params object[] args )
	{
		// Exactly two arguments are required, an eType and a parent Transform; anything else fails
		// setup.
		if( args == null || args.Length != 2)
		{
			SetupResult(false);
			return;
		}
		
		eType type = (eType)args[0];
		Transform parent = (Transform)args[1];
		
		// Prefab paths are indexed by eType, so each type below NUM needs an entry here.
		string[] path = new string[(int)eType.NUM] {
			"Prefabs/Units/Accessory_form_01",
		};
	
		m_Accessory_form = Add(Utility.CreateGameObject(path[(int)type], parent, false));
		
		List<GameObject> buttons = new List<GameObject>();
		// The entry itself is the only button, index 0, which is eButton.ACCESSORY.
		buttons.Add( m_Accessory_form );
			
		InitializeClick( buttons );
	}

	/// <summary>
	/// アクセサリー更新
	/// </summary>
	/// <param name="character">キャラクターデータ</param>
	public void Renewal( UserDataStructures.Character character )
	{
		// Nothing is shown until SetAccessory has stored an accessory.
		if( m_Accessory == null )return;
		
		GameObject Equiped = m_Accessory_form.transform.FindChild("Equiped").gameObject;
		GameObject Equiped_Other = m_Accessory_form.transform.FindChild("Equiped_Other").gameObject;
		List<int> characterIDList = m_Accessory.GetCharacterIDList();
		// Equiped shows only when the character's ID is among those wearing this accessory;
		// Equiped_Other stays hidden in both branches.
		if( characterIDList.FindIndex(characterID => characterID == character.m_Character.charaID) >= 0 )
		{
			NGUITools.SetActive( Equiped, true );
			NGUITools.SetActive( Equiped_Other, false );
		}
		else
		{
			NGUITools.SetActive( Equiped, false );
			NGUITools.SetActive( Equiped_Other, false );
		}
	}

	/// <summary>
	/// アクセサリー設定
	/// </summary>
	/// <param name="accessory">アクセサリーデータ</param>
	public IEnumerator SetAccessory( UserDataStructures.Accessory accessory )
	{
		if( accessory == null )yield break;

		//Accessory_Name
		GameObject Label_accessoryName = m_Accessory_form.transform.FindChild("Accessory_Name").gameObject;
		Label_accessoryName.GetComponent<UILabel>().text = accessory.m_Accessory.name_msg.GetMessage();
		//Effect
		GameObject Label_effect = m_Accessory_form.transform.FindChild("Effect/Label_effect").gameObject;
		Label_effect.GetComponent<UILabel>().text = accessory.m_Accessory.detail_msg.GetMessage();
		
		// アクセサリー
		GameObject pos_Accessory = m_Accessory_form.transform.FindChild("pos_accessory").gameObject;
		// The previous accessory icon is destroyed before the new one is created at pos_accessory.
		Destroy( m_Unit_Accessory );
		m_Unit_Accessory = UIManager.CreateUnitAccessory( accessory.m_Accessory,
														  pos_Accessory.transform,
														  accessory.m_Accessory.rare,
														  accessory.GetLevel() );
		
		// Stored last, so Renewal and GetSelected see the accessory only once the labels and icon
		// are set.
		m_Accessory = accessory;
	}

	/// <summary>
	/// 選択情報の取得
	/// </summary>
	/// <returns>選択した情報</returns>
	public SelectedInfo GetSelected()
	{
		if( IsClickAccessoryButton() == true )
		{
			return new SelectedInfo(){ m_This=this, m_Accessory=m_Accessory };
		}
		
		return null;
	}
	
	public bool IsClickAccessoryButton()
	{
		return IsClick((int)eButton.ACCESSORY);
	}
}
