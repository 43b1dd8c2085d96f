/*
 * Keeps one component on the scene's game object that builds, holds and tears down every UI panel
 * of the card screen, and exposes each panel through a static property. CreateInstance must run
 * first, then the Initialize coroutine, which fills in the scene reference that every Create*
 * coroutine needs. Each Create* coroutine replaces its panel with a freshly initialized one and
 * leaves it hidden. UnInitialize destroys the panels and clears the singleton so the next scene
 * can build a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalmetroCardGlobalInterface : BaseMonoBehaviour
{
	/// <summary>
	/// Set only by CreateInstance and cleared only by UnInitialize; the static panel properties
	/// below read through it and throw a NullReferenceException when it is null.
	/// </summary>
	private static GalmetroCardGlobalInterface instance = null;

	public static GalmetroCardGlobalInterface Instance { get { return instance; } }


	/// <summary>
	/// A second call while an instance exists does nothing, so the component is never added twice
	/// to one scene.
	/// </summary>
	public static void CreateInstance( SceneBase scene )
	{
		if( instance == null )
		{
			instance = scene.gameObject.AddComponent<GalmetroCardGlobalInterface>();
			if( instance == null )
			{
				Debug.LogError("GalmetroCardGlobalInterface Instance Error");
			}
		}
	}

	/// <summary>
	/// Assigned at the very end of Initialize, so calling any Create* coroutine before Initialize
	/// has finished dereferences null.
	/// </summary>
	private SceneBase m_Scene;

	private UIBGbase m_BGbase;
	private UICommonTopLeft m_CommonTopLeft;
	private UICharacterInformation m_CharacterInformation;
	private UICharaInfoSkillComboList m_CharaInfoSkillComboList;
	private UIResultReturn m_ResultReturn;
	private UIResultLevelup m_ResultLevelup;
	private UIResultSkillLevelup m_ResultSkillLevelup;
	private UIDialogFirst m_DialogFirst;
	private GalmetroCardUIGalmetroCard m_GalmetroCard;
	private GalmetroCardUIGalmetroCardConfirm m_GalmetroCardConfirm;
	private GalmetroCardUIGalmetroBGbase m_GalmetroBGbase;
	private GalmetroCardUIGalmetroCardResult m_GalmetroCardResult; 
	private GalmetroCardUIGalmetroCardList m_GalmetroCardList;

	/// <summary>
	/// These pass-throughs return null for a panel that has not been created yet or was replaced,
	/// so callers should not cache them across Create* calls.
	/// </summary>
	public static UIBGbase BGbase					{ get{ return Instance.m_BGbase; } }
	public static UICommonTopLeft CommonTopLeft		{ get{ return Instance.m_CommonTopLeft; } }
	public static UICharacterInformation CharacterInformation		{ get{ return Instance.m_CharacterInformation; } }
	public static UICharaInfoSkillComboList CharaInfoSkillComboList	{ get{ return Instance.m_CharaInfoSkillComboList; } }
	public static UIResultReturn ResultReturn		{ get{ return Instance.m_ResultReturn; } }
	public static UIResultLevelup ResultLevelup		{ get{ return Instance.m_ResultLevelup; } }
	public static UIResultSkillLevelup ResultSkillLevelup	{ get{ return Instance.m_ResultSkillLevelup; } }
	public static UIDialogFirst DialogFirst			{ get{ return Instance.m_DialogFirst; } }
	public static GalmetroCardUIGalmetroCard GalmetroCard	{ get{ return Instance.m_GalmetroCard; } }
	public static GalmetroCardUIGalmetroCardConfirm GalmetroCardConfirm	{ get{ return Instance.m_GalmetroCardConfirm; } }
	public static GalmetroCardUIGalmetroBGbase GalmetroBGbase	{ get{ return Instance.m_GalmetroBGbase; } }
	public static GalmetroCardUIGalmetroCardResult GalmetroCardResult	{ get{ return Instance.m_GalmetroCardResult; } }
	public static GalmetroCardUIGalmetroCardList GalmetroCardList	{ get{ return Instance.m_GalmetroCardList; } }
	
	/// <summary>
	/// Must be started as a coroutine on this component; each panel is awaited in turn, so later
	/// panels are added only after earlier ones finish initializing.
	/// </summary>
	public IEnumerator Initialize( SceneBase scene )
	{
		// Copies the coin and event data into fields of the user card data once, so the branches
		// below test those fields instead of calling the getters again.
		UserDataStructures.GalmetroCard vivrecard = UserDataManager.GetGalmetroCard();
		vivrecard.m_Berry = vivrecard.GetBerry();
		vivrecard.m_Coin = vivrecard.GetCoin();
		vivrecard.m_Event = vivrecard.GetEvent();

		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
		yield return StartCoroutine( m_BGbase.Initialize() );
		// The background is shown as soon as it is initialized, before the card panel starts
		// loading.
		m_BGbase.SetIn( false );

		m_CommonTopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine( m_CommonTopLeft.Initialize() );

		m_GalmetroCard = scene.gameObject.AddComponent<GalmetroCardUIGalmetroCard>();
		yield return StartCoroutine( m_GalmetroCard.Initialize() );

		// In the tutorial, the leader list is built from the tutorial script's drawing table
		// rather than from the user's coin or event data.
		if( TutorialManager.IsTutorial() )
		{
			ResourceCSV csv = TutorialManager.ScriptParser.GetCommandList().GetGalmetroCardDrawing().m_DrawingCSV;
			List<UserDataStructures.GalmetroCard.LeaderCharacter> leaderList = new List<UserDataStructures.GalmetroCard.LeaderCharacter>();
			// Worked case: with three rows where two have "○" in column 3 and one of those has an
			// unknown ID in column 0, the list ends up with one leader.
			int row = csv.GetRowNumber();
			for( int i = 0; i < row; i++ )
			{
				string change = csv.GetString( 3, i );
				if( change != "○" ) continue;

				UserDataStructures.Character character = new UserDataStructures.Character();
				// Column 0 holds the ID looked up in the parameter tables; unknown IDs are
				// skipped, not added as empty entries.
				character.m_Character = ParameterManager.Instance.GetCharacter( csv.GetInteger( 0, i ) );
				if( character.m_Character == null ) continue;

				// The status is computed at the character's maximum level, and its required
				// experience is fed to the character before attack and hit points are read.
				ParameterStructures.Status status = new ParameterStructures.Status();
				status.InitializeFromLevel( character.m_Character.MAX_lv, character.m_Character.status_table );
				character.SetExperience( status.required_experience );

				UserDataStructures.GalmetroCard.LeaderCharacter leader = new UserDataStructures.GalmetroCard.LeaderCharacter();
				leader.m_iCharacterID		= character.m_Character.charaID;
				leader.m_iMaxLevel			= character.m_Character.MAX_lv;
				// Attack and hit points are taken from the character after SetExperience, so they
				// reflect the max-level experience, not a fresh character's values.
				leader.m_iMaxAttack			= character.m_iAttack.Value;
				leader.m_iMaxHitPoint		= character.m_iHitPoint.Value;
				leaderList.Add( leader );
			}
			// The tutorial path always ends on the rare screen and fills no support list.
			yield return StartCoroutine( m_GalmetroCard.SetLeaderCharacterListTutorial(leaderList) );
			m_GalmetroCard.SetScreen( GalmetroCardUIGalmetroCard.eScreen.RARE );
		}
		else
		{
			// Either list may be absent; with neither, no list is set and SetScreen is not called.
			if( vivrecard.m_Coin != null )
			{
				yield return StartCoroutine( m_GalmetroCard.SetSupportCharacterListRare( vivrecard.m_Coin.m_aSupportList ) );
				yield return StartCoroutine( m_GalmetroCard.SetLeaderCharacterListRare( vivrecard.m_Coin.m_aLeaderList ) );
				m_GalmetroCard.SetScreen( GalmetroCardUIGalmetroCard.eScreen.RARE );
			}
			// Runs after the coin branch, so when both exist the screen ends on the event view.
			if( vivrecard.m_Event != null )
			{
				yield return StartCoroutine( m_GalmetroCard.SetSupportCharacterListEvent( vivrecard.m_Event.m_aSupportList ) );
				yield return StartCoroutine( m_GalmetroCard.SetLeaderCharacterListEvent( vivrecard.m_Event.m_aLeaderList ) );
				m_GalmetroCard.SetScreen( GalmetroCardUIGalmetroCard.eScreen.EVENT );
			}
		}

		m_GalmetroCardConfirm = scene.gameObject.AddComponent<GalmetroCardUIGalmetroCardConfirm>();
		yield return StartCoroutine( m_GalmetroCardConfirm.Initialize() );
		
		m_GalmetroBGbase = scene.gameObject.AddComponent<GalmetroCardUIGalmetroBGbase>();
		yield return StartCoroutine( m_GalmetroBGbase.Initialize() );
		
		m_Scene = scene;
		yield break;
	}

	/// <summary>
	/// Each Create* coroutine follows one pattern: destroy the old component, add a new one,
	/// initialize it, pass its data, wait a frame, then call SetIn(false).
	/// </summary>
	public IEnumerator CreateResultReturn( UserDataStructures.Character character )
	{
		GameObject.Destroy( m_ResultReturn );

		m_ResultReturn = m_Scene.gameObject.AddComponent<UIResultReturn>();
		yield return StartCoroutine( m_ResultReturn.Initialize() );
		yield return StartCoroutine( m_ResultReturn.SetCharacter( character ) );
		// Waits one frame after setting the data and before SetIn is called.
		yield return null;
		m_ResultReturn.SetIn( false );
		yield break;
	}

	public IEnumerator CreateResultLevelup( UserDataStructures.Character character, UIResultLevelup.OldValue oldvalue )
	{
		GameObject.Destroy( m_ResultLevelup );

		m_ResultLevelup = m_Scene.gameObject.AddComponent<UIResultLevelup>();
		yield return StartCoroutine( m_ResultLevelup.Initialize() );
		yield return StartCoroutine( m_ResultLevelup.SetCharacter( character, oldvalue ) );
		yield return null;
		m_ResultLevelup.SetIn( false );
		yield break;
	}

	public IEnumerator CreateResultSkillLevelup( UserDataStructures.Character character, UIResultSkillLevelup.OldValue oldvalue )
	{
		GameObject.Destroy( m_ResultSkillLevelup );

		m_ResultSkillLevelup = m_Scene.gameObject.AddComponent<UIResultSkillLevelup>();
		yield return StartCoroutine( m_ResultSkillLevelup.Initialize() );
		yield return StartCoroutine( m_ResultSkillLevelup.SetCharacter( character, oldvalue ) );
		yield return null;
		m_ResultSkillLevelup.SetIn( false );
		yield break;
	}

	/// <summary>
	/// Same pattern as the other Create* coroutines, with an extra SetStart call after SetIn.
	/// </summary>
	public IEnumerator CreateGalmetroCardResult( List<GalmetroCardUIGalmetroCardResult.ResultInfo> list )
	{
		GameObject.Destroy( m_GalmetroCardResult );

		m_GalmetroCardResult = m_Scene.gameObject.AddComponent<GalmetroCardUIGalmetroCardResult>();
		yield return StartCoroutine( m_GalmetroCardResult.Initialize() );
		yield return StartCoroutine( m_GalmetroCardResult.SetResult( list ) );
		yield return null;
		m_GalmetroCardResult.SetIn( false );
		m_GalmetroCardResult.SetStart();
		yield break;
	}

	public IEnumerator CreateCharacterInformation( UserDataStructures.Character character, bool bNew=false )
	{
		GameObject.Destroy( m_CharacterInformation );
		
		m_CharacterInformation = m_Scene.gameObject.AddComponent<UICharacterInformation>();
		yield return StartCoroutine( m_CharacterInformation.Initialize() );
		yield return StartCoroutine( m_CharacterInformation.SetCharacter( character, bNew ) );
		yield return null;
		m_CharacterInformation.SetIn( false );
		yield break;
	}

	/// <summary>
	/// Unlike the other panels, the dialog is kept and reused: it is initialized only the first
	/// time, and later calls just change its message.
	/// </summary>
	public IEnumerator CreateDialogFirst( int subtitle_id, int contents_id )
	{
		if( m_DialogFirst==null )
		{
			m_DialogFirst = m_Scene.gameObject.AddComponent<UIDialogFirst>();
			yield return StartCoroutine( m_DialogFirst.Initialize() );
		}
		m_DialogFirst.SetMessage( subtitle_id, contents_id );
		yield return null;
		m_DialogFirst.SetIn( false );
		yield break;
	}

	public IEnumerator CreateCharaInfoSkillComboList( UserDataStructures.Character character )
	{
		GameObject.Destroy( m_CharaInfoSkillComboList );

		m_CharaInfoSkillComboList = m_Scene.gameObject.AddComponent<UICharaInfoSkillComboList>();
		yield return StartCoroutine( m_CharaInfoSkillComboList.Initialize() );
		yield return StartCoroutine( m_CharaInfoSkillComboList.SetCharacter( character ) );
		yield return null;
		m_CharaInfoSkillComboList.SetIn( false );
		yield break;
	}

	/// <summary>
	/// The rare and normal lists are passed through to SetGetList together, in that order.
	/// </summary>
	public IEnumerator CreateGalmetroCardList( List<UserDataStructures.GalmetroCard.GetInfo> rareList, List<UserDataStructures.GalmetroCard.GetInfo> normalList )
	{
		GameObject.Destroy( m_GalmetroCardList );
		
		m_GalmetroCardList = m_Scene.gameObject.AddComponent<GalmetroCardUIGalmetroCardList>();
		yield return StartCoroutine( m_GalmetroCardList.Initialize() );
		yield return StartCoroutine( m_GalmetroCardList.SetGetList( rareList, normalList ) );
		yield return null;
		m_GalmetroCardList.SetIn( false );
		yield break;
	}

	/// <summary>
	/// Unity's Destroy defers removal to the end of the frame, so most panels still exist until
	/// then.
	/// </summary>
	public void UnInitialize()
	{
		GameObject.Destroy( m_BGbase );
		GameObject.Destroy( m_CommonTopLeft );
		GameObject.Destroy( m_ResultReturn );
		GameObject.Destroy( m_ResultLevelup );
		GameObject.Destroy( m_ResultSkillLevelup );
		GameObject.Destroy( m_DialogFirst );
		GameObject.Destroy( m_GalmetroCardConfirm );
		GameObject.Destroy( m_GalmetroBGbase );
		GameObject.Destroy( m_GalmetroCardResult );
		GameObject.Destroy( m_CharaInfoSkillComboList );
		GameObject.Destroy( m_GalmetroCardList );

		// These two components are removed at once with DestroyImmediate, rather than at the end
		// of the frame like the rest.
		GameObject.DestroyImmediate( m_CharacterInformation );
		GameObject.DestroyImmediate( m_GalmetroCard );
		
		// Clearing the instance lets CreateInstance build a new component; after this the static
		// properties throw until it does.
		instance = null;
	}
}
