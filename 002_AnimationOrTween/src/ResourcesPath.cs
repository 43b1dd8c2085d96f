/// <summary>
/// Prefabsのパスを一括管理するクラス
/// </summary>
public class ResourcesPath 
{

	public class Additions
	{
		/// <summary>
		/// This root ends with a slash, as does every root below it, so callers can append a name
		/// with no separator. It is also the only root in this class that begins with Assets/.
		/// </summary>
		public const string Root = "Assets/Resources_Additions/Additions/";
		/// <summary>
		/// Each sub-root is built from Root, so changing Root moves all of them. For example,
		/// ModelsRoot resolves to Assets/Resources_Additions/Additions/Models/.
		/// </summary>
		public const string ModelsRoot = Root + "Models/";
		public const string EffectsRoot = Root + "Effects/";
		public const string EventsRoot = Root + "Events/";
		public const string TextRoot = Root + "Text/";
		public const string UnitsRoot = Root + "Units/";
		
		/// <summary>
		/// The next four roots nest under UnitsRoot. For example, AccessoryIconRoot is
		/// Assets/Resources_Additions/Additions/Units/Accessory/.
		/// </summary>
		public const string AccessoryIconRoot = UnitsRoot + "Accessory/";
		public const string CutinRoot = UnitsRoot + "Cutin/";
		public const string IconRoot = UnitsRoot + "Icon/";
		public const string ItemRoot = UnitsRoot + "Item/";
		/// <summary>
		/// This root sits under EventsRoot, not UnitsRoot:
		/// Assets/Resources_Additions/Additions/Events/GalmetroCards/.
		/// </summary>
		public const string GalmetroCardRoot = EventsRoot + "GalmetroCards/";
		/// <summary>
		/// Repeats the GalmetroCards/ literal instead of building on GalmetroCardRoot, so renaming
		/// that folder means editing both constants. It resolves to
		/// Assets/Resources_Additions/Additions/Events/GalmetroCards/Textures/.
		/// </summary>
		public const string GalmetroCardTexturesRoot = EventsRoot + "GalmetroCards/" + "Textures/";
	}

	/// <summary>
	/// Prefab locations relative to a Prefabs/ root, grouped by screen or feature in nested
	/// classes.
	/// </summary>
	public class Prefabs
	{
		/// <summary>
		/// Every value is const, so other assemblies compile the literal text into themselves.
		/// After changing a value, any code that reads it must be rebuilt.
		/// </summary>
		public const string Root = "Prefabs/";
		/// <summary>
		/// UIRoot resolves to Prefabs/GUI/. The nested classes below write out Prefabs.Root +
		/// "GUI/" instead of using UIRoot, so changing UIRoot alone does not move them.
		/// </summary>
		public const string UIRoot = Root + "GUI/";
		/// <summary>
		/// CharacterRoot and AccessoryRoot share the Prefabs/Models/ branch. For example,
		/// CharacterRoot is Prefabs/Models/Characters/.
		/// </summary>
		public const string CharacterRoot = Root + "Models/Characters/";
		public const string AccessoryRoot = Root + "Models/Accessory/";
		public const string MngRoot = Root + "Manager/";
		public const string BGRoot = Root + "Background/";
		/// <summary>
		/// UnitsRoot and EffectsRoot are likewise not built upon below. The unit and effect
		/// constants repeat the Units/ and Effects/ literals.
		/// </summary>
		public const string UnitsRoot = Root + "Units/";
		public const string EffectsRoot = Root + "Effects/";

