/*
 * Turns rows of the game's parameter tables into typed objects. Each nested row class pairs an
 * eColumn enum, whose values are zero-based column indexes, with public fields and an Initialize
 * method. That method finds the row whose key column equals the requested key's text through
 * ParameterManager.Instance.FindRowString, then reads each column with GetString, GetInteger,
 * GetFloat or GetLong. Text labels in cells are converted by the static StringTo helpers at the
 * top, and display text is held in Message objects that load from separate message tables.
 * Initializers return false before assigning anything when the key is missing, so a failed call
 * leaves earlier field values in place.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ParameterStructures
{
	#region Define Enum

	/// <summary>
	/// Maps an element label from a table cell to Constant.eElement. An empty string returns
	/// INVALID at once and logs nothing. A label that matches none of the six cases, null included,
	/// falls to default, logs a warning and also yields INVALID. The first label maps to
	/// eElement.MIN, so code testing for that element has to compare against MIN.
	/// </summary>
	public static Constant.eElement StringToElement( string str )
	{
		if( str == string.Empty ){ return Constant.eElement.INVALID; }

		Constant.eElement ret = Constant.eElement.INVALID;

		switch( str ){
		case "火"	: ret = Constant.eElement.MIN;			break;
		case "雷"	: ret = Constant.eElement.THUNDER;		break;
		case "水"	: ret = Constant.eElement.WATER;		break;
		case "物理"	: ret = Constant.eElement.PHYSICS;		break;
		case "光"	: ret = Constant.eElement.LIGHT;		break;
		case "闇"	: ret = Constant.eElement.DARKNESS;		break;
		default		: Debug.LogWarning( str + " is not found." );	break;
		}
		
		return ret;
	}

	/// <summary>
	/// Builds a flag set by substring search rather than exact match, so one cell can carry several
	/// kinds. Text that contains both the first and second keywords yields ATTACK | RECOVER. The
	/// order of the three checks doesn't matter, because each one only ORs in its own bit. Text
	/// with none of the keywords returns NONE, and a null string throws NullReferenceException from
	/// IndexOf.
	/// </summary>
	public static Constant.eSkillSort StringToSkillSort( string str )
	{
		Constant.eSkillSort	ret = Constant.eSkillSort.NONE;

		if( str.IndexOf("攻撃") >= 0 ){
			ret |= Constant.eSkillSort.ATTACK;
		}
		if( str.IndexOf("回復") >= 0 ){
			ret |= Constant.eSkillSort.RECOVER;
		}
		if( str.IndexOf("補助") >= 0 ){
			ret |= Constant.eSkillSort.SUPPORT;
		}

		return ret;
	}

	/// <summary>
	/// Exact, case-sensitive match on three labels. Unknown text, including an empty cell, silently
	/// returns MYSELF, the same value as the first label. Unlike StringToElement, it logs no
	/// warning.
	/// </summary>
	public static Constant.eWho StringToWho( string str )
	{
		Constant.eWho ret = Constant.eWho.MYSELF;

		switch( str ){
		case "自分"	: ret = Constant.eWho.MYSELF;	break;
		case "相手"	: ret = Constant.eWho.RIVAL;	break;
		case "全員"	: ret = Constant.eWho.ALL;		break;
		}

		return ret;
	}

	/// <summary>
	/// Exact match, so the letter case of the UP and DOWN suffixes must agree with the cell. Any
	/// other text gives NONE, and SpecialSkill.GetConditionIndex then maps that to
	/// eConditionIndex.NONE.
	/// </summary>
	public static Constant.eSkillResult StringToSkillResult( string str )
	{
		Constant.eSkillResult ret = Constant.eSkillResult.NONE;

		switch( str ){
		case "攻撃力UP"		: ret = Constant.eSkillResult.ATTACK_UP;		break;
		case "攻撃力DOWN"	: ret = Constant.eSkillResult.ATTACK_DOWN;		break;
		case "ダメージUP"	: ret = Constant.eSkillResult.DAMAGE_UP;		break;
		case "ダメージDOWN"	: ret = Constant.eSkillResult.DAMAGE_DOWN;		break;
		case "属性UP"		: ret = Constant.eSkillResult.ELEMENT_UP;		break;
		case "属性無効"		: ret = Constant.eSkillResult.ELEMENT_INVALID;	break;
		}

		return ret;
	}

	/// <summary>
	/// True only when the cell is exactly the single marker character. An empty cell, surrounding
	/// spaces or any other text all give false, so a non-leader row can simply leave the column
	/// blank.
	/// </summary>
	public static bool StringToLeaderFlag( string str )
	{
		bool ret = false;

		if( str == "●" ){
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Only the three lower-case letters match. Anything else, upper-case letters and empty text
	/// included, gives eMotionType.M, the same result as "m".
	/// </summary>
	public static Constant.eMotionType StringToMotionType( string str )
	{
		Constant.eMotionType ret = Constant.eMotionType.M;

		switch( str ){
		case "m"	: ret = Constant.eMotionType.M;		break;
		case "w"	: ret = Constant.eMotionType.W;		break;
		case "c"	: ret = Constant.eMotionType.C;		break;
		}

		return ret;
	}

	/// <summary>
	/// Upper-case single letters only. Unknown or empty text falls back to eModelSize.S, the same
	/// result as "S".
	/// </summary>
	public static Constant.eModelSize StringToModelSize( string str )
	{
		Constant.eModelSize ret = Constant.eModelSize.S;

		switch( str ){
		case "S"	: ret = Constant.eModelSize.S;		break;
		case "M"	: ret = Constant.eModelSize.M;		break;
		case "L"	: ret = Constant.eModelSize.L;		break;
		case "O"	: ret = Constant.eModelSize.O;		break;
		}

		return ret;
	}

	/// <summary>
	/// Splits str on a separator and keeps only the pieces that parse as int, in their original
	/// order. For example, "3/x/7" with "/" gives [3, 7], and an empty cell gives an empty list
	/// rather than null. A null str throws NullReferenceException from Split.
	/// </summary>
	public static List< int > StringToIntegerList( string str, string divide )
	{
		// Only the first character of divide is used as the separator. A longer divide such as
		// "--" splits on '-' alone, and an empty divide throws IndexOutOfRangeException.
		string[] text		= str.Split( divide[0] );
		List< int >	array	= new List< int >();

		for( int i = 0; i < text.Length; ++ i ){
			int num = 0;
			// Pieces that fail to parse are dropped rather than stored as 0, such as the empty
			// middle of "3//7" or text with spaces that int.TryParse rejects. The list can
			// therefore be shorter than the number of separators plus one, and callers that need a
			// fixed count must check Count.
			if( int.TryParse( text[i], out num ) ){
				array.Add( num );
			}
		}

		return array;
	}

	/// <summary>
	/// Exact lower-case match on four keys. Unknown text gives CHARACTER, which
	/// DanceHall.CheckLimit then treats as a check of the character number.
	/// </summary>
	public static Constant.eEventDanceHallLimit StringToEventDanceHallLimit( string str )
	{
		Constant.eEventDanceHallLimit ret = Constant.eEventDanceHallLimit.CHARACTER;

		switch( str ){
		case "character" :	ret = Constant.eEventDanceHallLimit.CHARACTER;	break;
		case "element" : 	ret = Constant.eEventDanceHallLimit.ELEMENT;	break;
		case "belong" : 	ret = Constant.eEventDanceHallLimit.BELONG;		break;
		case "bgm" :		ret = Constant.eEventDanceHallLimit.BGM;		break;
		}

		return ret;
	}

	/// <summary>
	/// Cell text differs from the enum names: "DayStage" maps to DAYS and "Stage" to NORMAL.
	/// Unknown text also gives NORMAL.
	/// </summary>
	public static Stage.eType StringToStageType( string str )
	{
		Stage.eType ret = Stage.eType.NORMAL;

		switch( str ){
		case "Stage"	: ret = Stage.eType.NORMAL;		break;
		case "DayStage"	: ret = Stage.eType.DAYS;		break;
		case "Guerrilla": ret = Stage.eType.GUERRILLA;	break;
		}
		
		return ret;
	}

	/// <summary>
	/// Lower-case keys only, so "Easy" or "HARD" fall back to NORMAL.
	/// </summary>
	public static Stage.eDifficulty StringToStageDifficulty( string str )
	{
		Stage.eDifficulty ret = Stage.eDifficulty.NORMAL;

		switch( str ){
		case "easy"		: ret = Stage.eDifficulty.EASY;		break;
		case "normal"	: ret = Stage.eDifficulty.NORMAL;	break;
		case "hard"		: ret = Stage.eDifficulty.HARD;		break;
		}
		
		return ret;
	}

	/// <summary>
	/// The last case matches a full-width question mark, so an ASCII '?' in the cell does not match
	/// and falls back to MAN, the same as unknown or empty text.
	/// </summary>
	public static Constant.eGender StringToGender( string str )
	{
		Constant.eGender ret = Constant.eGender.MAN;

		switch( str ){
		case "男"		: ret = Constant.eGender.MAN;		break;
		case "女"		: ret = Constant.eGender.WOMAN;		break;
		case "オカマ"	: ret = Constant.eGender.TWINKIE;	break;
		case "？"		: ret = Constant.eGender.UNKNOWN;	break;
		}
		
		return ret;
	}

	/// <summary>
	/// Exact match on three labels. Anything else, an empty cell included, gives NONE.
	/// </summary>
	public static Constant.eDevilFruit StringToDevilFruit( string str )
	{
		Constant.eDevilFruit ret = Constant.eDevilFruit.NONE;

		switch( str ){
		case "自然系"		: ret = Constant.eDevilFruit.LOGIA;			break;
		case "動物系"		: ret = Constant.eDevilFruit.ZOAN;			break;
		case "超人系"		: ret = Constant.eDevilFruit.PARAMECIA;		break;
		}

		return ret;
	}

	/// <summary>
	/// Only the second label gives true. The first label produces the same false as the default, so
	/// any other text also reads as false.
	/// </summary>
	public static bool StringToHAKI( string str )
	{
		bool ret = false;
		
		switch( str ){
		case "覇気なし"	: ret = false;		break;
		case "覇気あり"	: ret = true;		break;
		}

		return ret;
	}

	/// <summary>
	/// Exact match matters here, because the false label begins with the true label. Switching to a
	/// substring test such as the one in StringToSkillSort would turn the false label into true.
	/// </summary>
	public static bool StringToKairouseki( string str )
	{
		bool ret = false;

		switch( str ){
		case "装備なし"	: ret = false;		break;
		case "装備"		: ret = true;		break;
		}

		return ret;
	}

	/// <summary>
	/// Keys must match exactly, including the space and percent sign in the stamina keys and the
	/// capitals in "DP". Anything else gives NONE, which Item.IsStaminaRecoverItem and
	/// CalcStaminaRecover treat as a non-stamina item.
	/// </summary>
	public static Constant.eItemType StringToItemType( string str )
	{
		Constant.eItemType ret = Constant.eItemType.NONE;

		switch( str ){
		case "coin"			: ret = Constant.eItemType.COIN;			break;
		case "berry"		: ret = Constant.eItemType.BERRY;			break;
		case "power"		: ret = Constant.eItemType.POWER;			break;
		case "ticket"		: ret = Constant.eItemType.TICKET;			break;
		case "chara box"	: ret = Constant.eItemType.CHARA_BOX;		break;
		case "DP"			: ret = Constant.eItemType.DP;				break;
		case "stamina 25%"	: ret = Constant.eItemType.STAMINA_25;		break;
		case "stamina 50%"	: ret = Constant.eItemType.STAMINA_50;		break;
		case "stamina 75%"	: ret = Constant.eItemType.STAMINA_75;		break;
		case "stamina 100%"	: ret = Constant.eItemType.STAMINA_100;		break;
		case "character"	: ret = Constant.eItemType.CHARACTER;		break;
		case "accessory"	: ret = Constant.eItemType.ACCESSORY;		break;
		}
		return ret;
	}

	/// <summary>
	/// An empty cell silently means NORMAL. Unknown text also gives NORMAL but logs a warning
	/// first, so a warning here points to a typo in the table rather than a blank.
	/// </summary>
	public static Constant.eMissionType StringToMissionType( string str )
	{
		if( str == string.Empty ){ return Constant.eMissionType.NORMAL; }

		Constant.eMissionType ret = Constant.eMissionType.NORMAL;

		switch( str ){
		case "通常"			: ret = Constant.eMissionType.NORMAL;	break;
		case "デイリー"		: ret = Constant.eMissionType.DAILY;	break;
		case "ウィークリー"	: ret = Constant.eMissionType.WEEKLY;	break;
		default				: Debug.LogWarning( str + " is not found." );	break;
		}
		
		return ret;
	}

	#endregion

	#region Define Structures

	/// <summary>
	/// Common base for most row classes; it holds only the switch for warnings on a missing key.
	/// MayaCamera, Mission, WorldMap and Message don't derive from it.
	/// </summary>
	public abstract class Base
	{
		/// <summary>
		/// Defaults to true. Only Accessory, Area, BattleCamera and DanceHallGhost check it before
		/// logging a missing key; every other initializer logs regardless. Setting it to false
		/// before the call silences the warning, but the call still returns false.
		/// </summary>
		public bool m_bErrorLog = true;
	};

	/// <summary>
	/// Row of the ACCESSORY table: ID, icon and model names, two display messages, rarity, numeric
	/// stat and cost columns, a camera offset and an anchor rotation.
	/// </summary>
	public class Accessory : Base
	{
		/// <summary>
		/// Values are column positions in the sheet, from ACCESSORYID at 0 to
		/// ANCHOR_ACCESSORY_ROTATION_ROTATE_Z at 22, with NUM at 23 as the count. Adding a sheet
		/// column means inserting a member at the same position, which shifts every later index.
		/// </summary>
		public enum eColumn
		{
			ACCESSORYID = 0,
			ICON,
			MODEL,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			RARE,
			MAX_ACCESSORYLV,
			LV1_ATTACK_UP,
			LV_PLUS_ATTACK_UP,
			LV1_HP_UP,
			LV_PLUS_HP_UP,
			LV1_PERFECT_UP,
			LV_PLUS_PERFECT_UP,
			LV1_SPECIAL_SKILL_UP,
			LV_PLUS_SPECIAL_SKILL_UP,
			ACCESSORYLV_BERRY_BASE,
			ACCESSORYLV_BERRY_LV,
			CAMERA_ACCESSORY_TRANS_X,
			CAMERA_ACCESSORY_TRANS_Y,
			CAMERA_ACCESSORY_TRANS_Z,
			ANCHOR_ACCESSORY_ROTATION_ROTATE_X,
			ANCHOR_ACCESSORY_ROTATION_ROTATE_Y,
			ANCHOR_ACCESSORY_ROTATION_ROTATE_Z,
			NUM,
		};
		
		public int AccessoryID;
		public string icon;
		public string model;
		/// <summary>
		/// Created up front so the initializer can fill it in place. InitializeFromAccessoryID
		/// ignores the result of the message lookup, so a missing message ID still lets the
		/// accessory load, leaving msg_id at 0 and the text slot null.
		/// </summary>
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public int rare;
		public int Max_AccessoryLv;
		public float Lv1_attack_up;
		public float Lv_plus_attack_up;
		public float Lv1_hp_up;
		public float Lv_plus_hp_up;
		public float Lv1_perfect_up;
		public float Lv_plus_perfect_up;
		public float Lv1_specialskill_up;
		public float Lv_plus_specialskill_up;
		public float AccessoryLv_berry_base;
		public float AccessoryLv_berry_LV;
		public Vector3 Camera_accessory_trans;
		/// <summary>
		/// Holds the default all-zero quaternion until InitializeFromAccessoryID sets it from three
		/// Euler angles.
		/// </summary>
		public Quaternion Anchor_accessory_Rotation_rotate;

		/// <summary>
		/// Searches the ID column for find_id's decimal text, for example 1234 becomes "1234". If
		/// no row matches, it logs a warning only when m_bErrorLog is set and returns false before
		/// any field changes. On success every field is overwritten from that row, the two messages
		/// are loaded from ACCESSORY_MESSAGE, and it returns true.
		/// </summary>
		public bool InitializeFromAccessoryID( int find_id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.ACCESSORYID, find_id.ToString() );
			if( row < 0 ){
				if( m_bErrorLog ){
					Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + find_id.ToString() + " is not found." );
				}
				return false;
			}

			AccessoryID				= find_id;
			icon					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.ICON, row );
			model					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.MODEL, row );
			int msg_id				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.ACCESSORY_MESSAGE, msg_id );
			msg_id					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.ACCESSORY_MESSAGE, msg_id );
			rare					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.RARE, row );
			Max_AccessoryLv			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.MAX_ACCESSORYLV, row );
			Lv1_attack_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV1_ATTACK_UP, row );
			Lv_plus_attack_up		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_ATTACK_UP, row );
			Lv1_hp_up				= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV1_HP_UP, row );
			Lv_plus_hp_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_HP_UP, row );
			Lv1_perfect_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV1_PERFECT_UP, row );
			Lv_plus_perfect_up		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_PERFECT_UP, row );
			Lv1_specialskill_up		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV1_SPECIAL_SKILL_UP, row );
			Lv_plus_specialskill_up	= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_SPECIAL_SKILL_UP, row );
			AccessoryLv_berry_base	= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ACCESSORYLV_BERRY_BASE, row );
			AccessoryLv_berry_LV	= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ACCESSORYLV_BERRY_LV, row );
			// Assigning x, y and z one by one works because Camera_accessory_trans is a field. If
			// it became a property, writing to .x would be a compile error (CS1612), because the
			// getter returns a copy.
			Camera_accessory_trans.x		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.CAMERA_ACCESSORY_TRANS_X, row );
			Camera_accessory_trans.y		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.CAMERA_ACCESSORY_TRANS_Y, row );
			Camera_accessory_trans.z		= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.CAMERA_ACCESSORY_TRANS_Z, row );
			float rotate_x					= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ANCHOR_ACCESSORY_ROTATION_ROTATE_X, row );
			float rotate_y					= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ANCHOR_ACCESSORY_ROTATION_ROTATE_Y, row );
			float rotate_z					= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ANCHOR_ACCESSORY_ROTATION_ROTATE_Z, row );
			// The three angles are collected first and applied in one eulerAngles assignment.
			// Unity's setter takes degrees, so the table must hold degrees, not radians.
			Anchor_accessory_Rotation_rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );

			return true;
		}

		/// <summary>
		/// Forwards AccessoryID and digit to Utility.GetUnderDigitNumber.
		/// Character.IsEquipAccessory compares this value with the character's own result for digit
		/// 4.
		/// </summary>
		public int GetAccessoryID_UnderDigitNumber( int digit )
		{
			return Utility.GetUnderDigitNumber( AccessoryID, digit );
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.ACCESSORY;
		}
	};

	/// <summary>
	/// Accessory level table: one row per level, with its experience columns. It also has a static
	/// helper that maps an experience total to a level by scanning the whole table.
	/// </summary>
	public class AccessoryStatus : Base
	{
		public enum eColumn
		{
			LEVEL = 0,
			REQUIRED_EXPERIENCE,
			ACCESSORY_EXPERIENCE,
		};

		public int level;
		public int required_experience;
		public int Accessory_experience;

		/// <summary>
		/// Looks the level up as text in the LEVEL column. It always logs on a miss, because this
		/// class does not check m_bErrorLog.
		/// </summary>
		public bool InitializeFromLevel( int find_level )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.LEVEL, find_level.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " find_level = " + find_level.ToString() + " is not found." );
				return false;
			}

			level			= find_level;
			required_experience	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REQUIRED_EXPERIENCE, row );
			Accessory_experience	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.ACCESSORY_EXPERIENCE, row );

			return true;
		}
		
		/// <summary>
		/// Walks rows 0 to rowNum-1 in stored order and keeps the LEVEL of each row whose
		/// REQUIRED_EXPERIENCE is not above exp. It stops at the first row that asks for more, so
		/// the result is the highest level reached only when requirements rise row by row. Example
		/// with rows (1, 0), (2, 100), (3, 250): exp 180 passes rows 0 and 1 and stops at row 2,
		/// giving 2.
		/// </summary>
		public static int GetLevelFromExperience( int exp )
		{
			ParameterManager.eTable table	= ParameterManager.eTable.ACCESSORY_STATUS;
			int rowNum	= ParameterManager.Instance.GetRowNumber( table );
			// Returned unchanged when the table has no rows or exp is below the first row's
			// requirement.
			int level	= 1;
			for( int i=0; i<rowNum; ++i ){
				int need_exp = ParameterManager.Instance.GetInteger( table, (int)eColumn.REQUIRED_EXPERIENCE, i );
				// Strict less-than, so reaching a requirement exactly counts. With the example
				// rows, exp 250 gives level 3.
				if( exp < need_exp ){
					break;
				}
				level = ParameterManager.Instance.GetInteger( table, (int)eColumn.LEVEL, i );
			}

			return level;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.ACCESSORY_STATUS;
		}
	};
	
	/// <summary>
	/// Row of the AREA table: ID, area number, prefab name, name message, ten pairs of stage ID and
	/// get-chance text, and a trophy value.
	/// </summary>
	public class Area : Base
	{
		public enum eColumn
		{
			AREAID	= 0,
			AREANO,
			PREFABS,
			NAME_MSG_ID,

			/// <summary>
			/// The ten stage slots are pairs that start at column 4: STAGE_ID_n sits at column
			/// 4+2(n-1), with GETCHANCE_n right after it. The pairs end at column 23.
			/// </summary>
			STAGE_MIN,
			STAGE_ID_1	= STAGE_MIN,
			GETCHANCE_1,
			STAGE_ID_2,
			GETCHANCE_2,
			STAGE_ID_3,
			GETCHANCE_3,
			STAGE_ID_4,
			GETCHANCE_4,
			STAGE_ID_5,
			GETCHANCE_5,
			STAGE_ID_6,
			GETCHANCE_6,
			STAGE_ID_7,
			GETCHANCE_7,
			STAGE_ID_8,
			GETCHANCE_8,
			STAGE_ID_9,
			GETCHANCE_9,
			STAGE_ID_10,
			GETCHANCE_10,

			TROPHY,
			/// <summary>
			/// TROPHY is column 24. STAGE_NUM is a count used to size arrays, not a column; it is
			/// assigned explicitly, so it doesn't shift TROPHY. Its value 10 equals STAGE_ID_4, so
			/// it must never be used as a column index.
			/// </summary>
			STAGE_NUM = 10,
		};

		public int AreaID;
		public int AreaNo;
		public string prefabs;
		public Message name_msg = new Message();
		public int[] stage_ID	= new int[ (int)eColumn.STAGE_NUM ];
		/// <summary>
		/// Kept as raw cell text and never parsed here, unlike stage_ID, which is read as an
		/// integer.
		/// </summary>
		public string[] getchance = new string[ (int)eColumn.STAGE_NUM ];
		public int trophy;

		public bool InitializeFromAreaID( int find_AreaID )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.AREAID, find_AreaID.ToString() );
			if( row < 0 ){
				if( m_bErrorLog ){
					Debug.LogWarning( "table = " + GetTable().ToString() + " AreaID = " + find_AreaID + " is not found." );
				}
				return false;
			}

			AreaID			= find_AreaID;
			AreaNo			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.AREANO, row );
			prefabs			= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.PREFABS, row );
			int msg_id		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.AREA_MESSAGE, msg_id );

			// colmun advances twice per pass, so pass i reads stage_ID from column 4+2i and
			// getchance from column 5+2i; the last pass, i = 9, reads columns 22 and 23. Changing
			// the pair layout means changing both increments together.
			int colmun		= 0;
			for( int i = 0; i < (int)eColumn.STAGE_NUM; ++ i ){
				stage_ID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.STAGE_MIN + colmun, row );
				++ colmun;
				getchance[i]=ParameterManager.Instance.GetString( GetTable(), (int)eColumn.STAGE_MIN + colmun, row );
				++ colmun;
			}

			trophy			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.TROPHY, row );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.AREA;
		}
	};
	
	/// <summary>
	/// Enemy and player camera positions and rotations, keyed by a model name string rather than a
	/// number.
	/// </summary>
	public class BattleCamera : Base
	{
		public enum eColumn
		{
			MODEL = 0,
			ENEMY_TRANS_X,
			ENEMY_TRANS_Y,
			ENEMY_TRANS_Z,
			ENEMY_ROTATE_X,
			ENEMY_ROTATE_Y,
			ENEMY_ROTATE_Z,
			PLAYER_TRANS_X,
			PLAYER_TRANS_Y,
			PLAYER_TRANS_Z,
			PLAYER_ROTATE_X,
			PLAYER_ROTATE_Y,
			PLAYER_ROTATE_Z,
		};

		public string model;
		public Vector3 enemy_trans;
		public Quaternion enemy_rotate;
		public Vector3 player_trans;
		public Quaternion player_rotate;

		/// <summary>
		/// Returns false before any assignment when the model is missing, logging only if
		/// m_bErrorLog is set. The model name is matched exactly as given.
		/// </summary>
		public bool Initialize( string find_model )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.MODEL, find_model );
			if( row < 0 ){
				if( m_bErrorLog ){
					Debug.LogWarning( "table = " + GetTable().ToString() + " camera = " + find_model + " is not found." );
				}
				return false;
			}

			model				= find_model;
			enemy_trans.x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_X, row );
			enemy_trans.y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_Y, row );
			enemy_trans.z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_Z, row );
			float rotate_x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_X, row );
			float rotate_y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_Y, row );
			float rotate_z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_Z, row );
			enemy_rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );
			player_trans.x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_X, row );
			player_trans.y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_Y, row );
			player_trans.z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_Z, row );
			// rotate_x, rotate_y and rotate_z are reused for the player. The enemy eulerAngles
			// assignment above has to stay before these reads, or the enemy rotation would take
			// the player's angles.
			rotate_x			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_X, row );
			rotate_y			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_Y, row );
			rotate_z			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_Z, row );
			player_rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.BATTLE_CAMERA;
		}
	};

	/// <summary>
	/// Same 13-column layout and parsing as BattleCamera, but reads the CHARACTER_CAMERA table and
	/// always logs a miss, whatever m_bErrorLog holds.
	/// </summary>
	public class CharacterCamera : Base
	{
		public enum eColumn
		{
			MODEL = 0,
			ENEMY_TRANS_X,
			ENEMY_TRANS_Y,
			ENEMY_TRANS_Z,
			ENEMY_ROTATE_X,
			ENEMY_ROTATE_Y,
			ENEMY_ROTATE_Z,
			PLAYER_TRANS_X,
			PLAYER_TRANS_Y,
			PLAYER_TRANS_Z,
			PLAYER_ROTATE_X,
			PLAYER_ROTATE_Y,
			PLAYER_ROTATE_Z,
		};

		public string model;
		public Vector3 enemy_trans;
		public Quaternion enemy_rotate;
		public Vector3 player_trans;
		public Quaternion player_rotate;

		public bool InitializeFromModel( string find_model )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.MODEL, find_model);
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " model = " + find_model + " is not found." );
				return false;
			}

			model				= find_model;
			enemy_trans.x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_X, row );
			enemy_trans.y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_Y, row );
			enemy_trans.z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_TRANS_Z, row );
			float rotate_x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_X, row );
			float rotate_y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_Y, row );
			float rotate_z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.ENEMY_ROTATE_Z, row );
			enemy_rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );
			player_trans.x		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_X, row );
			player_trans.y		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_Y, row );
			player_trans.z		= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_TRANS_Z, row );
			rotate_x			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_X, row );
			rotate_y			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_Y, row );
			rotate_z			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.PLAYER_ROTATE_Z, row );
			player_rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.CHARACTER_CAMERA;
		}
	};

	/// <summary>
	/// Row of the CHARACTER table. Most label cells are turned into enums or flags through the
	/// StringTo helpers; the class also adds ID-digit helpers, card-rank rules and the check for
	/// which accessory a character can equip.
	/// </summary>
	public class Character : Base
	{
		/// <summary>
		/// Twenty-five columns, CHARAID at 0 through KAIROUSEKI at 24, with NUM at 25. The order
		/// must match the sheet, because InitializeFromCharaID reads every column by these indexes.
		/// </summary>
		public enum eColumn
		{
			CHARAID = 0,
			SORTING_ID,
			LEADER,
			ELEMENT,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			ICON,
			MODEL,
			MAX_LV,
			LV1_HP,
			LV_PLUS_HP,
			LV1_ATTACK,
			LV_PLUS_ATTACK,
			SUPPORT_SKILL_ID,
			SPECIAL_SKILL_ID,
			MOTION_TYPE,
			COMBINATION_SKILL_ID,
			MODEL_SIZE,
			SPECIAL_MOVE,
			RARE,
			STATUS_TABLE,
			GENDER,
			DEVIL_FRUIT,
			HAKI,
			KAIROUSEKI,
			NUM,
		};
		
		public int charaID;
		public int sorting_ID;
		public bool leader;
		public Constant.eElement element;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public string icon;
		public string model;
		public int MAX_lv;
		public int Lv1_HP;
		public float Lv_plus_HP;
		public int Lv1_attack;
		public float Lv_plus_attack;
		public int support_skill_ID;
		public int special_skill_ID;
		public Constant.eMotionType motion_type;
		/// <summary>
		/// Null until InitializeFromCharaID runs, and a list, possibly empty, afterwards.
		/// IsUseCombinationSkill checks for null, so it can be called on an object that was never
		/// initialized.
		/// </summary>
		public List< int > combination_skill_ID;
		public Constant.eModelSize model_size;
		public string special_move;
		public int rare;
		/// <summary>
		/// Kept as text. The Status class turns it into a table number, so the cell must hold a
		/// decimal number for those lookups to work.
		/// </summary>
		public string status_table;
		public Constant.eGender gender;
		public Constant.eDevilFruit Devil_Fruit;
		public bool HAKI;
		public bool kairouseki;

		/// <summary>
		/// Finds the row by the ID's decimal text and always logs a miss. The leader flag, element,
		/// motion type, model size, gender and the last three flags go through the StringTo
		/// helpers, so unknown labels quietly get those helpers' defaults instead of failing the
		/// load. Message lookups use CHARACTER_MESSAGE, and their results are ignored.
		/// </summary>
		public bool InitializeFromCharaID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.CHARAID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			charaID				= id;
			sorting_ID			= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.SORTING_ID, row );
			leader				= StringToLeaderFlag( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.LEADER, row ) );
			element				= StringToElement	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.ELEMENT, row ) );
			int msg_id			= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.CHARACTER_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.CHARACTER_MESSAGE, msg_id );
			icon				= ParameterManager.Instance.GetString		( GetTable(), (int)eColumn.ICON, row );
			model				= ParameterManager.Instance.GetString		( GetTable(), (int)eColumn.MODEL, row );
			MAX_lv				= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.MAX_LV, row );
			Lv1_HP				= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.LV1_HP, row );
			Lv_plus_HP			= ParameterManager.Instance.GetFloat		( GetTable(), (int)eColumn.LV_PLUS_HP, row );
			Lv1_attack			= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.LV1_ATTACK, row );
			Lv_plus_attack		= ParameterManager.Instance.GetFloat		( GetTable(), (int)eColumn.LV_PLUS_ATTACK, row );
			support_skill_ID	= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.SUPPORT_SKILL_ID, row );
			special_skill_ID	= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.SPECIAL_SKILL_ID, row );
			motion_type			= StringToMotionType( ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.MOTION_TYPE, row ) );
			// Slash-separated list, for example "101/205" becomes [101, 205]. An empty cell gives
			// an empty list, not null.
			combination_skill_ID= StringToIntegerList( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.COMBINATION_SKILL_ID, row ), "/" );
			model_size			= StringToModelSize( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.MODEL_SIZE, row ) );
			special_move		= ParameterManager.Instance.GetString		( GetTable(), (int)eColumn.SPECIAL_MOVE, row );
			rare				= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.RARE, row );
			status_table		= ParameterManager.Instance.GetString		( GetTable(), (int)eColumn.STATUS_TABLE, row );
			gender				= StringToGender		( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.GENDER, row ) );
			Devil_Fruit			= StringToDevilFruit	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.DEVIL_FRUIT, row ) );
			HAKI				= StringToHAKI			( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.HAKI, row ) );
			kairouseki			= StringToKairouseki	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.KAIROUSEKI, row ) );

			return true;
		}

		/// <summary>
		/// Linear search through combination_skill_ID. Returns false when the list is null or
		/// empty, and true on the first matching entry, so duplicate entries make no difference.
		/// </summary>
		public bool IsUseCombinationSkill( int id )
		{
			if( combination_skill_ID == null ){ return false; }
			for( int i = 0; i < combination_skill_ID.Count; ++ i ){
				if( combination_skill_ID[i] == id ){ return true; }
			}

			return false;
		}

		public int GetCharacterID_UnderDigitNumber( int digit )
		{
			return Utility.GetUnderDigitNumber( charaID, digit );
		}

		/// <summary>
		/// Returns the digit at a 1-based position counted from the left. For charaID 12345, digit
		/// 2 gives 2. A negative digit, or a digit greater than the ID's length, returns 0.
		/// </summary>
		public int GetCharacterID_DigitNumber( int digit )
		{
			if( digit < 0 ){ return 0; }

			string str = charaID.ToString();
			if( str.Length < digit ){ return 0; }

			// digit counts from 1, so Substring starts at digit-1. For "12345" and digit 2 it
			// takes index 1, which is "2", and int.Parse turns that into 2.
			str = str.Substring( digit-1, 1 );

			return int.Parse( str );
		}

		/// <summary>
		/// Two flags choose one of four ranks, with rare 4 as the split: a leader gets GOLD below 4
		/// and PLATINUM from 4 up, and a non-leader gets COPPER below 4 and SILVER from 4 up. For
		/// example, a leader with rare 3 is GOLD, and a non-leader with rare 5 is SILVER.
		/// </summary>
		public Constant.eGalmetroCardRank GetGalmetroCardRank()
		{
			Constant.eGalmetroCardRank ret = Constant.eGalmetroCardRank.COPPER;

			if( leader ){
				if( rare < 4 ){
					ret = Constant.eGalmetroCardRank.GOLD;
				}else{
					ret = Constant.eGalmetroCardRank.PLATINUM;
				}
			}else{
				if( rare < 4 ){
					ret = Constant.eGalmetroCardRank.COPPER;
				}else{
					ret = Constant.eGalmetroCardRank.SILVER;
				}
			}

			return ret;
		}

		/// <summary>
		/// Uses the same threshold as GetGalmetroCardRank, so it is true exactly when that method
		/// returns PLATINUM or SILVER.
		/// </summary>
		public bool IsGalmetroCardRare()
		{
			return rare >= 4 ? true : false;
		}

		/// <summary>
		/// Three gates in order. A null accessory returns false; a character that isn't a leader
		/// returns false; and finally the digit-4 results of Utility.GetUnderDigitNumber must be
		/// equal for the character ID and the accessory ID.
		/// </summary>
		public bool IsEquipAccessory( ParameterStructures.Accessory accessory )
		{
			if( accessory == null ){ return false; }
			if( !leader ){ return false; }
			if( this.GetCharacterID_UnderDigitNumber(4) != accessory.GetAccessoryID_UnderDigitNumber(4) ){ return false; }

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.CHARACTER;
		}
	};
	
	/// <summary>
	/// Row of the COMBINATION_SKILL table: kind flags, element, three messages, attack and recover
	/// numbers, a character count, five character slots and a show flag.
	/// </summary>
	public class CombinationSkill : Base
	{
		/// <summary>
		/// CHARA_1 through CHARA_5 are columns 9 to 13, and SHOW follows at column 14. CHARA_MIN
		/// names the first slot so that loops can offset from it.
		/// </summary>
		public enum eColumn
		{
			COMBINATIONSKILLID	= 0,
			SORT,
			ELEMENT,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			LIST_NAME_MSG_ID,
			ATTACK_NUM,
			RECOVER_NUM,
			CHARA_COUNT,
			CHARA_MIN,
			CHARA_1		= CHARA_MIN,
			CHARA_2,
			CHARA_3,
			CHARA_4,
			CHARA_5,
			SHOW,
		};

		public int combinationSkillID;
		public Constant.eSkillSort sort;
		public Constant.eElement element;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public Message list_name_msg = new Message();
		public int attack_num;
		public int recover_num;
		public int chara_count;
		/// <summary>
		/// Always five entries, matching CHARA_1 to CHARA_5. chara_count is read separately and
		/// does not change the array's size.
		/// </summary>
		public int[] character	= new int[5];
		public bool show;

		public bool InitializeFromCombinationSkillID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.COMBINATIONSKILLID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			combinationSkillID	= id;
			sort				= StringToSkillSort( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.SORT, row ) );
			element				= StringToElement ( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.ELEMENT, row ) );
			int msg_id			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.COMBINATION_SKILL_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.COMBINATION_SKILL_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LIST_NAME_MSG_ID, row );
			list_name_msg.Initialize( ParameterManager.eTable.COMBINATION_SKILL_MESSAGE, msg_id );
			attack_num			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ATTACK_NUM, row );
			recover_num			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.RECOVER_NUM, row );
			chara_count			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.CHARA_COUNT, row );
			// The bound is CHARA_5 - CHARA_MIN + 1 = 13 - 9 + 1 = 5, which matches the array
			// length. Adding a sixth slot column needs the enum and the array size changed
			// together.
			for( int i = 0; i < (int)eColumn.CHARA_5 - (int)eColumn.CHARA_MIN + 1; ++ i ){
				character[i]	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.CHARA_MIN + i, row );
			}
			// Inverted mapping: show is false only when the cell is exactly "○", and any other
			// text, an empty cell included, gives true.
			show				= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.SHOW, row ) == "○" ? false : true;

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.COMBINATION_SKILL;
		}
	};

	/// <summary>
	/// Row of a dance-hall table: entry limit rule and its parameters, level data, sound names,
	/// enemy attack timings and win, lose and bonus rewards. The table to read is chosen by the
	/// caller.
	/// </summary>
	public class DanceHall : Base
	{
		/// <summary>
		/// HALL_ID is column 0, the three level-data columns are 11 to 13, MOTION is 14, the five
		/// SE actions are 15 to 19, and VS_SOUND is 34, with NUM at 35.
		/// </summary>
		public enum eColumn
		{
			HALL_ID = 0,
			LIMIT,
			CHARA_NUM_1,
			CHARA_NUM_2,
			ELEMENT_1,
			ELEMENT_2,
			CHARA_NUM_LIMIT_1,
			CHARA_NUM_LIMIT_2,
			BGM_MSG_ID,
			CONSUME_TICKET,
			MAP_ID,
			LEVEL_DATA_MIN,
			LEVEL_DATA_1 	= LEVEL_DATA_MIN,
			LEVEL_DATA_2,
			LEVEL_DATA_3,
			LEVEL_DATA_MAX	= LEVEL_DATA_3,
			MOTION,
			SE_ACTION_MIN,
			SE_ACTION0		= SE_ACTION_MIN,
			SE_ACTION1,
			SE_ACTION2,
			SE_ACTION3,
			SE_ACTION4,
			SE_LONG,
			SE_LONG_SUCCEED,
			ENEMY_ATTACK_TIMING,
			SPECIAL_GAUGE_NUM,
			WIN_EXP,
			WIN_POWER,
			WIN_BERRY,
			WIN_POINT,
			LOSE_EXP,
			LOSE_POWER,
			LOSE_BERRY,
			LOSE_POINT,
			BONUS_POWER,
			BONUS_BERRY,
			VS_SOUND,
			NUM,
			/// <summary>
			/// A count, not a column: LEVEL_DATA_MAX - LEVEL_DATA_MIN + 1 = 13 - 11 + 1 = 3. It is
			/// declared after NUM with an explicit value, so NUM stays 35.
			/// </summary>
			LEVEL_DATA_NUM = (LEVEL_DATA_MAX - LEVEL_DATA_MIN + 1),
		};

		public enum eType
		{
			NORMAL = 0,
			EVENT = 1
		}

		public int ID;
		public int Hall_ID;
		public Constant.eEventDanceHallLimit limit;
		/// <summary>
		/// Compared as text with a four-digit, zero-padded number in CheckLimit, so the cell must
		/// be written like "0012", not "12".
		/// </summary>
		public string chara_num_1;
		public string chara_num_2;
		public Constant.eElement element_1;
		public Constant.eElement element_2;
		/// <summary>
		/// Starts as an empty list so CheckLimit's Count test works before initialization.
		/// InitializeFromHallID replaces it with a new list.
		/// </summary>
		public List<int> chara_num_limit_1 = new List<int>();
		public List<int> chara_num_limit_2 = new List<int>();
		public int bgm_msg_id;
		public int consume_ticket;
		public string map_ID;
		public string[] level_data = new string[ (int)eColumn.LEVEL_DATA_NUM ];
		public string motion;
		public string[] se_action = new string[ (int)eColumn.SE_ACTION4 - (int)eColumn.SE_ACTION_MIN + 1 ];
		public string se_long;
		public string se_long_succeed;
		public List< int > enemy_attack_timing;
		public int special_gauge_num;
		public int win_exp;
		public int win_power;
		public int win_berry;
		public int win_point;
		public int lose_exp;
		public int lose_power;
		public int lose_berry;
		public int lose_point;
		public int bonus_power;
		public int bonus_berry;
		public string vs_sound;

		/// <summary>
		/// Reads from the table passed in, not from GetTable, which returns DANCE_HALL_MIN; the
		/// same layout therefore serves several tables. On a miss it logs only the id, not the
		/// table. It sets Hall_ID; the ID field is not assigned here.
		/// </summary>
		public bool InitializeFromHallID( int id, ParameterManager.eTable table )
		{
			int row = ParameterManager.Instance.FindRowString( table, (int)eColumn.HALL_ID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "id = " + id.ToString() + " is not found." );
				return false;
			}

			Hall_ID					= id;
			limit					= StringToEventDanceHallLimit	( ParameterManager.Instance.GetString( table, (int)eColumn.LIMIT, row ) );
			chara_num_1				= ParameterManager.Instance.GetString	( table, (int)eColumn.CHARA_NUM_1, row );
			chara_num_2				= ParameterManager.Instance.GetString	( table, (int)eColumn.CHARA_NUM_2, row );
			element_1				= StringToElement	( ParameterManager.Instance.GetString( table, (int)eColumn.ELEMENT_1, row ) );
			element_2				= StringToElement	( ParameterManager.Instance.GetString( table, (int)eColumn.ELEMENT_2, row ) );
			// Hyphen-separated pair, for example "100-199" becomes [100, 199]. CheckLimit's BELONG
			// case treats it as an inclusive range.
			chara_num_limit_1		= StringToIntegerList( ParameterManager.Instance.GetString( table, (int)eColumn.CHARA_NUM_LIMIT_1, row ), "-" );
			chara_num_limit_2		= StringToIntegerList( ParameterManager.Instance.GetString( table, (int)eColumn.CHARA_NUM_LIMIT_2, row ), "-" );
			bgm_msg_id				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.BGM_MSG_ID, row );
			consume_ticket			= ParameterManager.Instance.GetInteger	( table, (int)eColumn.CONSUME_TICKET, row );
			map_ID					= ParameterManager.Instance.GetString	( table, (int)eColumn.MAP_ID, row );
			// Copies level-data columns 11 to 13 into level_data[0..2].
			for( int i = 0; i < (int)eColumn.LEVEL_DATA_NUM; ++ i ){
				level_data[i]		= ParameterManager.Instance.GetString	( table, (int)eColumn.LEVEL_DATA_MIN + i, row );
			}
			motion					= ParameterManager.Instance.GetString	( table, (int)eColumn.MOTION, row );
			// Five sound names from columns 15 to 19. The bound is SE_ACTION4 - SE_ACTION_MIN + 1
			// = 5, which matches the size of se_action.
			for( int i = 0; i < (int)eColumn.SE_ACTION4 - (int)eColumn.SE_ACTION_MIN + 1; ++ i ){
				se_action[i]		= ParameterManager.Instance.GetString	( table, (int)eColumn.SE_ACTION_MIN + i, row );
			}
			se_long					= ParameterManager.Instance.GetString	( table, (int)eColumn.SE_LONG, row );
			se_long_succeed			= ParameterManager.Instance.GetString	( table, (int)eColumn.SE_LONG_SUCCEED, row );
			enemy_attack_timing		= StringToIntegerList					( ParameterManager.Instance.GetString( table, (int)eColumn.ENEMY_ATTACK_TIMING, row ), "/" );
			special_gauge_num		= ParameterManager.Instance.GetInteger	( table, (int)eColumn.SPECIAL_GAUGE_NUM, row );
			win_exp					= ParameterManager.Instance.GetInteger	( table, (int)eColumn.WIN_EXP, row );
			win_power				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.WIN_POWER, row );
			win_berry				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.WIN_BERRY, row );
			win_point				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.WIN_POINT, row );
			lose_exp				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LOSE_EXP, row );
			lose_power				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LOSE_POWER, row );
			lose_berry				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LOSE_BERRY, row );
			lose_point				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LOSE_POINT, row );
			bonus_power				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.BONUS_POWER, row );
			bonus_berry				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.BONUS_BERRY, row );
			vs_sound				= ParameterManager.Instance.GetString	( table, (int)eColumn.VS_SOUND, row );

			return true;
		}

		/// <summary>
		/// Decides whether a user's character meets this hall's limit. A null character returns
		/// false, and an unknown limit value also leaves false.
		/// </summary>
		public bool CheckLimit( UserDataStructures.Character character )
		{
			if( character == null ){ return false; }

			bool ret = false;

			switch( limit ){
			case Constant.eEventDanceHallLimit.CHARACTER:
				// Zero-pads the digit-4 value to four characters, so 12 becomes "0012", and
				// compares it as text with both character-number cells.
				string num = string.Format( "{0:0000}", character.m_Character.GetCharacterID_UnderDigitNumber(4) );
				if( chara_num_1 == num || chara_num_2 == num ){
					ret = true;
				}
				break;

			case Constant.eEventDanceHallLimit.ELEMENT:
				// Passes if the character's element equals either configured element.
				if( element_1 == character.m_Character.element || element_2 == character.m_Character.element ){
					ret = true;
				}
				break;

			case Constant.eEventDanceHallLimit.BELONG:
				int character_Kano		= character.m_Character.GetCharacterID_UnderDigitNumber(4);
				// Each range applies only when its list holds exactly two numbers, taken as an
				// inclusive low and high. With [100, 199], a value of 150 passes and 200 fails.
				// The second range is tried only when the first fails.
				if( chara_num_limit_1.Count == 2
					&& chara_num_limit_1[0] <= character_Kano && character_Kano <= chara_num_limit_1[1] )
				{
					ret = true;
				}else
				if( chara_num_limit_2.Count == 2
					&& chara_num_limit_2[0] <= character_Kano && character_Kano <= chara_num_limit_2[1] )
				{
					ret = true;
				}
				break;

			case Constant.eEventDanceHallLimit.BGM:
				// The BGM rule puts no condition on the character.
				ret = true;
				break;
			}
			
			return ret;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.DANCE_HALL_MIN;
		}
	};

	/// <summary>
	/// Row of a ghost opponent: rating, user name, rank, title, HP, leader stats and five pairs of
	/// support character and attack.
	/// </summary>
	public class DanceHallGhost : Base
	{
		/// <summary>
		/// The support slots are pairs starting at column 9: SUPPORT_CHARA_ID_n at 9+2(n-1) and
		/// SUPPORT_ATTACK_n right after, ending at 18, with NUM at 19. SUPPORT_CHARA_NUM is a count
		/// of 5, not a column.
		/// </summary>
		public enum eColumn
		{
			GHOST_ID = 0,
			RATE,
			USER_NAME,
			RANK,
			TITLE,
			HP,
			LEADER_CHARA_ID,
			LEADER_LEVEL,
			LEADER_ATTACK,
			SUPPORT_CHARA_MIN,
			SUPPORT_CHARA_ID_1 = SUPPORT_CHARA_MIN,
			SUPPORT_ATTACK_1,
			SUPPORT_CHARA_ID_2,
			SUPPORT_ATTACK_2,
			SUPPORT_CHARA_ID_3,
			SUPPORT_ATTACK_3,
			SUPPORT_CHARA_ID_4,
			SUPPORT_ATTACK_4,
			SUPPORT_CHARA_ID_5,
			SUPPORT_ATTACK_5,
			NUM,
			SUPPORT_CHARA_NUM = 5,
		};

		public enum eType
		{
			NORMAL = 0,
			EVENT = 1
		}

		public int ghost_ID;
		public int rate;
		public string user_name;
		public int rank;
		public string title;
		public int HP;
		public int leader_chara_ID;
		public int leader_level;
		public int leader_attack;
		public int[] support_chara_ID	= new int[ (int)eColumn.SUPPORT_CHARA_NUM ];
		public int[] support_attack		= new int[ (int)eColumn.SUPPORT_CHARA_NUM ];

		/// <summary>
		/// type selects the table: NORMAL, the default, uses DANCE_HALL_GHOST, and EVENT uses
		/// EVENT_HALL_GHOST; any other value keeps GetTable. It logs a miss only when m_bErrorLog
		/// is set.
		/// </summary>
		public bool InitializeFromGhostID( int find_ghostID, eType type = eType.NORMAL )
		{
			ParameterManager.eTable table = GetTable();
			switch( type ){
			case eType.NORMAL:	table = GetTable();							break;
			case eType.EVENT:	table = ParameterManager.eTable.EVENT_HALL_GHOST;	break;
			}
			
			int row = ParameterManager.Instance.FindRowString( table, (int)eColumn.GHOST_ID, find_ghostID.ToString() );
			if( row < 0 ){
				if( m_bErrorLog ){
					Debug.LogWarning( "table = " + table.ToString() + " GhostID = " + find_ghostID + " is not found." );
				}
				return false;
			}

			ghost_ID			= find_ghostID;
			rate				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.RATE, row );
			user_name			= ParameterManager.Instance.GetString	( table, (int)eColumn.USER_NAME, row );
			rank				= ParameterManager.Instance.GetInteger	( table, (int)eColumn.RANK, row );
			title				= ParameterManager.Instance.GetString	( table, (int)eColumn.TITLE, row );
			HP					= ParameterManager.Instance.GetInteger	( table, (int)eColumn.HP, row );
			leader_chara_ID		= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LEADER_CHARA_ID, row );
			leader_level		= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LEADER_LEVEL, row );
			leader_attack		= ParameterManager.Instance.GetInteger	( table, (int)eColumn.LEADER_ATTACK, row );
			// column steps twice per pass, so pass i reads the character ID from column 9+2i and
			// the attack from column 10+2i.
			int column			= 0;
			for( int i = 0; i < (int)eColumn.SUPPORT_CHARA_NUM; ++ i ){
				support_chara_ID[i]	= ParameterManager.Instance.GetInteger	( table, (int)eColumn.SUPPORT_CHARA_MIN + column, row );
				++ column;
				support_attack[i]	= ParameterManager.Instance.GetInteger	( table, (int)eColumn.SUPPORT_CHARA_MIN + column, row );
				++ column;
			}

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.DANCE_HALL_GHOST;
		}
	};

	/// <summary>
	/// Row of the ITEM table: enum ID, two messages, icon and item type, plus stamina-recovery
	/// helpers and a mapping from item ID to a unit message ID.
	/// </summary>
	public class Item : Base
	{
		public enum eColumn
		{
			ITEMID = 0,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			ICON,
			TYPE,
		};

		public Constant.eItemID ItemID;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public string icon;
		public Constant.eItemType type;

		/// <summary>
		/// Casts the enum to int before taking its text, so the ID column must hold the enum's
		/// numeric value, not its name. Messages come from ITEM_MESSAGE, and their results are
		/// ignored.
		/// </summary>
		public bool InitializeFromItemID( Constant.eItemID find_ItemID )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.ITEMID, ((int)find_ItemID).ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + ((int)find_ItemID).ToString() + " is not found." );
				return false;
			}

			ItemID					= find_ItemID;
			int msg_id				= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.ITEM_MESSAGE, msg_id );
			msg_id					= ParameterManager.Instance.GetInteger		( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.ITEM_MESSAGE, msg_id );
			icon					= ParameterManager.Instance.GetString		( GetTable(), (int)eColumn.ICON, row );
			type					= StringToItemType( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.TYPE, row ) );

			return true;
		}

		/// <summary>
		/// True for exactly the four stamina types, the same types for which CalcStaminaRecover
		/// returns a non-zero share of a positive max.
		/// </summary>
		public bool IsStaminaRecoverItem()
		{
			bool ret = false;
			
			switch( type ){
			case Constant.eItemType.STAMINA_25:
			case Constant.eItemType.STAMINA_50:
			case Constant.eItemType.STAMINA_75:
			case Constant.eItemType.STAMINA_100:	ret = true;						break;
			}

			return ret;
		}

		/// <summary>
		/// Rounds each share up with Mathf.CeilToInt. For max 10: the 25% item gives CeilToInt(2.5)
		/// = 3, the 50% item gives 5, the 75% item gives CeilToInt(7.5) = 8, and the 100% item
		/// gives 10. Any other type returns 0, and so does a max of 0.
		/// </summary>
		public int CalcStaminaRecover( int max )
		{
			int ret = 0;
			
			switch( type ){
			case Constant.eItemType.STAMINA_25:		ret = Mathf.CeilToInt( max * 0.25f );	break;
			case Constant.eItemType.STAMINA_50:		ret = Mathf.CeilToInt( max * 0.5f  );	break;
			case Constant.eItemType.STAMINA_75:		ret = Mathf.CeilToInt( max * 0.75f );	break;
			case Constant.eItemType.STAMINA_100:	ret = max;								break;
			}
			
			return ret;
		}

		/// <summary>
		/// Groups item IDs onto message IDs; every ID not listed gets 415. The stamina group is
		/// matched by its eItemID members, starting with STAMINA_MIN, not by eItemType.
		/// </summary>
		public static int GetUnitMessageID( Constant.eItemID id )
		{
			int ret = 415;
			
			switch( id ){
			case Constant.eItemID.CHARACTER:
			case Constant.eItemID.ACCESSORY:		ret = 413;		break;
			case Constant.eItemID.COIN:
			case Constant.eItemID.DANCE_HALL_TICKET:ret = 414;		break;
			case Constant.eItemID.BERRY:
			case Constant.eItemID.GROW_POWER:
			case Constant.eItemID.DANCE_POINT:		ret = 417;		break;
			case Constant.eItemID.CHARA_BOX:		ret = 418;		break;
			case Constant.eItemID.STAMINA_MIN:
			case Constant.eItemID.STAMINA_50:
			case Constant.eItemID.STAMINA_75:
			case Constant.eItemID.STAMINA_100:		ret = 416;		break;
			}

			return ret;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.ITEM;
		}
	};

	/// <summary>
	/// Row of the MOTION table: animation clip names for one motion and type pair, plus a static
	/// mapping from a clip slot to an AnimationManager animation type.
	/// </summary>
	public class Motion : Base
	{
		/// <summary>
		/// MOTION_MIN is column 2 (ACTION0) and HIT is column 17, so MOTION_NUM is 16. LONG_NUM is
		/// a separate count of 4, which shares its value with ACTION2 and is not a column.
		/// </summary>
		public enum eColumn
		{
			MOTION = 0,
			TYPE,
			MOTION_MIN,
			ACTION0		= MOTION_MIN,
			ACTION1,
			ACTION2,
			ACTION3,
			ACTION4,
			ACTION5,
			LONG,
			PRELUDE,
			END,
			IDLE,
			MISS,
			GAMEOVER,
			DAMAGE,
			SPECIAL,
			FIGHT,
			HIT,
			MOTION_MAX	= HIT,
			MOTION_NUM	= MOTION_MAX - MOTION_MIN + 1,
			LONG_NUM	= 4,
		};

		public string motion;
		public string type;
		/// <summary>
		/// Index i holds column MOTION_MIN + i, so index 0 is ACTION0 and index 15 is HIT.
		/// </summary>
		public string[] motion_name = new string[(int)eColumn.MOTION_NUM];

		/// <summary>
		/// Looks the row up with two key columns and two values passed side by side. The arrays'
		/// order has to stay aligned: MOTION goes with find_motion, and TYPE goes with find_type.
		/// </summary>
		public bool Initialize( string find_motion, string find_type )
		{
			int[] find_col = new int[2] { (int)eColumn.MOTION, (int)eColumn.TYPE };
			string[] find_str = new string[2] { find_motion, find_type };

			int row = ParameterManager.Instance.FindRowString( GetTable(), find_col, find_str );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " motion = " + find_motion + " type = " + find_type + " is not found." );
				return false;
			}

			motion			= find_motion;
			type			= find_type;
			for( int i = 0; i < (int)eColumn.MOTION_NUM; ++ i ){
				motion_name[i]	= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.MOTION_MIN + i, row );
			}

			return true;
		}

		/// <summary>
		/// index uses the same numbering as motion_name and is shifted by MOTION_MIN. Index 7 gives
		/// column 9, PRELUDE; 8 gives END; 10 gives MISS; 12 gives DAMAGE. Every other index,
		/// including values past HIT, returns eAnimType.Min.
		/// </summary>
		public static AnimationManager.eAnimType CalcAnimationType( int index )
		{
			AnimationManager.eAnimType ret = AnimationManager.eAnimType.Min;

			eColumn c = (eColumn)(index + (int)eColumn.MOTION_MIN);
			switch( c ){
			case eColumn.PRELUDE:	ret = AnimationManager.eAnimType.Prelude;	break;
			case eColumn.END:		ret = AnimationManager.eAnimType.Ending;	break;
			case eColumn.MISS:		ret = AnimationManager.eAnimType.Miss;		break;
			case eColumn.DAMAGE:	ret = AnimationManager.eAnimType.Damage;	break;
			}

			return ret;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.MOTION;
		}
	};
	
	/// <summary>
	/// Two physics clip names keyed by model name from PHYSX_MOTION. It always logs a miss.
	/// </summary>
	public class PhysxMotion : Base
	{
		public enum eColumn
		{
			MODEL = 0,
			PHYSX1,
			PHYSX2,
		};

		public string model;
		public string Physx1;
		public string Physx2;

		public bool InitializeFromModel( string find_model )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.MODEL, find_model );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " model = " + find_model + " is not found." );
				return false;
			}

			model				= find_model;
			Physx1				= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.PHYSX1, row );
			Physx2				= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.PHYSX2, row );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.PHYSX_MOTION;
		}
	};
	
	/// <summary>
	/// Row of the SHOP_ITEM table: a set ID, two messages, an icon and four pairs of item ID and
	/// count.
	/// </summary>
	public class ShopItem : Base
	{
		/// <summary>
		/// Item pairs start at column 4: ITEMID_n at 4+2(n-1) and NUM_n right after, ending at
		/// column 11. ITEM_NUM is a count of 4, not a column.
		/// </summary>
		public enum eColumn
		{
			SETID	= 0,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			ICON,
			ITEM_MIN,
			ITEMID_1		= ITEM_MIN,
			NUM_1,
			ITEMID_2,
			NUM_2,
			ITEMID_3,
			NUM_3,
			ITEMID_4,
			NUM_4,
			ITEM_NUM		= 4,
		};

		public int SetID;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public string icon;
		/// <summary>
		/// Stored as plain int, not Constant.eItemID, so GetStaminaItem compares and casts it
		/// against the enum's numeric values.
		/// </summary>
		public int[] ItemID	= new int[ (int)eColumn.ITEM_NUM ];
		public int[] num	= new int[ (int)eColumn.ITEM_NUM ];

		public bool InitializeFromSetID( int find_SetID )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.SETID, find_SetID.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + find_SetID.ToString() + " is not found." );
				return false;
			}

			SetID					= find_SetID;
			int msg_id				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			// Uses ITEM_MESSAGE, the same message table as Item, so set messages and item messages
			// share one ID space.
			name_msg.Initialize( ParameterManager.eTable.ITEM_MESSAGE, msg_id );
			msg_id					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.ITEM_MESSAGE, msg_id );
			icon					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.ICON, row );
			// colmun steps twice per pass: pass i reads the item ID from column 4+2i and its count
			// from column 5+2i.
			int colmun				= 0;
			for( int i = 0; i < (int)eColumn.ITEM_NUM; ++ i ){
				ItemID[i]	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ITEM_MIN + colmun, row );
				++ colmun;
				num[i]		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ITEM_MIN + colmun, row );
				++ colmun;
			}

			return true;
		}

		public ParameterStructures.Item GetStaminaItem()
		{
			// 体力回復アイテムのもっともHP回復量の多い物を特定
			Constant.eItemID max_id = Constant.eItemID.INVALID;
			// Keeps the largest stamina ID among the four slots, comparing by the enum's numeric
			// value. The result is only correct if STAMINA_MIN through STAMINA_100 are ordered
			// from least to most recovery. Item counts in num are not considered.
			for( int i = 0; i < (int)eColumn.ITEM_NUM; ++ i ){
				// Inclusive numeric range check that skips every non-stamina ID, including 0 in
				// empty slots.
				if( (int)Constant.eItemID.STAMINA_MIN > ItemID[i] || (int)Constant.eItemID.STAMINA_100 < ItemID[i] ){ continue; }
				if( max_id < (Constant.eItemID)ItemID[i] ){
					max_id = (Constant.eItemID)ItemID[i]; 
				}
			}

			ParameterStructures.Item ret = null;
			// When no slot survived the filter, max_id is still INVALID and the method returns
			// null, so callers must null-check before using the Item.
			if( max_id != Constant.eItemID.INVALID ){
				ret = ParameterManager.Instance.GetItem( max_id );
			}
			
			return ret;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.SHOP_ITEM;
		}
	};
	
	/// <summary>
	/// Like PhysxMotion, but with a BASE column at 1, so the two physics columns move to 2 and 3.
	/// </summary>
	public class SpecialMotion : Base
	{
		public enum eColumn
		{
			MODEL = 0,
			BASE,
			PHYSX1,
			PHYSX2,
		};

		public string model;
		/// <summary>
		/// Inside SpecialMotion the name Base now means this string field. Code added here that
		/// needs the Base class has to write ParameterStructures.Base.
		/// </summary>
		public string Base;
		public string Physx1;
		public string Physx2;

		public bool InitializeFromModel( string find_model )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.MODEL, find_model );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " model = " + find_model + " is not found." );
				return false;
			}

			model				= find_model;
			Base				= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.BASE, row );
			Physx1				= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.PHYSX1, row );
			Physx2				= ParameterManager.Instance.GetString( GetTable(), (int)eColumn.PHYSX2, row );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.SPECIAL_MOTION;
		}
	};

	/// <summary>
	/// Row of the SPECIAL_SKILL table: kind flags, target, result, duration, messages, effect and
	/// sound names, gauge cost and numeric effect columns.
	/// </summary>
	public class SpecialSkill : Base
	{
		public enum eColumn
		{
			SPECIAL_SKILL_ID = 0,
			SORT,
			WHO,
			RESULT,
			TERM,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			EFFECT,
			GAUGE,
			ATTACK,
			RECOVER,
			ATTACK_UP,
			ATTACK_DOWN,
			DAMAGE_UP,
			DAMAGE_CUT,
			ELEMENT_UP,
			ENEMY_ATTACK,
			SE,
		};
		
		public int special_skill_id;
		public Constant.eSkillSort sort;
		public Constant.eWho who;
		public Constant.eSkillResult result;
		public int term;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public string effect;
		public int gauge;
		public float attack;
		public float recover;
		public float attack_up;
		public float attack_down;
		public float damage_up;
		public float damage_cut;
		public float element_up;
		public int enemy_attack;
		public string se;

		/// <summary>
		/// sort uses the substring flag parser, while who and result use exact matches with silent
		/// defaults, so a label typo shows up as MYSELF or NONE rather than a failed load. Messages
		/// come from SPECIAL_SKILL_MESSAGE.
		/// </summary>
		public bool InitializeFromSpecialSkillID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.SPECIAL_SKILL_ID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			special_skill_id	= id;
			sort				= StringToSkillSort	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.SORT, row ) );
			who					= StringToWho		( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.WHO, row ) );
			result				= StringToSkillResult( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.RESULT, row ) );
			term				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.TERM, row );
			int msg_id			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.SPECIAL_SKILL_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.SPECIAL_SKILL_MESSAGE, msg_id );
			effect				= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.EFFECT, row );
			gauge				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.GAUGE, row );
			attack				= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ATTACK, row );
			recover				= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.RECOVER, row );
			attack_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ATTACK_UP, row );
			attack_down			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ATTACK_DOWN, row );
			damage_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.DAMAGE_UP, row );
			damage_cut			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.DAMAGE_CUT, row );
			element_up			= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.ELEMENT_UP, row );
			enemy_attack		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ENEMY_ATTACK, row );
			se					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.SE, row );

			return true;
		}

		/// <summary>
		/// One-to-one mapping from the six eSkillResult values to the eConditionIndex members of
		/// the same names. NONE, and any other result, gives eConditionIndex.NONE.
		/// </summary>
		public Constant.eConditionIndex GetConditionIndex()
		{
			Constant.eConditionIndex ret = Constant.eConditionIndex.NONE;

			switch( result ){
			case Constant.eSkillResult.ATTACK_UP:		ret = Constant.eConditionIndex.ATTACK_UP;		break;
			case Constant.eSkillResult.ATTACK_DOWN:	ret = Constant.eConditionIndex.ATTACK_DOWN;	break;
			case Constant.eSkillResult.DAMAGE_UP:		ret = Constant.eConditionIndex.DAMAGE_UP;		break;
			case Constant.eSkillResult.DAMAGE_DOWN:	ret = Constant.eConditionIndex.DAMAGE_DOWN;	break;
			case Constant.eSkillResult.ELEMENT_UP:	ret = Constant.eConditionIndex.ELEMENT_UP;		break;
			case Constant.eSkillResult.ELEMENT_INVALID:ret=Constant.eConditionIndex.ELEMENT_INVALID;break;
			}

			return ret;
		}

		/// <summary>
		/// special_skill_id is 0 on a new object, and a failed initialize leaves it unchanged, so
		/// an unloaded skill reads as invalid. A row whose ID is 0 or negative also counts as
		/// invalid.
		/// </summary>
		public bool IsValid()
		{
			return special_skill_id > 0 ? true : false;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.SPECIAL_SKILL;
		}
	};

	/// <summary>
	/// Row of the STAGE table: type, difficulty, map and level data, sounds, enemy stats and
	/// timings, purchase chances, win, lose and bonus rewards, trophies and speed bonus.
	/// </summary>
	public class Stage : Base
	{
		/// <summary>
		/// Level data sits in columns 6 to 8, SE actions in 10 to 14, purchase pairs in 26 to 35,
		/// and trophies in 46 to 48; SPEED_BONUS is 50 and NUM is 51. LEVEL_DATA_NUM and TROPHY_NUM
		/// come after NUM as counts of 3 each.
		/// </summary>
		public enum eColumn
		{
			STAGE_ID = 0,
			TYPE,
			DIFFICULTY,
			VS_SOUND,
			CONSUME_STRENGTH,
			MAP_ID,
			LEVEL_DATA_MIN,
			LEVEL_DATA_1	= LEVEL_DATA_MIN,
			LEVEL_DATA_2,
			LEVEL_DATA_3,
			LEVEL_DATA_MAX	= LEVEL_DATA_3,
			MOTION,
			SE_ACTION_MIN,
			SE_ACTION0		= SE_ACTION_MIN,
			SE_ACTION1,
			SE_ACTION2,
			SE_ACTION3,
			SE_ACTION4,
			SE_LONG,
			SE_LONG_SUCCEED,
			ENEMY_CHARACTERID,
			ENEMY_ELEMENT,
			ENEMY_HP,
			ENEMY_ATTACK,
			ENEMY_ATTACK_TIMING,
			ENEMY_MSG_ID,
			SPECIAL_GAUGE_NUM,
			PURCHASE_LEADER_PROBABILITY,
			ENEMY_GET_SCORE,
			PURCHASE_CHARACTER_MIN,
			PURCHASE_CHARACTER_1	= PURCHASE_CHARACTER_MIN,
			PURCHASE_CHARACTER_1_PROBABILITY,
			PURCHASE_CHARACTER_2,
			PURCHASE_CHARACTER_2_PROBABILITY,
			PURCHASE_CHARACTER_3,
			PURCHASE_CHARACTER_3_PROBABILITY,
			PURCHASE_CHARACTER_4,
			PURCHASE_CHARACTER_4_PROBABILITY,
			PURCHASE_CHARACTER_5,
			PURCHASE_CHARACTER_5_PROBABILITY,
			WIN_EXP,
			WIN_POWER,
			WIN_BERRY,
			WIN_TICKET,
			LOSE_EXP,
			LOSE_POWER,
			LOSE_BERRY,
			LOSE_TICKET,
			BONUS_POWER,
			BONUS_BERRY,
			TROPHY_MIN,
			TROPHY1			= TROPHY_MIN,
			TROPHY2,
			TROPHY3,
			TROPHY_MAX		= TROPHY3,
			SPEED_BONUS_TURN,
			SPEED_BONUS,
			NUM,
			LEVEL_DATA_NUM = (LEVEL_DATA_MAX - LEVEL_DATA_MIN + 1),
			TROPHY_NUM = (TROPHY_MAX - TROPHY_MIN + 1),
		};

		public enum eType
		{
			NORMAL = 0,
			DAYS,
			GUERRILLA,
		}

		public enum eDifficulty
		{
			EASY = 0,
			NORMAL = 1,
			HARD = 2,
		}

		public int StageID;
		public eType type;
		public eDifficulty difficulty;
		public string vs_sound;
		public int consume_strength;
		public string map_ID;
		public string[] level_data	= new string[ (int)eColumn.LEVEL_DATA_NUM ];
		public string motion;
		public string[] se_action	= new string[ (int)eColumn.SE_ACTION4 - (int)eColumn.SE_ACTION_MIN + 1 ];
		public string se_long;
		public string se_long_succeed;
		public int	enemy_characterID;
		public Constant.eElement enemy_element;
		public int	enemy_HP;
		public int	enemy_attack;
		public List<int> enemy_attack_timing;
		public Message enemy_msg = new Message();
		public int special_gauge_num;
		public int purchase_leader_probability;
		/// <summary>
		/// Read with GetLong because the score column can exceed the int range.
		/// </summary>
		public long enemy_get_score;
		/// <summary>
		/// Sized (35 - 26 + 1) / 2 = 5, one entry per character and probability pair. Both arrays
		/// use the same expression, so they stay the same length.
		/// </summary>
		public int[] purchase_character				= new int[ ( (int)eColumn.PURCHASE_CHARACTER_5_PROBABILITY - (int)eColumn.PURCHASE_CHARACTER_MIN + 1 ) / 2 ];
		public int[] purchase_character_probability	= new int[ ( (int)eColumn.PURCHASE_CHARACTER_5_PROBABILITY - (int)eColumn.PURCHASE_CHARACTER_MIN + 1 ) / 2 ];
		public int win_exp;
		public int win_power;
		public int win_berry;
		public int win_ticket;
		public int lose_exp;
		public int lose_power;
		public int lose_berry;
		public int lose_ticket;
		public int bonus_power;
		public int bonus_berry;
		public int[] trophy = new int[(int)eColumn.TROPHY_NUM];
		public int speed_bonus_turn;
		public int speed_bonus;

		public bool InitializeFromStageID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.STAGE_ID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			StageID					= id;
			// The type and difficulty cells go through the text mappings above, so an unknown
			// label reads as NORMAL rather than failing the load.
			type					= StringToStageType( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.TYPE, row ) );
			difficulty				= StringToStageDifficulty( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.DIFFICULTY, row ) );
			vs_sound				= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.VS_SOUND, row );
			consume_strength		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.CONSUME_STRENGTH, row );
			map_ID					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.MAP_ID, row );
			for( int i = 0; i < (int)eColumn.LEVEL_DATA_NUM; ++ i ){
				level_data[i]		= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.LEVEL_DATA_MIN + i, row );
			}
			motion					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.MOTION, row );
			for( int i = 0; i < (int)eColumn.SE_ACTION4 - (int)eColumn.SE_ACTION_MIN + 1; ++ i ){
				se_action[i]		= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.SE_ACTION_MIN + i, row );
			}
			se_long					= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.SE_LONG, row );
			se_long_succeed			= ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.SE_LONG_SUCCEED, row );
			enemy_characterID		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ENEMY_CHARACTERID, row );
			enemy_element			= StringToElement	( ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.ENEMY_ELEMENT, row ) );
			enemy_HP				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ENEMY_HP, row );
			enemy_attack			= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.ENEMY_ATTACK, row );
			enemy_attack_timing		= StringToIntegerList	( ParameterManager.Instance.GetString	( GetTable(), (int)eColumn.ENEMY_ATTACK_TIMING, row ), "/" );
			int msg_id				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.ENEMY_MSG_ID, row );
			// Stage messages come from STAGEMESSAGE_MESSAGE. The message is loaded between the
			// enemy columns and the gauge column, but the message's result does not affect the
			// return value.
			enemy_msg.Initialize( ParameterManager.eTable.STAGEMESSAGE_MESSAGE, msg_id );
			special_gauge_num		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SPECIAL_GAUGE_NUM, row );
			purchase_leader_probability	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.PURCHASE_LEADER_PROBABILITY, row );
			enemy_get_score			= ParameterManager.Instance.GetLong	( GetTable(), (int)eColumn.ENEMY_GET_SCORE, row );
			// column steps twice per pass: pass i reads the character from column 26+2i and its
			// probability from column 27+2i.
			int column				= 0;
			for( int i = 0; i < ( (int)eColumn.PURCHASE_CHARACTER_5_PROBABILITY - (int)eColumn.PURCHASE_CHARACTER_MIN + 1 ) / 2; ++ i ){
				purchase_character[i]				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.PURCHASE_CHARACTER_MIN + column, row );
				++ column;
				purchase_character_probability[i]	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.PURCHASE_CHARACTER_MIN + column, row );
				++ column;
			}
			win_exp							= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.WIN_EXP, row );
			win_power						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.WIN_POWER, row );
			win_berry						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.WIN_BERRY, row );
			win_ticket						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.WIN_TICKET, row );
			lose_exp						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LOSE_EXP, row );
			lose_power						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LOSE_POWER, row );
			lose_berry						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LOSE_BERRY, row );
			lose_ticket						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LOSE_TICKET, row );
			bonus_power						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.BONUS_POWER, row );
			bonus_berry						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.BONUS_BERRY, row );
			// Bounded by trophy.Length, which is TROPHY_NUM, 3, so columns 46 to 48 fill
			// trophy[0..2].
			for( int i = 0; i < trophy.Length; ++ i ){
				trophy[i]					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.TROPHY_MIN + i, row );
			}
			speed_bonus_turn				= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SPEED_BONUS_TURN, row );
			speed_bonus						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SPEED_BONUS, row );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.STAGE;
		}
	};

	/// <summary>
	/// Has no fields and no initializer; it only names four column indexes of a startup table.
	/// </summary>
	public class Startup : Base
	{
		public enum eColumn
		{
			CHARAID = 0,
			PROBABILITY,
			CHANGE,
			STANDOUT_LEADER,
		}
	}

	/// <summary>
	/// Level row from one of several numbered status tables. A character's status_table text picks
	/// which table to use.
	/// </summary>
	public class Status : Base
	{
		public enum eColumn
		{
			LEVEL = 0,
			REQUIRED_EXPERIENCE,
			RETURN_POWER,
			STATUS_TABLE,
			RETURN_EXPERIENCE,
			NUM
		}

		public int level;
		public int required_experience;
		public int return_power;
		/// <summary>
		/// Read as an integer here, although Character keeps the matching column as text.
		/// </summary>
		public int status_table;
		public int return_experience;

		/// <summary>
		/// The text table number is added to STATUS_MIN minus one: "1" selects STATUS_MIN, and "3"
		/// selects STATUS_MIN + 2. Text that doesn't parse returns false without a warning.
		/// GetTable always returns STATUS_MIN, so it does not report the table chosen here.
		/// </summary>
		public bool InitializeFromLevel( int find_level, string find_status_table )
		{
			int table_number;
			if (!int.TryParse (find_status_table, out table_number)) {
				return false;
			}

			ParameterManager.eTable table	= ParameterManager.eTable.STATUS_MIN + (table_number - 1);

			int row = ParameterManager.Instance.FindRowString( table, (int)eColumn.LEVEL, find_level.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + table.ToString() + " find_level = " + find_level.ToString() + " is not found." );
				return false;
			}

			level				= find_level;
			required_experience	= ParameterManager.Instance.GetInteger( table, (int)eColumn.REQUIRED_EXPERIENCE, row );
			return_power		= ParameterManager.Instance.GetInteger( table, (int)eColumn.RETURN_POWER, row );
			status_table		= ParameterManager.Instance.GetInteger( table, (int)eColumn.STATUS_TABLE, row );
			return_experience	= ParameterManager.Instance.GetInteger( table, (int)eColumn.RETURN_EXPERIENCE, row );

			return true;
		}

		/// <summary>
		/// Selects the table the same way as InitializeFromLevel, but with int.Parse, so
		/// non-numeric status_table text throws FormatException instead of returning. The scan then
		/// matches AccessoryStatus.GetLevelFromExperience: the last row whose requirement is not
		/// above exp, defaulting to 1.
		/// </summary>
		public static int GetLevelFromExperience( int exp, string status_table )
		{
			ParameterManager.eTable table	= ParameterManager.eTable.STATUS_MIN + (int.Parse(status_table) - 1);
			int rowNum	= ParameterManager.Instance.GetRowNumber( table );
			int level	= 1;
			for( int i=0; i<rowNum; ++i ){
				int need_exp = ParameterManager.Instance.GetInteger( table, (int)eColumn.REQUIRED_EXPERIENCE, i );
				if( exp < need_exp ){
					break;
				}
				level = ParameterManager.Instance.GetInteger( table, (int)eColumn.LEVEL, i );
			}

			return level;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.STATUS_MIN;
		}
	};

	/// <summary>
	/// Row of the SUPPORT_SKILL table: kind flags, element, messages, gauge cost, maximum level,
	/// attack and recover columns, and cost columns.
	/// </summary>
	public class SupportSkill : Base
	{
		public enum eColumn
		{
			SUPPORT_SKILL_ID = 0,
			SORT,
			ELEMENT,
			NAME_MSG_ID,
			DETAIL_MSG_ID,
			GAUGE,
			MAX_SKILL_LV,
			LV1_ATTACK,
			LV_PLUS_ATTACK,
			LV1_RECOVER,
			LV_PLUS_RECOVER,
			SUPPORT_SKILL_BERRY_BASE,
			SUPPORT_SKILL_BERRY_LV,
			NUM
		};

		public int support_skill_id;
		public Constant.eSkillSort sort;
		public Constant.eElement element;
		public int gauge;
		public Message name_msg = new Message();
		public Message detail_msg = new Message();
		public int MAX_SkillLv;
		public int Lv1_attack;
		public float Lv_plus_attack;
		public int Lv1_recover;
		public float Lv_plus_recover;
		public int support_skill_berry_base;
		public int support_skill_berry_LV;

		/// <summary>
		/// Same lookup pattern as the other ID-keyed rows. sort uses the substring flag parser, and
		/// element logs on unknown labels. Messages come from SUPPORT_SKILL_MESSAGE.
		/// </summary>
		public bool InitializeFromSupportSkillID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.SUPPORT_SKILL_ID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			support_skill_id			= id;
			sort						= StringToSkillSort	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.SORT, row ) );
			element						= StringToElement	( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.ELEMENT, row ) );
			int msg_id					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.NAME_MSG_ID, row );
			name_msg.Initialize( ParameterManager.eTable.SUPPORT_SKILL_MESSAGE, msg_id );
			msg_id						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.DETAIL_MSG_ID, row );
			detail_msg.Initialize( ParameterManager.eTable.SUPPORT_SKILL_MESSAGE, msg_id );
			gauge						= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.GAUGE, row );
			MAX_SkillLv					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.MAX_SKILL_LV, row );
			Lv1_attack					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LV1_ATTACK, row );
			Lv_plus_attack				= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_ATTACK, row );
			Lv1_recover					= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LV1_RECOVER, row );
			Lv_plus_recover				= ParameterManager.Instance.GetFloat	( GetTable(), (int)eColumn.LV_PLUS_RECOVER, row );
			support_skill_berry_base	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_SKILL_BERRY_BASE, row );
			support_skill_berry_LV		= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_SKILL_BERRY_LV, row );

			return true;
		}

		/// <summary>
		/// Opposite test to SpecialSkill.IsValid: true for IDs of 0 or less, which includes a
		/// never-initialized object.
		/// </summary>
		public bool IsInvalid()
		{
			return support_skill_id <= 0 ? true : false;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.SUPPORT_SKILL;
		}
	};
	
	/// <summary>
	/// Support-skill level table, shaped like AccessoryStatus but with its own experience column.
	/// </summary>
	public class SupportSkillStatus : Base
	{
		public enum eColumn
		{
			LEVEL = 0,
			REQUIRED_EXPERIENCE,
			SUPPORTSKILL_EXPERIENCE,
		};

		public int level;
		public int required_experience;
		public int Supportskill_experience;

		public bool InitializeFromLevel( int find_level )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.LEVEL, find_level.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " find_level = " + find_level.ToString() + " is not found." );
				return false;
			}

			level					= find_level;
			required_experience		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REQUIRED_EXPERIENCE, row );
			Supportskill_experience = ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.SUPPORTSKILL_EXPERIENCE, row );

			return true;
		}
		
		/// <summary>
		/// Same ascending-threshold scan as AccessoryStatus.GetLevelFromExperience, run over
		/// SUPPORT_SKILL_STATUS. An empty table or an exp below the first requirement returns 1.
		/// </summary>
		public static int GetLevelFromExperience( int exp )
		{
			ParameterManager.eTable table	= ParameterManager.eTable.SUPPORT_SKILL_STATUS;
			int rowNum	= ParameterManager.Instance.GetRowNumber( table );
			int level	= 1;
			for( int i=0; i<rowNum; ++i ){
				int need_exp = ParameterManager.Instance.GetInteger( table, (int)eColumn.REQUIRED_EXPERIENCE, i );
				if( exp < need_exp ){
					break;
				}
				level = ParameterManager.Instance.GetInteger( table, (int)eColumn.LEVEL, i );
			}

			return level;
		}
		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.SUPPORT_SKILL_STATUS;
		}
	};

	/// <summary>
	/// Player rank rows: stamina, HP bonus, experience threshold and friend bonuses, plus a static
	/// helper that maps experience to a rank.
	/// </summary>
	public class Rank : Base
	{
		public enum eColumn
		{
			RANK = 0,
			STAMINA,
			HP_ADD,
			EXPERIENCE_POINT,
			FRIEND_HP,
			FRIEND_ATK,
			NUM
		};

		public int rank;
		public int stamina;
		public int Hp_add;
		public int experience_point;
		/// <summary>
		/// Read as a float, while friend_ATK next to it is an integer, so the two columns hold
		/// numbers of different kinds.
		/// </summary>
		public float friend_HP;
		public int friend_ATK;

		public bool InitializeFromRank( int find_rank )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.RANK, find_rank.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " rank = " + find_rank.ToString() + " is not found." );
				return false;
			}

			rank				= find_rank;
			stamina				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.STAMINA, row );
			Hp_add				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.HP_ADD, row );
			experience_point	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.EXPERIENCE_POINT, row );
			friend_HP			= ParameterManager.Instance.GetFloat( GetTable(), (int)eColumn.FRIEND_HP, row );
			friend_ATK			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FRIEND_ATK, row );

			return true;
		}

		/// <summary>
		/// Uses EXPERIENCE_POINT as each row's threshold and returns the RANK of the last row not
		/// above exp. With rows (1, 0), (2, 50), (3, 120), exp 120 gives 3 and exp 119 gives 2. It
		/// returns 1 for an empty table.
		/// </summary>
		public static int GetRankFromExperience( int exp )
		{
			ParameterManager.eTable table	= ParameterManager.eTable.RANK;
			int rowNum	= ParameterManager.Instance.GetRowNumber( table );
			int rank	= 1;
			for( int i=0; i<rowNum; ++i ){
				int need_exp = ParameterManager.Instance.GetInteger( table, (int)eColumn.EXPERIENCE_POINT, i );
				if( exp < need_exp ){
					break;
				}
				rank = ParameterManager.Instance.GetInteger( table, (int)eColumn.RANK, i );
			}

			return rank;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.RANK;
		}
	};
	
	/// <summary>
	/// Fixed unit formation: one leader and exactly five support character IDs, each read from its
	/// own named column.
	/// </summary>
	public class Unit : Base
	{
		public enum eColumn
		{
			UNIT_ID = 0,
			LEADER_CHARA_ID,
			SUPPORT_CHARA_ID_1,
			SUPPORT_CHARA_ID_2,
			SUPPORT_CHARA_ID_3,
			SUPPORT_CHARA_ID_4,
			SUPPORT_CHARA_ID_5,
		};

		public int Unit_ID;
		public int leader_chara_ID;
		public int[] support_chara_ID	= new int[5];

		public bool InitializeFromUnitID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.UNIT_ID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			Unit_ID			= id;
			leader_chara_ID	= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.LEADER_CHARA_ID, row );
			support_chara_ID[0]= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_CHARA_ID_1, row );
			support_chara_ID[1]= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_CHARA_ID_2, row );
			support_chara_ID[2]= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_CHARA_ID_3, row );
			support_chara_ID[3]= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_CHARA_ID_4, row );
			support_chara_ID[4]= ParameterManager.Instance.GetInteger	( GetTable(), (int)eColumn.SUPPORT_CHARA_ID_5, row );

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.UNIT;
		}
	};

	/// <summary>
	/// Camera offset keyed by an ID and a base-camera name. It doesn't derive from Base and reads
	/// from the ResourceCSV the caller passes in, not from ParameterManager.
	/// </summary>
	public class MayaCamera
	{
		public enum eColumn
		{
			ID = 0,
			BASE_CAMERA,
			TRANS_X,
			TRANS_Y,
			TRANS_Z,
			ROTATE_X,
			ROTATE_Y,
			ROTATE_Z,
		}

		public string id;
		public string base_camera;
		public Vector3 trans;
		public Quaternion rotate;

		/// <summary>
		/// Two-key lookup on the given csv. A miss always logs and returns false. A null csv throws
		/// on the first call.
		/// </summary>
		public bool Initialize( ResourceCSV csv, string find_id, string find_base_camera )
		{
			int[] find_colum = new int[2] { (int)eColumn.ID, (int)eColumn.BASE_CAMERA };
			string[] find_str = new string[2] { find_id, find_base_camera };

			int row = csv.FindRowString( find_colum, find_str );
			if( row < 0 ){
				Debug.LogWarning( "id = " + find_id + " base_camera = " + find_base_camera + " is not found." );
				return false;
			}

			id				= find_id;
			base_camera		= find_base_camera;
			trans.x			= csv.GetFloat( (int)eColumn.TRANS_X, row );
			trans.y			= csv.GetFloat( (int)eColumn.TRANS_Y, row );
			trans.z			= csv.GetFloat( (int)eColumn.TRANS_Z, row );
			float rotate_x	= csv.GetFloat( (int)eColumn.ROTATE_X, row );
			float rotate_y	= csv.GetFloat( (int)eColumn.ROTATE_Y, row );
			float rotate_z	= csv.GetFloat( (int)eColumn.ROTATE_Z, row );
			// Euler angles in degrees go through Quaternion.eulerAngles, as in the other camera
			// rows.
			rotate.eulerAngles	= new Vector3( rotate_x, rotate_y, rotate_z );

			return true;
		}
	}

	/// <summary>
	/// Row of the MISSION table: type, messages, appearance conditions, a date window, many goal
	/// columns and a reward. It doesn't derive from Base, so every miss is logged.
	/// </summary>
	public class Mission
	{
		/// <summary>
		/// Five-slot groups run in order from column 14. FORMATION_SUPPORT_ID1 to ID5 are columns
		/// 35 to 39, and FORMATION_SUPPORT_4 and _5 follow at 40 and 41 as separate columns. The
		/// _NUM members at the end are counts of 5 with explicit values, so they don't shift any
		/// column.
		/// </summary>
		public enum eColumn
		{
			MISSIONID = 0,
			SORT_NO,
			TYPE,
			MISSION_TITLE_MSG_ID,
			MISSION_MSG_ID,
			MISSION_REWARD_MSG_ID,
			APPEAR_MISSION_ID,
			APPEAR_STAGE_ID,
			APPEAR_CHARA_ID,
			START_DATE,
			END_DATE,
			CLEAR_STAGE_ID,
			NOMISS_STAGE_ID,
			PERFECT_STAGE_ID,
			GET_LEADER_ID_MIN,
			GET_LEADER_ID1	= GET_LEADER_ID_MIN,
			GET_LEADER_ID2,
			GET_LEADER_ID3,
			GET_LEADER_ID4,
			GET_LEADER_ID5,
			GET_LEADER_ID_MAX= GET_LEADER_ID5,
			GET_LEADER_TYPE_ID_MIN,
			GET_LEADER_TYPE_ID1	= GET_LEADER_TYPE_ID_MIN,
			GET_LEADER_TYPE_ID2,
			GET_LEADER_TYPE_ID3,
			GET_LEADER_TYPE_ID4,
			GET_LEADER_TYPE_ID5,
			GET_LEADER_TYPE_ID_MAX = GET_LEADER_TYPE_ID5,
			GET_SUPPORT_ID_MIN,
			GET_SUPPORT_ID1	= GET_SUPPORT_ID_MIN,
			GET_SUPPORT_ID2,
			GET_SUPPORT_ID3,
			GET_SUPPORT_ID4,
			GET_SUPPORT_ID5,
			GET_SUPPORT_ID_MAX = GET_SUPPORT_ID5,
			GET_SUPPORT_TYPE_ID_MIN,
			GET_SUPPORT_TYPE_ID1= GET_SUPPORT_TYPE_ID_MIN,
			GET_SUPPORT_TYPE_ID2,
			GET_SUPPORT_TYPE_ID3,
			GET_SUPPORT_TYPE_ID4,
			GET_SUPPORT_TYPE_ID5,
			GET_SUPPORT_TYPE_ID_MAX = GET_SUPPORT_TYPE_ID5,
			FORMATION_LEADER_ID,
			FORMATION_SUPPORT_ID_MIN,
			FORMATION_SUPPORT_ID1	= FORMATION_SUPPORT_ID_MIN,
			FORMATION_SUPPORT_ID2,
			FORMATION_SUPPORT_ID3,
			FORMATION_SUPPORT_ID4,
			FORMATION_SUPPORT_ID5,
			FORMATION_SUPPORT_ID_MAX = FORMATION_SUPPORT_ID5,
			FORMATION_SUPPORT_4,
			FORMATION_SUPPORT_5,
			FORMATION_LEADER_TYPE_ID,
			FORMATION_SUPPORT_TYPE_ID_MIN,
			FORMATION_SUPPORT_TYPE_ID1	= FORMATION_SUPPORT_TYPE_ID_MIN,
			FORMATION_SUPPORT_TYPE_ID2,
			FORMATION_SUPPORT_TYPE_ID3,
			FORMATION_SUPPORT_TYPE_ID4,
			FORMATION_SUPPORT_TYPE_ID5,
			FORMATION_SUPPORT_TYPE_ID_MAX= FORMATION_SUPPORT_TYPE_ID5,
			FORMATION_CLEAR_STAGE_ID,
			SPECIAL_SKILL_ID,
			SPECIAL_SKILL_NUM,
			COMBINATION_SKILL_ID,
			COMBINATION_SKILL_NUM,
			TOTAL_TROPHY_GSC_NUM,
			TOTAL_TROPHY_GS_NUM,
			TOTAL_TROPHY_G_NUM,
			PLAY_BATTLE_NUM,
			PLAY_HALL_NUM,
			DP_GACHA_NUM,
			BELLY_GACHA_NUM,
			TOTAL_BELLY_NUM,
			PLAYER_RANK_NUM,
			INVITE_TWITTER_NUM,
			INVITE_LINE_NUM,
			INVITE_MAIL_NUM,
			LOGIN_DAY_NUM,
			REWARD_ITEM_ID,
			REWARD_ITEM_NUM,
			REWARD_CHARA_ID,
			REWARD_CHARA_NUM,
			GET_LEADER_ID_NUM = GET_LEADER_ID_MAX - GET_LEADER_ID_MIN + 1,
			GET_LEADER_TYPE_ID_NUM = GET_LEADER_TYPE_ID_MAX - GET_LEADER_TYPE_ID_MIN + 1,
			GET_SUPPORT_ID_NUM = GET_SUPPORT_ID_MAX - GET_SUPPORT_ID_MIN + 1,
			GET_SUPPORT_TYPE_ID_NUM = GET_SUPPORT_TYPE_ID_MAX - GET_SUPPORT_TYPE_ID_MIN + 1,
			FORMATION_SUPPORT_ID_NUM = FORMATION_SUPPORT_ID_MAX - FORMATION_SUPPORT_ID_MIN + 1,
			FORMATION_SUPPORT_TYPE_ID_NUM = FORMATION_SUPPORT_TYPE_ID_MAX - FORMATION_SUPPORT_TYPE_ID_MIN + 1,
		};

		public int MissionID;
		public int SortNo;
		public Constant.eMissionType Type;
		public Message MissionTitleMsg = new Message();
		public Message MissionMsg = new Message();
		public Message MissionRewardMsg = new Message();
		public int AppearMissionID;
		public int AppearStageID;
		public int AppearCharaID;
		public DateTime StartDate;
		public DateTime EndDate;
		public int ClearStageID;
		public int NomissStageID;
		public int PerfectStageID;
		public int[] GetLeaderID			= new int[(int)eColumn.GET_LEADER_ID_NUM];
		public int[] GetLeaderTypeID		= new int[(int)eColumn.GET_LEADER_TYPE_ID_NUM];
		public int[] GetSupportID			= new int[(int)eColumn.GET_SUPPORT_ID_NUM];
		public int[] GetSupportTypeID		= new int[(int)eColumn.GET_SUPPORT_TYPE_ID_NUM];
		public int FormationLeaderID;
		public int[] FormationSupportID		= new int[(int)eColumn.FORMATION_SUPPORT_ID_NUM];
		public int FormationSupport4;
		public int FormationSupport5;
		public int FormationLeaderTypeID;
		public int[] FormationSupportTypeID	= new int[(int)eColumn.FORMATION_SUPPORT_TYPE_ID_NUM];
		public int FormationClearStageID;
		public int SpecialSkillID;
		public int SpecialSkillNum;
		public int CombinationSkillID;
		public int CombinationSkillNum;
		public int TotalTrophyGSCNum;
		public int TotalTrophyGSNum;
		public int TotalTrophyGNum;
		public int PlayBattleNum;
		public int PlayHallNum;
		public int DPGachaNum;
		public int BellyGachaNum;
		public int TotalBellyNum;
		public int PlayerRankNum;
		public int InviteTwitterNum;
		public int InviteLineNum;
		public int InviteMailNum;
		public int LoginDayNum;
		public int RewardItemID;
		public int RewardItemNum;
		public int RewardCharaID;
		public int RewardCharaNum;

		public bool InitializeFromMissionID( int id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.MISSIONID, id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + id.ToString() + " is not found." );
				return false;
			}

			MissionID			= id;
			SortNo				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.SORT_NO, row );
			// An empty cell silently gives NORMAL; unknown text logs and also gives NORMAL.
			Type				= StringToMissionType( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.TYPE, row ) );
			int msg_id			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.MISSION_TITLE_MSG_ID, row );
			MissionTitleMsg.Initialize( ParameterManager.eTable.MISSION_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.MISSION_MSG_ID, row );
			MissionMsg.Initialize( ParameterManager.eTable.MISSION_MESSAGE, msg_id );
			msg_id				= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.MISSION_REWARD_MSG_ID, row );
			MissionRewardMsg.Initialize( ParameterManager.eTable.MISSION_MESSAGE, msg_id );
			AppearMissionID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.APPEAR_MISSION_ID, row );
			AppearStageID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.APPEAR_STAGE_ID, row );
			AppearCharaID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.APPEAR_CHARA_ID, row );
			// The cell must be exactly fourteen digits in year, month, day, hour, minute and
			// second order; a null provider means the current culture. When parsing fails,
			// TryParseExact sets the out field to DateTime.MinValue, and since its result is
			// ignored, a blank or malformed cell leaves MinValue.
			DateTime.TryParseExact( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.START_DATE, row ), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out StartDate );
			DateTime.TryParseExact( ParameterManager.Instance.GetString( GetTable(), (int)eColumn.END_DATE,   row ), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out EndDate );
			ClearStageID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.CLEAR_STAGE_ID, row );
			NomissStageID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.NOMISS_STAGE_ID, row );
			PerfectStageID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.PERFECT_STAGE_ID, row );
			// Each of the five-slot groups is copied with the same offset loop: slot i comes from
			// the group's MIN column plus i.
			for( int i = 0; i < (int)eColumn.GET_LEADER_ID_NUM; ++ i ){
				GetLeaderID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.GET_LEADER_ID_MIN + i, row );
			}
			for( int i = 0; i < (int)eColumn.GET_LEADER_TYPE_ID_NUM; ++ i ){
				GetLeaderTypeID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.GET_LEADER_TYPE_ID_MIN + i, row );
			}
			for( int i = 0; i < (int)eColumn.GET_SUPPORT_ID_NUM; ++ i ){
				GetSupportID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.GET_SUPPORT_ID_MIN + i, row );
			}
			for( int i = 0; i < (int)eColumn.GET_SUPPORT_TYPE_ID_NUM; ++ i ){
				GetSupportTypeID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.GET_SUPPORT_TYPE_ID_MIN + i, row );
			}
			FormationLeaderID	 = ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_LEADER_ID,   row );
			for( int i = 0; i < (int)eColumn.FORMATION_SUPPORT_ID_NUM; ++ i ){
				FormationSupportID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_SUPPORT_ID_MIN + i, row );
			}
			FormationSupport4	 = ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_SUPPORT_4,   row );
			FormationSupport5	 = ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_SUPPORT_5,   row );
			FormationLeaderTypeID= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_LEADER_TYPE_ID, row );
			for( int i = 0; i < (int)eColumn.FORMATION_SUPPORT_TYPE_ID_NUM; ++ i ){
				FormationSupportTypeID[i]	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_SUPPORT_TYPE_ID_MIN + i, row );
			}
			FormationClearStageID= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.FORMATION_CLEAR_STAGE_ID, row );
			SpecialSkillID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.SPECIAL_SKILL_ID,    row );
			SpecialSkillNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.SPECIAL_SKILL_NUM,   row );
			CombinationSkillID	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.COMBINATION_SKILL_ID,row );
			CombinationSkillNum	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.COMBINATION_SKILL_NUM,  row );
			TotalTrophyGSCNum	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.TOTAL_TROPHY_GSC_NUM,row );
			TotalTrophyGSNum	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.TOTAL_TROPHY_GS_NUM,row );
			TotalTrophyGNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.TOTAL_TROPHY_G_NUM, row );
			PlayBattleNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.PLAY_BATTLE_NUM, row );
			PlayHallNum			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.PLAY_HALL_NUM, row );
			DPGachaNum			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.DP_GACHA_NUM, row );
			BellyGachaNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.BELLY_GACHA_NUM, row );
			TotalBellyNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.TOTAL_BELLY_NUM, row );
			PlayerRankNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.PLAYER_RANK_NUM, row );
			InviteTwitterNum	= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.INVITE_TWITTER_NUM, row );
			InviteLineNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.INVITE_LINE_NUM, row );
			InviteMailNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.INVITE_MAIL_NUM, row );
			LoginDayNum			= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.LOGIN_DAY_NUM, row );
			RewardItemID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REWARD_ITEM_ID, row );
			RewardItemNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REWARD_ITEM_NUM, row );
			RewardCharaID		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REWARD_CHARA_ID, row );
			RewardCharaNum		= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.REWARD_CHARA_NUM, row );
			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.MISSION;
		}
	}

	/// <summary>
	/// World map row: world ID, release area and six area IDs from columns 3 to 8.
	/// </summary>
	public class WorldMap
	{
		public enum eColumn
		{
			WORLDID = 0,
			WORLDNAMETEXT,
			RELEASEAREAID,
			AREAID_MIN,
			AREAID_1	= AREAID_MIN,
			AREAID_2,
			AREAID_3,
			AREAID_4,
			AREAID_5,
			AREAID_6,
			AREAID_MAX	= AREAID_6,
			/// <summary>
			/// A count, AREAID_MAX - AREAID_MIN + 1 = 8 - 3 + 1 = 6, used to size AreaID and to
			/// bound the read loop.
			/// </summary>
			AREAID_NUM	= AREAID_MAX - AREAID_MIN + 1,
		}

		public int		WorldID;
		public Message	WorldNameText	= new Message();
		public int		ReleaseAreaID;
		public int[]	AreaID			= new int[(int)eColumn.AREAID_NUM];

		public bool InitializeFromWorldMapID( int find_id )
		{
			int row = ParameterManager.Instance.FindRowString( GetTable(), (int)eColumn.WORLDID, find_id.ToString() );
			if( row < 0 ){
				Debug.LogWarning( "table = " + GetTable().ToString() + " id = " + find_id.ToString() + " is not found." );
				return false;
			}

			WorldID							= find_id;
			ReleaseAreaID					= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.RELEASEAREAID, row );
			for( int i = 0; i < (int)eColumn.AREAID_NUM; ++ i ){
				AreaID[i]					= ParameterManager.Instance.GetInteger( GetTable(), (int)eColumn.AREAID_MIN + i, row );
			}

			return true;
		}

		public ParameterManager.eTable GetTable()
		{
			return ParameterManager.eTable.WORLDMAP;
		}
	};

	/// <summary>
	/// Holds one message row's text, loaded from any message table. Callers get the text back
	/// through GetMessage, using the current language option.
	/// </summary>
	public class Message
	{
		/// <summary>
		/// Column 0 is the key. MESSAGE_MIN and MESSAGE_JPN are both column 1, the first text
		/// column.
		/// </summary>
		public enum eColumn
		{
			MSG_ID = 0,
			MESSAGE_MIN,
			MESSAGE_JPN	= MESSAGE_MIN,
		}

		public int msg_id;
		/// <summary>
		/// One text slot, filled from column 1. Until Initialize succeeds it holds null.
		/// </summary>
		public string[] message = new string[1];

		/// <summary>
		/// Fetches the CSV for the table from ParameterManager and hands it to the ResourceCSV
		/// overload, so both paths share the null check and the lookup.
		/// </summary>
		public bool Initialize( ParameterManager.eTable table, int id )
		{
			return Initialize( ParameterManager.Instance.GetCSV(table), id );
		}

		public bool Initialize( ResourceCSV csv, int id )
		{
			// A null csv fails quietly, without the warning that a missing id produces.
			if( csv == null ){ return false; }

			int row = csv.FindRowString((int)eColumn.MSG_ID, id.ToString());
			if( row < 0 ){
				Debug.LogWarning( "message id = " + id.ToString() + " is not found." );
				return false;
			}

			msg_id				= id;
			// The bound is MESSAGE_JPN, which is 1, so exactly one pass runs, reading column 1
			// into message[0]. "<br>" tags are replaced with CR-LF, so "a<br>b" is stored as
			// "a\r\nb".
			for( int i = 0; i < (int)eColumn.MESSAGE_JPN; ++ i ){
				message[i]			= csv.GetString( (int)eColumn.MESSAGE_MIN + i, row );
				message[i]			= message[i].Replace( "<br>", "\r\n" );
			}

			return true;
		}

		/// <summary>
		/// Uses the user's language option value as the array index. With the single slot, the
		/// language value must be 0 for this to return the text.
		/// </summary>
		public string GetMessage()
		{
			UserDataStructures.Option option = UserDataManager.GetOption();
			return message[(int)option.m_eLanguage];
		}

		/// <summary>
		/// Builds a throwaway Message for each call from DIALOG_CONTAIN_MESSAGE and returns
		/// string.Empty when the id is missing, so callers cannot tell a missing message from an
		/// empty one.
		/// </summary>
		public static string GetDialogContainMessage( int id )
		{
			ParameterStructures.Message msg = new ParameterStructures.Message();
			if( !msg.Initialize( ParameterManager.eTable.DIALOG_CONTAIN_MESSAGE, id ) ){ return string.Empty; }
			return msg.GetMessage();
		}

		/// <summary>
		/// Same as GetDialogContainMessage but reads DIALOG_MESSAGE. A miss logs a warning and
		/// returns string.Empty.
		/// </summary>
		public static string GetDialogMessage( int id )
		{
			ParameterStructures.Message msg = new ParameterStructures.Message();
			if( !msg.Initialize( ParameterManager.eTable.DIALOG_MESSAGE, id ) ){ return string.Empty; }
			return msg.GetMessage();
		}
	}

	#endregion
}
