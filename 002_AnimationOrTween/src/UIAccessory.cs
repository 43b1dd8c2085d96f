/*
 * Runs an accessory screen for one character. Setup builds the panel, points a viewport camera at
 * a window rectangle, spawns the rotating model holder and registers the click and hold buttons.
 * SetCharacter loads the model, icons and a form for each accessory the character can wear, and
 * only then sets m_Character, which Equipment, Eject, Renewal and the zoom camera depend on.
 * Equipment and Eject change the equipped accessory, toggle the camera and eject buttons and call
 * Renewal to refresh every form's equipped mark and the HP and ATK labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAccessory : UIBase 
{
	public enum eButton
	{
		CAMERA,
		EJECT,
		
		NUM,
	}
	
	public enum eButtonHold
	{
		TURN_LEFT,
		TURN_RIGHT,
		
		NUM,
	}
	
	public enum eCameraType
	{
		NORMAL,
		ZOOM,
	}
	
	/// <summary>
	/// One form per accessory passed to SetAccessoryList, kept in the same order as that list so
	/// form i shows list[i].
	/// </summary>
	protected List<UIAccessoryForm> m_aAccessoryFormList = new List<UIAccessoryForm>();
	
	protected UserDataStructures.Character m_Character;
	
	protected GameObject m_Panel_accessory;
	protected GameObject m_Camera_accessory;
	protected GameObject m_Anchor_accessory;
	protected GameObject m_accessory;
	protected GameObject m_Rotation;
	protected GameObject m_Camera3D;
	
	/// <summary>
	/// Degrees per second for the hold buttons; Callback_OnHold scales it by Time.deltaTime, so a
	/// 0.02 s frame turns the model 2 degrees.
	/// </summary>
	protected float ROTATE_SPEED = 100.0f;
	
	protected GameObject m_Button_camera;
	protected GameObject m_Button_eject;
	
	protected GameObject m_ViewUI;
	
	protected GameObject m_Panel_accessorylist;
	protected GameObject m_Grid;
	
	protected GameObject m_Unit_element_CL;
	protected GameObject m_Unit_status_01;
	
	protected UICharacter m_UICharacter;
	
	/// <summary>
	/// Camera position used for the normal view; SetCameraType overwrites it with the current
	/// position each time zoom is entered, so returning to normal restores it.
	/// </summary>
	protected Vector3 m_vCamera_accessory;
	/// <summary>
	/// Position captured once in Setup, put back by UnInitialize.
	/// </summary>
	protected Vector3 m_vCamera_accessory_Default;
	
	protected Quaternion m_qRotate;
	
	protected eCameraType m_eCameraType;
	
	/// <summary>
	/// Whether ViewUI was active before Callback_SetIn forced it on, so Callback_SetOut can restore
	/// it.
	/// </summary>
	protected bool m_bViewUIActive;

	// セットアップ.
	protected override IEnumerator Setup( params object[] args )
	{
		GameObject prefab = Add(Utility.CreateGameObject( "Prefabs/GUI/Panel_Accessory", GlobalInterface.UIRootCenter.transform, false ));
		m_Panel_accessory = prefab;
		m_Camera3D = GlobalInterface.Camera3D;
		m_ViewUI = GlobalInterface.ViewUI;

		m_Panel_accessorylist = prefab.transform.FindChild("BG_Info/window2/Panel_accessorylist").gameObject;
		m_Grid = m_Panel_accessorylist.transform.FindChild("Grid").gameObject;
		// Items are placed without a smooth slide, so a rebuilt list appears in position at once.
		m_Grid.GetComponent<UIGrid>().animateSmoothly = false;

		GameObject Camera2D = GlobalInterface.UIRoot.transform.FindChild("Camera2D").gameObject;

		m_Anchor_accessory = GlobalInterface.ViewUI.transform.FindChild("Anchor_accessory").gameObject;
		UIAnchor	anchor	= m_Anchor_accessory.GetComponent<UIAnchor>();
		anchor.uiCamera = Camera2D.GetComponent<Camera>();
		
		m_Camera_accessory = GlobalInterface.ViewUI.transform.FindChild("Camera_accessory").gameObject;
		// The starting position fills both the working normal position and the default kept for
		// UnInitialize.
		m_vCamera_accessory = m_Camera_accessory.transform.localPosition;
		m_vCamera_accessory_Default = m_vCamera_accessory;
		UIViewport viewport = m_Camera_accessory.GetComponent<UIViewport>();
		// The viewport rectangle follows the top_left and bottom_right markers of window1, as seen
		// through the 2D camera, so the accessory camera draws inside that window.
		viewport.sourceCamera = Camera2D.GetComponent<Camera>();
		viewport.topLeft = prefab.transform.FindChild("BG_Info/Panel_characterWindow/window1/top_left").gameObject.transform;
		viewport.bottomRight = prefab.transform.FindChild("BG_Info/Panel_characterWindow/window1/bottom_right").gameObject.transform;

		m_accessory = Add(Utility.CreateGameObject( "Prefabs/GUI/accessory", m_Anchor_accessory.transform, false ));
		
		m_Rotation = m_accessory.transform.FindChild("position_character/Rotation").gameObject;
		m_qRotate = m_Rotation.transform.localRotation;
		
		m_UICharacter = GlobalInterface.UIRootBottom.AddComponent<UICharacter>();

		GameObject Buttons = prefab.transform.FindChild("BG_Info/Buttons").gameObject;
		{
			m_Button_camera = Buttons.transform.FindChild("Button_camera").gameObject;
			m_Button_eject = Buttons.transform.FindChild("Button_eject").gameObject;
			List<GameObject> buttons = new List<GameObject>();
			buttons.Add(m_Button_camera);
			buttons.Add(m_Button_eject);
			
			// List order sets the click indices: 0 is CAMERA and 1 is EJECT, matching eButton in
			// Callback_OnClick and IsClick.
			InitializeClick( buttons );
		}
		{
			List<GameObject> buttons = new List<GameObject>();
			buttons.Add(Buttons.transform.FindChild("Button_turnLeft").gameObject);
			buttons.Add(Buttons.transform.FindChild("Button_turnRight").gameObject);
			
			// Hold indices follow the same rule: 0 turns left and 1 turns right, as in
			// eButtonHold.
			InitializeHold( buttons, 0 );
		}

		// ビュー設定
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );

		yield break;
	}
	
	/// <summary>
	/// アクセサリー装備
	/// </summary>
	public IEnumerator Equipment( UserDataStructures.Accessory accessory )
	{
		if( accessory == null )yield break;
		if( m_Character == null )yield break;
		
		{
			// Choosing the accessory that is already equipped acts as a toggle and takes it off
			// instead.
			if( m_Character.GetAccessory() == accessory )
			{
				Eject();
				yield break;
			}
			else
			{
				// カメラをノーマルにしておく
				SetCameraType(eCameraType.NORMAL);
			}

			m_Character.SetAccessory( accessory.m_Accessory.AccessoryID );
			// The model attachment finishes before the camera and eject buttons are enabled.
			yield return StartCoroutine(m_UICharacter.AttachAccessory(accessory));
			
			SetEnableButton( (int)eButton.CAMERA, true );
			SetEnableButton( (int)eButton.EJECT, true );

			// アクセサリー関連更新
			Renewal();
		}
	}
	
	/// <summary>
	/// 排出
	/// </summary>
	public void Eject()
	{
		if( m_Character == null )return;
		
		SetCameraType(eCameraType.NORMAL);

		m_Character.RemoveAccessory();
		m_UICharacter.DetachAccessory();
		
		SetEnableButton( (int)eButton.CAMERA, false );
		SetEnableButton( (int)eButton.EJECT, false );

		// アクセサリー関連更新
		Renewal();
	}
	
	/// <summary>
	/// アクセサリー関連更新
	/// </summary>
	public void Renewal()
	{
		// Forms are refreshed before the null check below; the labels after it need a character.
		for( int i=0; i<m_aAccessoryFormList.Count; i++ )
		{
			m_aAccessoryFormList[i].Renewal( m_Character );
		}
		
		if( m_Character == null )return;
		
		GameObject window1 = m_Panel_accessory.transform.FindChild("BG_Info/window1").gameObject;
		
		// 表示更新
		UIManager.SetUnitAccessoryLevel( m_Unit_element_CL, m_Character.GetAccessory() );
		GameObject HP = window1.transform.FindChild("02_HP").gameObject;
		GameObject HP_value = HP.transform.FindChild("Label_HP_value").gameObject;
		HP_value.GetComponent<UILabel>().text = m_Character.m_iHitPoint.Value.ToString();
		GameObject ATK = window1.transform.FindChild("03_ATK").gameObject;
		GameObject ATK_value = ATK.transform.FindChild("Label_ATK_value").gameObject;
		ATK_value.GetComponent<UILabel>().text = m_Character.m_iAttack.Value.ToString();
	}
	
	private IEnumerator SetAccessoryList( List<UserDataStructures.Accessory> list )
	{
		if( list == null )yield break;
		
		// Old forms are hidden and their components destroyed before new ones are made.
		for( int i=0; i<m_aAccessoryFormList.Count; i++ )
		{
			m_aAccessoryFormList[i].SetVisible( false );
			Destroy( m_aAccessoryFormList[i] );
		}
		m_aAccessoryFormList.Clear();
		
		m_Panel_accessorylist.GetComponent<UIScrollView>().ResetPosition();
		
		for( int i=0; i<list.Count; i++ )
		{
			// Each form gets exactly the two arguments UIAccessoryForm.SetupImmediately expects:
			// its type and the grid as parent.
			object[] obj = new object[] { UIAccessoryForm.eType.TYPE_01, m_Grid.transform };
			
			UIAccessoryForm form = m_Panel_accessory.AddComponent<UIAccessoryForm>();
			form.InitializeImmediately( obj );
			
			m_aAccessoryFormList.Add( form );
		}
		
		// The grid is asked to reposition once all forms exist, and the scroll view is reset again
		// for the new content.
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		m_Panel_accessorylist.GetComponent<UIScrollView>().ResetPosition();
		
		// Data is filled in one form at a time after layout; the loop can index list because it
		// made one form per entry.
		for( int i=0; i<m_aAccessoryFormList.Count; i++ )
		{
			UserDataStructures.Accessory accessory = list[i];
			yield return StartCoroutine(m_aAccessoryFormList[i].SetAccessory( accessory ));
		}
		
	}
	
	/// <summary>
	/// キャラクター設定
	/// </summary>
	public IEnumerator SetCharacter( UserDataStructures.Character character )
	{
		if( character == null )yield break;
		
		// アクセサリースロット持たないキャラは出ないはずだけど念のためチェック.
		if( character.m_Character.leader == false )yield break;
		
		// The model goes under the child named size_ plus model_size, so a model_size of 2 picks
		// size_2.
		GameObject size = m_Rotation.transform.FindChild("size_"+character.m_Character.model_size).gameObject;
		yield return StartCoroutine(m_UICharacter.Setup( character, size.transform, true ));
		
		GameObject window1 = m_Panel_accessory.transform.FindChild("BG_Info/window1").gameObject;
		
		GameObject Chara = window1.transform.FindChild("01_Chara").gameObject;
		var	Char_Name = Chara.transform.FindChild("Chara_Name").gameObject;
		Char_Name.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage();

		// The previous icon and status objects are destroyed before replacements are created under
		// the same anchors.
		Destroy(m_Unit_element_CL );
		GameObject pos_charaIcon = Chara.transform.FindChild("pos_charaIcon").gameObject;
		m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, pos_charaIcon.transform, true );

		UIManager.SetUnitAccessoryLevel( m_Unit_element_CL, character.GetAccessory() );

		Destroy(m_Unit_status_01);
		GameObject pos_status_01 = Chara.transform.FindChild("pos_status_01").gameObject;
		m_Unit_status_01 = UIManager.CreateUnitStatus01( pos_status_01.transform, character.GetLevel() );
		
		List<UserDataStructures.Accessory> accessoryList = UserDataManager.GetAccessoryList(false);
	
		List<UserDataStructures.Accessory>	list = new List<UserDataStructures.Accessory>();
		// Only accessories this character can equip get a form; with five owned and two equipable,
		// the list shows two.
		for( int i=0; i<accessoryList.Count; i++ )
		{
			if( character.m_Character.IsEquipAccessory(accessoryList[i].m_Accessory) == false)continue;
			list.Add( accessoryList[i] );
		}
		yield return StartCoroutine(SetAccessoryList(list));
		
		UserDataStructures.Accessory accessory = character.GetAccessory();
		if( accessory == null )
		{
			SetEnableButton( (int)eButton.CAMERA, false );
			SetEnableButton( (int)eButton.EJECT, false );
		}
		else
		{
			SetEnableButton( (int)eButton.CAMERA, true );
			SetEnableButton( (int)eButton.EJECT, true );
		}

		// m_Character is set only after the list and buttons are ready, so Equipment and Eject do
		// nothing while loading.
		m_Character = character;
		
		SetCameraType(eCameraType.NORMAL);
		
		Renewal();
	}
	
	protected void SetCameraType( eCameraType type )
	{
		// Repeat requests are ignored; since the field starts as NORMAL, the first NORMAL request
		// does not move the camera.
		if( m_eCameraType == type )return;
		
		switch( type )
		{
		case eCameraType.NORMAL:
			m_Camera_accessory.transform.localPosition = m_vCamera_accessory;
			NGUITools.SetActive( m_Button_camera.transform.FindChild("Label_all").gameObject, false );
			NGUITools.SetActive( m_Button_camera.transform.FindChild("Label_accessory").gameObject, true );
			break;
		case eCameraType.ZOOM:
			// The normal camera position and model rotation are saved before the zoom pose
			// replaces them.
			m_vCamera_accessory = m_Camera_accessory.transform.localPosition;
			m_qRotate = m_Rotation.transform.localRotation;
			// Zoom needs an equipped accessory, since its data supplies the camera position and
			// model rotation.
			UserDataStructures.Accessory accessory = m_Character.GetAccessory();
			m_Camera_accessory.transform.localPosition = accessory.m_Accessory.Camera_accessory_trans;
			m_Rotation.transform.localRotation = accessory.m_Accessory.Anchor_accessory_Rotation_rotate;
			NGUITools.SetActive( m_Button_camera.transform.FindChild("Label_all").gameObject, true );
			NGUITools.SetActive( m_Button_camera.transform.FindChild("Label_accessory").gameObject, false );
			break;
		default:break;
		}
		
		m_eCameraType = type;
	}
	
	/// <summary>
	/// 選択情報の取得
	/// </summary>
	/// <returns>選択した情報</returns>
	public UIAccessoryForm.SelectedInfo GetSelected()
	{
		for( int i=0; i<m_aAccessoryFormList.Count; i++ )
		{
			UIAccessoryForm.SelectedInfo info = m_aAccessoryFormList[i].GetSelected();
			
			if( info != null )
			{
				return info;
			}
		}
		
		return null;
	}
	
	protected void SetEnvironment( bool b )
	{
		NGUITools.SetActive( m_Camera_accessory, b );
		NGUITools.SetActive( m_Anchor_accessory, b );
		// The 3D camera is always the opposite of the accessory view.
		NGUITools.SetActive( m_Camera3D, (b==true)?false:true );
	}
	
	protected override void Callback_SetIn( bool bSkip )
	{
		base.Callback_SetIn(bSkip);
		
		// トップ用キャラを回転度0に戻す.
		m_Rotation.transform.eulerAngles = new Vector3(0, 0, 0);
		m_bViewUIActive = NGUITools.GetActive(m_ViewUI);
		NGUITools.SetActive( m_ViewUI, true );
		
		SetEnvironment(true);
	}
	
	protected override void Callback_SetOut( bool bSkip )
	{
		base.Callback_SetOut(bSkip);
		
		m_UICharacter.UnInitialize();
		
		NGUITools.SetActive( m_ViewUI, m_bViewUIActive );
		
		SetEnvironment(false);
	}
	
	protected override bool Callback_OnClick( int index )
	{
		// The result is false only after the camera button is handled; every other index returns
		// true.
		bool b = true;
		switch( (eButton)index )
		{
		case eButton.CAMERA:
		{
			switch( m_eCameraType )
			{
			case eCameraType.NORMAL:
				SetCameraType(eCameraType.ZOOM);
				break;
			case eCameraType.ZOOM:
				SetCameraType(eCameraType.NORMAL);
				break;
			default:break;
			}
			
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1.0f );
			b = false;
		}break;
		default:break;
		}
		
		return b;
	}
	
	protected override void Callback_OnHold( int index )
	{
		switch( (eButtonHold)index )
		{
		case eButtonHold.TURN_LEFT:
			// Left and right differ only in sign, turning the model about its own Y axis.
			m_Rotation.transform.Rotate(0.0f, ROTATE_SPEED*Time.deltaTime, 0.0f, Space.Self);
			break;
		case eButtonHold.TURN_RIGHT:
			m_Rotation.transform.Rotate(0.0f, ROTATE_SPEED*-Time.deltaTime, 0.0f, Space.Self);
			break;
		}
	}

	protected override void UnInitialize()
	{
		base.UnInitialize();
		
		// Removes the UICharacter component that Setup added to UIRootBottom.
		Destroy(m_UICharacter);
		
		m_Camera_accessory.transform.localPosition = m_vCamera_accessory_Default;
		
		SetEnvironment(false);
	}

	public bool IsClickCameraButton()
	{
		return IsClick((int)eButton.CAMERA);
	}
	
	public bool IsClickEjectButton()
	{
		return IsClick((int)eButton.EJECT);
	}
}