		/// <summary>
		/// Prefabs used across screens. Names carry no extension and no trailing slash, so each
		/// constant is one complete path.
		/// </summary>
		public class Common
		{
			/// <summary>
			/// Resolves to Prefabs/GUI/Panel_nowloading, the Root text followed by the GUI folder
			/// and the file name.
			/// </summary>
			public const string PanelNowLoading = Prefabs.Root + "GUI/Panel_nowloading";
			public const string PanelWebViewTop = Prefabs.Root + "GUI/Panel_webview_top";
			/// <summary>
			/// PanelPauseMenu maps to Panel_Menu, so the constant's name does not match its file.
			/// Battle.PanelPauseWindow is a separate prefab, Panel_pause_window.
			/// </summary>
			public const string PanelPauseMenu = Prefabs.Root + "GUI/Panel_Menu";
			public const string PanelBGbase = Prefabs.Root + "GUI/Panel_BGbase";
			/// <summary>
			/// Several file names end in _new while the constant names leave that suffix off. Here
			/// PanelCommonTop is Prefabs/GUI/Panel_Common_top_new.
			/// </summary>
			public const string PanelCommonTop = Prefabs.Root + "GUI/Panel_Common_top_new";
			public const string PanelCommonTopLeft = Prefabs.Root + "GUI/Panel_Common_topleft";
			public const string PanelMenus = Prefabs.Root + "GUI/Panel_menus";
			public const string PanelDialogConfirm = Prefabs.Root + "GUI/Panel_Dialog_Confirm";
			public const string PanelDialogNotice = Prefabs.Root + "GUI/Panel_Dialog_Notice";
			public const string PanelCharacterList = Prefabs.Root + "GUI/Panel_CharacterList_new";
			public const string PanelTeamEdit = Prefabs.Root + "GUI/Panel_TeamEdit";
			public const string PanelCharacterInformation = Prefabs.Root + "GUI/Panel_CharacterInformation_new";
			public const string PanelCharaInfoSkillComboList = Prefabs.Root + "GUI/Panel_CharaInfo_SkillcomboList";
			public const string PanelAccessory = Prefabs.Root + "GUI/Panel_Accessory";
			public const string PanelSelectFriend = Prefabs.Root + "GUI/Panel_selectFriend";
			public const string PanelResultReturn = Prefabs.Root + "GUI/Panel_Result_Return";
			public const string PanelNotices = Prefabs.Root + "GUI/Panel_Notices";
			public const string PanelResultLevelup = Prefabs.Root + "GUI/Panel_Result_Levelup";
			public const string PanelResultSkillLevelup = Prefabs.Root + "GUI/Panel_Result_SkillLevelup";
			public const string PanelAccessoryReturn = Prefabs.Root + "GUI/Panel_Accessory_Return";
			public const string PanelAccessoryLevelup = Prefabs.Root + "GUI/Panel_Accessory_Levelup";
			public const string PanelTransferConfirm = Prefabs.Root + "GUI/Panel_Transfer_Confirm";
			public const string PanelTransferExplain = Prefabs.Root + "GUI/Panel_Transfer_Explain";
			public const string PanelTransferInput = Prefabs.Root + "GUI/Panel_Transfer_Input";
			public const string PanelTransferIssue = Prefabs.Root + "GUI/Panel_Transfer_Issue";
			public const string PanelAgeCheck = Prefabs.Root + "GUI/Panel_Age_Check";
			public const string PanelAgeConfirm = Prefabs.Root + "GUI/Panel_Age_Confirm";
			public const string PanelAgeError = Prefabs.Root + "GUI/Panel_Age_Error";
			public const string PanelAgeInput = Prefabs.Root + "GUI/Panel_Age_Input";
			public const string PanelParentsConfirm = Prefabs.Root + "GUI/Panel_Parents_Confirm";
			public const string PanelBackUpIDConfirm = Prefabs.Root + "GUI/Panel_BackUpID_Confirm";
			public const string PanelMaintenanceDetails = Prefabs.Root + "GUI/Panel_maintenance_Details";
			/// <summary>
			/// Differs from PanelUserNameDialogs only by the _i ending of the file name.
			/// </summary>
			public const string PanelUserNameDialogsi = Prefabs.Root + "GUI/Panel_username_dialogs_i";
			public const string PanelUserNameDialogs = Prefabs.Root + "GUI/Panel_username_dialogs";
			public const string PanelDownLoad = Prefabs.Root + "GUI/Panel_download";
			public const string PanelUseItem = Prefabs.Root + "GUI/Panel_UseItem";
			public const string PanelDialogFirst = Prefabs.Root + "GUI/Panel_Dialog_first";
			public const string PanelGARRIREXCommercialLaw = Prefabs.Root + "GUI/Panel_GARRIREX_commercialLaw";
			public const string PanelGARRIREXSettlementFund = Prefabs.Root + "GUI/Panel_GARRIREX_settlementFund";
			public const string PanelGARRIREXAgreement = Prefabs.Root + "GUI/Panel_GARRIREX_agreement";
			public const string PanelGARRIREXAgreementConfirm = Prefabs.Root + "GUI/Panel_GARRIREX_Agreement_Confirm";
			
			/// <summary>
			/// Accessory and Character are GUI prefabs, while Prefabs.AccessoryRoot and the
			/// Prefabs.Character class point elsewhere. Inside Common, the bare name Character
			/// means this constant, not that class.
			/// </summary>
			public const string Accessory = Prefabs.Root + "GUI/accessory";
			public const string Character = Prefabs.Root + "GUI/character";
			/// <summary>
			/// UnitElement and the suffixed variants below resolve under Prefabs/Units/. For
			/// example, UnitElementBTL is Prefabs/Units/Unit_element_BTL.
			/// </summary>
			public const string UnitElement = Prefabs.Root + "Units/Unit_element";
			
			public const string UnitElement00 = Prefabs.Root + "Units/Unit_element_00";
			public const string UnitElementBTL = Prefabs.Root + "Units/Unit_element_BTL";
			public const string UnitElementBTS = Prefabs.Root + "Units/Unit_element_BTS";
			public const string UnitElementSC = Prefabs.Root + "Units/Unit_element_SC";
			public const string UnitElementCLL = Prefabs.Root + "Units/Unit_element_CLL";
			public const string UnitElementCLS = Prefabs.Root + "Units/Unit_element_CLS";
			public const string UnitElementGC = Prefabs.Root + "Units/Unit_element_GC";
			public const string RareLeader = Prefabs.Root + "Units/Rare_Leader";
			public const string RareSupport = Prefabs.Root + "Units/Rare_Support";
			public const string TeamForm01 = Prefabs.Root + "Units/Team_form_01";
			public const string TeamForm02 = Prefabs.Root + "Units/Team_form_02";
			public const string CharaListForm01 = Prefabs.Root + "Units/CharaList_form_01";
			public const string CharaListForm02 = Prefabs.Root + "Units/CharaList_form_02";
			public const string CharacterForm00 = Prefabs.Root + "Units/Character_form_00";
			public const string CharacterForm01 = Prefabs.Root + "Units/Character_form_01";
			public const string CharacterForm02 = Prefabs.Root + "Units/Character_form_02";
			public const string CharacterForm03 = Prefabs.Root + "Units/Character_form_03";
			public const string FriendForm01 = Prefabs.Root + "Units/Friend_form_01";
			public const string FriendForm02 = Prefabs.Root + "Units/Friend_form_02";
			public const string FriendForm03 = Prefabs.Root + "Units/Friend_form_03";
			public const string SkillComboForm01 = Prefabs.Root + "Units/Skillcombo_form_01";
			public const string SkillComboForm02 = Prefabs.Root + "Units/Skillcombo_form_02";
			public const string ShopForm01 = Prefabs.Root + "Units/Shop_form_01";
			public const string ShopForm02 = Prefabs.Root + "Units/Shop_form_02";
			public const string AccessoryForm01 = Prefabs.Root + "Units/Accessory_form_01";
			public const string NoticeForm01 = Prefabs.Root + "Units/Notice_form_01";
			public const string NoticeForm02 = Prefabs.Root + "Units/Notice_form_02";
			public const string NoticeForm03 = Prefabs.Root + "Units/Notice_form_03";
			public const string NoticeForm04 = Prefabs.Root + "Units/Notice_form_04";
			public const string NoticeForm05 = Prefabs.Root + "Units/Notice_form_05";
			public const string NoticeForm06 = Prefabs.Root + "Units/Notice_form_06";
			public const string UnitStatus00 = Prefabs.Root + "Units/Unit_status_00";
			public const string UnitStatus01 = Prefabs.Root + "Units/Unit_status_01";
			public const string UnitStatus02 = Prefabs.Root + "Units/Unit_status_02";
			public const string UnitStatus03 = Prefabs.Root + "Units/Unit_status_03";
			public const string UnitAccessory = Prefabs.Root + "Units/Unit_Accessory";
			public const string RareAccessory = Prefabs.Root + "Units/Rare_Accessory";
			public const string UnitItem = Prefabs.Root + "Units/Unit_Item";
			
			/// <summary>
			/// The only effect in Common. It resolves to Prefabs/Effects/Eff_tap, the same folder
			/// that EffectsRoot names.
			/// </summary>
			public const string EffTap = Prefabs.Root + "Effects/Eff_tap";
		}

		public class Title
		{
			public const string PanelTitle = Prefabs.Root + "GUI/Panel_Title";
			public const string PanelAdmobBanner = Prefabs.Root + "GUI/Panel_admob_banner";		
		}

		public class BattleResult
		{
			/// <summary>
			/// Resolves to Prefabs/GUI/Panel_Result. The level-up and skill level-up result panels
			/// are kept in Common instead.
			/// </summary>
			public const string Result = Prefabs.Root + "GUI/Panel_Result";
			public const string ResultRankup = Prefabs.Root + "GUI/Panel_Result_Rankup";
			public const string ResultStep = Prefabs.Root + "GUI/Panel_Result_Step";
		}

		public class SelectStage
		{
			/// <summary>
			/// This group mixes GUI panels, Units stage pieces and Effects, all under Prefabs/.
			/// </summary>
			public const string PanelSelectStage = Prefabs.Root + "GUI/Panel_selectstage";
			public const string PanelBuddy = Prefabs.Root + "GUI/Panel_Buddy";
			public const string PanelBuddyApply = Prefabs.Root + "GUI/Panel_Buddy_Apply";
			public const string PanelDeal = Prefabs.Root + "GUI/Panel_Deal";
			public const string PanelEventArea = Prefabs.Root + "GUI/Panel_EventArea";
			public const string PanelEventsBanner = Prefabs.Root + "GUI/Panel_events_banner";
			public const string PanelEventTitle = Prefabs.Root + "GUI/Panel_EventTitle";
			public const string PanelGotoEventMap = Prefabs.Root + "GUI/Panel_gotoeventMap";
			public const string PanelGotoWorldMap = Prefabs.Root + "GUI/Panel_gotoworldMap";
			public const string PanelLoginBonus = Prefabs.Root + "GUI/Panel_LoginBonus";
			public const string PanelRankingResult = Prefabs.Root + "GUI/Panel_Ranking_Result";
			public const string PanelGuerrillaAppear = Prefabs.Root + "GUI/Panel_Guerrilla_Appear";
			public const string WorldMap = Prefabs.Root + "GUI/WorldMap";
			/// <summary>
			/// Maps to Panel_Start_new, again leaving the suffix out of the constant's name.
			/// </summary>
			public const string PanelStart = Prefabs.Root + "GUI/Panel_Start_new";

			public const string StageLock = Prefabs.Root + "Units/StageLock";
			public const string BossStage = Prefabs.Root + "Units/BossStage";
			public const string Stage = Prefabs.Root + "Units/Stage";
			public const string Clouds = Prefabs.Root + "Units/Clouds";
			public const string EventStage = Prefabs.Root + "Units/EventStage";
			public const string GuerrillaStage = Prefabs.Root + "Units/GuerrillaStage";
			/// <summary>
			/// Names one numbered prefab in full, Prefabs/Units/EventArea_0001.
			/// </summary>
			public const string EventArea = Prefabs.Root + "Units/EventArea_0001";
			
			/// <summary>
			/// These two resolve to Prefabs/Effects/Eff_selected and Prefabs/Effects/Eff_stageopen.
			/// </summary>
			public const string EffSelected = Prefabs.Root + "Effects/Eff_selected";
			public const string EffStageOpen = Prefabs.Root + "Effects/Eff_stageopen";
		}

		public class DanceHall
		{
			public const string PanelDanceHall = Prefabs.Root + "GUI/Panel_DanceHall";
			public const string PanelRanking = Prefabs.Root + "GUI/Panel_Ranking";
			public const string PanelRankingEvent = Prefabs.Root + "GUI/Panel_Ranking_Event";
			public const string PanelRankingPay = Prefabs.Root + "GUI/Panel_RankingPay";
			public const string PanelRankingPayEvent = Prefabs.Root + "GUI/Panel_RankingPay_Event";
			public const string PanelSelectBGM = Prefabs.Root + "GUI/Panel_SelectBGM";
			public const string PanelSelectRival = Prefabs.Root + "GUI/Panel_SelectRival";
			public const string PanelDPgasyaConfirm = Prefabs.Root + "GUI/Panel_DPgasya_Confirm";
			public const string PanelDPgasyaBGbase = Prefabs.Root + "GUI/Panel_DPgasyaBGbase";
			public const string PanelEventDanceHallDialog = Prefabs.Root + "GUI/Panel_EventDancehall_Dialog";
			public const string PanelAccessoryDetail = Prefabs.Root + "GUI/Panel_Accessory_Detail";

			public const string RivalForm01 = Prefabs.Root + "Units/Rival_form_01";
			public const string BGMForm01 = Prefabs.Root + "Units/BGM_form_01";
			public const string RankForm01 = Prefabs.Root + "Units/Rank_form_01";
			public const string PayForm00 = Prefabs.Root + "Units/Pay_form_00";
			public const string PayForm01 = Prefabs.Root + "Units/Pay_form_01";
			public const string EquipCharacterForm01 = Prefabs.Root + "Units/EquipCharacter_form_01";

			/// <summary>
			/// Ends at an underscore, so on its own it names no complete prefab. A suffix has to be
			/// appended to Prefabs/Units/DPgasya_ first.
			/// </summary>
			public const string DPgasya = Prefabs.Root + "Units/DPgasya_";
			public const string UnitEverything = Prefabs.Root + "Units/Unit_Everything";
			
		}

		public class Player
		{
			public const string PanelPlayer = Prefabs.Root + "GUI/Panel_Player";
			public const string PanelTopLeft = Prefabs.Root + "GUI/Panel_Player_topleft";
			public const string PanelPlayerInformation = Prefabs.Root + "GUI/Panel_Player_Information";
			public const string PanelFriends = Prefabs.Root + "GUI/Panel_Friends";
			/// <summary>
			/// MissionForm01 below pairs with this panel and resolves to
			/// Prefabs/Units/Mission_form_01.
			/// </summary>
			public const string PanelMissions = Prefabs.Root + "GUI/Panel_Missions";
			public const string PanelMissionsReward = Prefabs.Root + "GUI/Panel_Missions_Reward";
			/// <summary>
			/// Resolves to Prefabs/GUI/Panel_Presents_new.
			/// </summary>
			public const string PanelPresents = Prefabs.Root + "GUI/Panel_Presents_new";
			public const string PanelPresentDetails = Prefabs.Root + "GUI/Panel_Present_Details";

			public const string MissionForm01 = Prefabs.Root + "Units/Mission_form_01";
			public const string PresentForm01 = Prefabs.Root + "Units/Present_form_01";
			public const string ProfileForm01 = Prefabs.Root + "Units/Profile_form_01";
		}

		public class Character
		{
			public const string PanelCharacter = Prefabs.Root + "GUI/Panel_Character";
			/// <summary>
			/// Maps to Panel_SkillcomboList_new, which is a different prefab from
			/// Common.PanelCharaInfoSkillComboList.
			/// </summary>
			public const string PanelSkillComboList = Prefabs.Root + "GUI/Panel_SkillcomboList_new";

			public const string SkillListForm01 = Prefabs.Root + "Units/SkillList_form_01";
			
			public const string PanelCharaReturn = Prefabs.Root + "GUI/Panel_Chara_Return";
			public const string PanelCharaGrow = Prefabs.Root + "GUI/Panel_Chara_Grow";
		}
		
		public class GalmetroCard
		{
			/// <summary>
			/// Resolves to Prefabs/GUI/Panel_GalmetroCard_new.
			/// </summary>
			public const string PanelGalmetroCard = Prefabs.Root + "GUI/Panel_GalmetroCard_new";
			public const string PanelGalmetroCardConfirm = Prefabs.Root + "GUI/Panel_GalmetroCard_Confirm";
			public const string PanelGalmetroBGbase = Prefabs.Root + "GUI/Panel_GalmetroBGbase";
			public const string PanelGalmetroCardResult = Prefabs.Root + "GUI/Panel_GalmetroCardResult";
			public const string PanelGalmetroCardList = Prefabs.Root + "GUI/Panel_GalmetroCard_List";

			/// <summary>
			/// GetCardMotion and GetCard both end at an underscore, so each needs a suffix
			/// appended. The text of GetCard, Prefabs/Units/GetCard_, is also the start of
			/// Prefabs/Units/GetCard_motion_.
			/// </summary>
			public const string GetCardMotion = Prefabs.Root + "Units/GetCard_motion_";
			public const string GetCard = Prefabs.Root + "Units/GetCard_";
			public const string GalmetroCardGetForm01 = Prefabs.Root + "Units/GalmetroCard_Get_form_01";
			public const string GalmetroCardGetForm02 = Prefabs.Root + "Units/GalmetroCard_Get_form_02";
			public const string GalmetroCardGetForm03 = Prefabs.Root + "Units/GalmetroCard_Get_form_03";
			public const string GalmetroCardGetForm04 = Prefabs.Root + "Units/GalmetroCard_Get_form_04";
		}

		public class Shop
		{
		}

		/// <summary>
		/// Inside Prefabs and its nested classes, the bare name System refers to this class. Code
		/// placed there must write global::System to reach the System namespace.
		/// </summary>
		public class System
		{
			public const string PanelSystems = Prefabs.Root + "GUI/Panel_Systems";
			public const string PanelSetting = Prefabs.Root + "GUI/Panel_Setting";
			public const string PanelCredit = Prefabs.Root + "GUI/Panel_Credit";
			public const string PanelBuyConfirm = Prefabs.Root + "GUI/Panel_Buy_Confirm";

			/// <summary>
			/// Resolves to Prefabs/Units/Buy_form_01.
			/// </summary>
			public const string BuyForm01 = Prefabs.Root + "Units/Buy_form_01";
		}

		public class Battle
		{
			/// <summary>
			/// These three Panel_main prefabs write top in lowercase but Center and Bottom
			/// capitalised. The strings are used exactly as written.
			/// </summary>
			public const string PanelMainTop = Prefabs.Root + "GUI/Panel_main_top";
			public const string PanelMainCenter = Prefabs.Root + "GUI/Panel_main_Center";
			public const string PanelMainBottom = Prefabs.Root + "GUI/Panel_main_Bottom";
			public const string PanelMainBottomDamages = Prefabs.Root + "GUI/Panel_main_Bottom_damages";
			public const string PanelJudgement = Prefabs.Root + "GUI/Panel_Judgement";
			public const string PanelCutin = Prefabs.Root + "GUI/Panel_Cutin";
			public const string PanelCutinCenter = Prefabs.Root + "GUI/Panel_Cutin_Center";
			public const string PanelVS = Prefabs.Root + "GUI/Panel_VS";
			public const string PanelSpecialMove = Prefabs.Root + "GUI/Panel_SpecialMove";
			public const string PanelSkip = Prefabs.Root + "GUI/Panel_Skip";
			public const string PanelContinue = Prefabs.Root + "GUI/Panel_continue_window";
			public const string PanelContinueCutIn = Prefabs.Root + "GUI/Panel_continue_cutin";
			public const string PanelPauseWindow = Prefabs.Root + "GUI/Panel_pause_window";
			public const string PanelShutter = Prefabs.Root + "GUI/Panel_shutter";

			/// <summary>
			/// These resolve under Prefabs/GUI/, not Units. For example, TransDamageCombo is
			/// Prefabs/GUI/Trans_Damage_Combo.
			/// </summary>
			public const string TransSpeedBonus = Prefabs.Root + "GUI/Trans_Speed_Bonus";
			public const string TransDamage00 = Prefabs.Root + "GUI/Trans_Damage_00";
			public const string TransDamageCombo = Prefabs.Root + "GUI/Trans_Damage_Combo";
			public const string TransDamagePerfect = Prefabs.Root + "GUI/Trans_Damage_Perfect";
			public const string SupportSkillName = Prefabs.Root + "GUI/SupportSkill_Name";

			/// <summary>
			/// The only Units entry in Battle: Prefabs/Units/Friend_Attack.
			/// </summary>
			public const string FriendAttack = Prefabs.Root + "Units/Friend_Attack";
		}

		public class Tutorial
		{
			/// <summary>
			/// Equals CharacterRoot + "Cha_Tutorial" but is written out, so it does not follow a
			/// change to CharacterRoot. It resolves to Prefabs/Models/Characters/Cha_Tutorial.
			/// </summary>
			public const string ChaTutorial = Prefabs.Root + "Models/Characters/Cha_Tutorial";
			
			public const string PanelTutorials = Prefabs.Root + "GUI/Panel_Tutorials";
			/// <summary>
			/// The file name spells GalmeTro with a capital T, unlike the Galmetro spelling used
			/// elsewhere in this class.
			/// </summary>
			public const string PGalmetroTutorials0001 = Prefabs.Root + "GUI/P_GalmeTroTutorials_0001";

			public const string TutorialFinger = Prefabs.Root + "Units/Tutorial_finger";
		}
	}

	/// <summary>
	/// Text paths under their own Text/ root, which is unrelated to Additions.TextRoot. Tips
	/// resolves to Text/Tips and Version to Text/Version.
	/// </summary>
	public class Text
	{
		public const string Root = "Text/";

		public const string Tips = Text.Root + "Tips";
		public const string DialogContain = Text.Root + "DialogContain";

		public const string Version = Text.Root + "Version";
	}

	/// <summary>
	/// GUI.Root is GUI/, which is separate from Prefabs.UIRoot (Prefabs/GUI/).
	/// </summary>
	public class GUI
	{
		public const string Root = "GUI/";

		public const string TexturesRoot = GUI.Root + "Textures/";

		public class Textures
		{
			/// <summary>
			/// Built on TexturesRoot, so CardTopBGRare is GUI/Textures/cardtop_bg_rare.
			/// </summary>
			public const string CardTopBGRare = GUI.TexturesRoot + "cardtop_bg_rare";
			public const string CardTopBGEvent = GUI.TexturesRoot + "cardtop_bg_event";
		}
	}	  

	/// <summary>
	/// Motion folders under a Models/ root, separate from Prefabs.CharacterRoot. MotionsRoot
	/// resolves to Models/Characters/Motions/.
	/// </summary>
	public class Models
	{
		public const string Root = "Models/";

		public const string MotionsRoot = Models.Root + "Characters/Motions/";
		/// <summary>
		/// MotionsBaseRoot and MotionsPhysxRoot repeat the Motions path instead of building on
		/// MotionsRoot. For example, MotionsBaseRoot is Models/Characters/Motions/Base/.
		/// </summary>
		public const string MotionsBaseRoot = Models.Root + "Characters/Motions/Base/";
		public const string MotionsPhysxRoot = Models.Root + "Characters/Motions/Physx/";
	}
}
