/*
 * Builds NGUI unit widgets from prefabs, tints battle effects and team labels by element or team,
 * and fills dialog text templates. Every member shown is static. Each Create method instantiates a
 * prefab under a parent through Utility.CreateGameObject and then calls the Set helpers, which
 * find children by fixed paths such as "Unit/Button_Unit". The colour tables are indexed by an
 * element enum cast to int, or by a team id offset from Constant.UNIQUE_ID_MIN. GetDialogMessage
 * loads a template by id and replaces its %placeholders% with call arguments or current user data;
 * the status widgets use it for their label text.
 */
using UnityEngine;

/// <summary>
/// None of the members shown use the singleton instance. Each is called as UIManager.Method and
/// keeps no state between calls, apart from the read-only colour tables.
/// </summary>
public class UIManager : SingletonMonoBehaviour<UIManager>
{
	// Element - Damage --- #
	protected static Color[] trans_damage_color = new Color[]
	{
		new Color(1f		, 0f		,0f		, 1f),		// 火属性
		new Color(0.156862751f, 1f		, 0f		, 1f),		// 木属性
		new Color(0f		, 0.666666687f	, 1f		, 1f),		// 水属性
		new Color(0.882352948f	, 0.8627451f	,0.8235294f	, 1f),		// 金属性
		new Color(1f		, 0.8235294f	,0f		, 1f),		// 日属性
		new Color(0.843137264f	, 0f		,1f		, 1f)		// 月属性
	};

	/* @eff_attack_enemy */
	protected static Color[] eff_attack_enemy_color00 = new Color[]
	{
		new Color(1f		, 0.4901961f	, 0.4901961f, 1f),		// 火属性
		new Color(0.5490196f	, 1f		, 0.333333343f, 1f),		// 木属性
		new Color(0.333333343f	, 0.5294118f	, 1f	, 1f),		// 水属性
		new Color(0.4117647f	, 0.4313726f	, 0.4509804f, 1f),		// 金属性
		new Color(1f		, 0.8235294f	,0f	, 1f),			// 日属性
		new Color(0.5882353f	, 0.4705882f	, 1f	, 1f)		// 月属性
	};

	/// <summary>
	/// This table pairs row for row with eff_attack_enemy_color00 through the same element index.
	/// SetBattleEffAttackColor applies color00 to the "Animation/00" sprite and color01 to the
	/// "Animation/01" sprite.
	/// </summary>
	protected static Color[] eff_attack_enemy_color01 = new Color[]
	{
		new Color(0.9607843f	, 0.4509804f	, 0.3529412f	, 1f),	// 火属性
		new Color(0.2745098f	, 0.9411765f	, 0.2745098f	, 1f),	// 木属性
		new Color(0.1568628f	, 0.5490196f	, 0.9803922f	, 1f),	// 水属性
		new Color(0.4901961f	, 0.4901961f	, 0.4901961f	, 1f),	// 金属性
		new Color(0.882352948f	, 0.9803922f	, 0.4313726f	, 1f),	// 日属性
		new Color(0.2745098f	, 0.2156863f	, 0.9607843f	, 1f)	// 月属性
	};

	/* @team_form */
	protected static Color[] team_form_color01 = new Color[]
	{
		new Color(0.843137264f	, 0.0392156877f	,0.0392156877f	, 1),		// 火属性
		new Color(0.0392156877f	, 0.666666687f	, 0.0392156877f	, 1),		// 木属性
		new Color(0f	, 0.4509804f	, 0.7254902f	, 1),			// 水属性
		new Color(0.901960790f	, 0.7450981f	, 0.01960784f	, 1),		// 金属性
		new Color(0.4705882f	, 0f		, 0.8235294f	, 1),		// 闇属性
	};

	// team_form_opening
	protected static Color[] team_form_color02 = new Color[]
	{
		new Color(0.3137255f	, 0.0392156877f	,0.0392156877f	, 1),		// 火属性
		new Color(0.0784313753f	, 0.3137255f	, 0f		, 1),		// 木属性
		new Color(0.0392156877f	, 0.196078435f	, 0.43137255f	, 1f),		// 水属性
		new Color(0.5294118f	, 0.3137255f	, 0f		, 1),		// 金属性
		new Color(0.1764706f	, 0f		, 0.4509804f	, 1),		// 闇属性
	};

	/// <summary>
	/// GetElementColor reads this table. An element value outside its six rows returns the row at
	/// index 3 instead of throwing.
	/// </summary>
	protected static Color[] element_color = new Color[]
	{
		new Color(1.0f		, 0.13725491f	, 0.13725491f, 1f),		// 火属性
		new Color(0.35294118f	, 1f		, 0.13725491f, 1f),		// 木属性
		new Color(0.13725491f	, 0.9019608f	, 1f	, 1f),		// 水属性
		new Color(0.9019608f	, 0.9019608f	, 0.9019608f, 1f),		// 金属性
		new Color(1.0f		, 0.9411765f	, 0.13725491f, 1f),		// 日属性
		new Color(0.84313726f	, 0.13725491f	, 1f	, 1f)		// 月属性
	};

	// ------------------------------------#
	// -- ユニットエレメント作成/設定
	// ------------------------------------#
	/**
	 * @brief	UnitElementBT生成
	 */
	public static GameObject CreateUnitElementBT(ParameterStructures.Character character, Transform parent,
						     bool bSkillGauge = true, bool bRare = true)
	{
		// A null character or parent returns null before anything is instantiated, so callers must
		// be ready for a null widget.
		if (character == null || parent == null)
		{
			return null;
		}

		// Leaders get the BTL prefab and others get BTS. The same character.leader flag later
		// picks leader frame and star sprite names in SetUnitElementElement and
		// SetUnitElementRare.
		GameObject unit_element = Utility.CreateGameObject(character.leader ? "Prefabs/Units/Unit_element_BTL" : "Prefabs/Units/Unit_element_BTS", parent, false);

		// A failed instantiation is passed back to the caller as null, and no setter runs on it.
		if (unit_element == null)
		{
			return null;
		}

		// The texture, element and rarity setters each look up their own children, so none of them
		// relies on another having run first.
		SetUnitElementTexture(unit_element, character);

		SetUnitElementElement(unit_element, character);

		SetUnitElementRare(unit_element, character, bRare);

		// Only the non-leader BTS prefab is searched for a "Skill" child under "Unit/Button_Unit".
		// The leader branch never looks for one.
		if (!character.leader)
		{
			GameObject Unit_Button = unit_element.transform.FindChild("Unit/Button_Unit").gameObject;
			GameObject Skill       = Unit_Button.transform.FindChild("Skill").gameObject;

			// With the default bSkillGauge of true the gauge is shown. Passing false hides it for
			// this widget only.
			Skill.SetActive(bSkillGauge);
		}

		return unit_element;
	}

	/**
	 * @brief	UnitElementSC生成
	 */
	public static GameObject CreateUnitElementSC(ParameterStructures.Character character, Transform parent)
	{
		if (character == null || parent == null)
		{
			return null;
		}

		// The SC prefab gets only the character texture: no frame colour, element icon or rarity
		// star is set. This matches SetUnitElementSCBrightness, which never touches an element
		// icon.
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_element_SC", parent, false);

		if (unit_element == null)
		{
			return null;
		}

		SetUnitElementTexture(unit_element, character);

		return unit_element;
	}

	/**
	 * @brief	UnitElementCL生成
	 */
	public static GameObject CreateUnitElementCL(ParameterStructures.Character character, Transform parent, bool bRare = true)
	{
		if (character == null || parent == null)
		{
			return null;
		}

		// The leader flag picks CLL or CLS, just as with BT. Unlike CreateUnitElementBT, there is
		// no skill gauge step afterwards.
		GameObject unit_element = Utility.CreateGameObject(character.leader ? "Prefabs/Units/Unit_element_CLL" : "Prefabs/Units/Unit_element_CLS", parent, false);

		if (unit_element == null)
		{
			return null;
		}

		SetUnitElementTexture(unit_element, character);

		SetUnitElementElement(unit_element, character);

		SetUnitElementRare(unit_element, character, bRare);

		return unit_element;
	}

	/**
	 * @brief	UnitElementGC生成
	 */
	public static GameObject CreateUnitElementGC(ParameterStructures.Character character, Transform parent)
	{
		if (character == null || parent == null)
		{
			return null;
		}

		// The GC prefab receives a texture and an element frame but no rarity step, so it needs no
		// "Rare" child.
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_element_GC", parent, false);

		if (unit_element == null)
		{
			return null;
		}

		SetUnitElementTexture(unit_element, character);		// テクスチャを設定

		SetUnitElementElement(unit_element, character);		// エレメント属性に応じて色変更

		return unit_element;
	}

	/**
	 * @brief	UnitElement(全般)明るさ設定
	 */
	public static void SetUnitElementBrightness(GameObject obj, float brightness)
	{
		// A null object returns with nothing changed.
		if (obj == null)
		{
			return;
		}

		// Brightness is clamped to 0..1 before use. The frame and icon RGB values are set to it
		// while alpha resets to 1, and the selection box uses it as alpha.
		brightness = Mathf.Clamp01(brightness);

		// "Unit/Button_Unit" is the shared path that every unit element helper here searches from.
		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// フレームの色情報
		var UnitFrame      = ButtonUnit.GetComponent<UISprite>();
		// This scales a white base colour rather than the sprite's current colour, so repeated
		// calls do not compound.
		UnitFrame.color    = new Color(brightness, brightness, brightness);

		// 属性アイコンの色情報
		GameObject element = ButtonUnit.transform.FindChild("element").gameObject;
		var elementIcon    = element.GetComponent<UISprite>();
		// The element icon darkens the same way as the frame.
		elementIcon.color  = new Color(brightness, brightness, brightness);

		// 選択範囲
		GameObject selected = ButtonUnit.transform.FindChild("selected").gameObject;
		var selectBox       = selected.GetComponent<UISprite>();
		// For example, a brightness of 1.4 is clamped to 1, giving a white frame and icon and a
		// fully opaque selection box. A value of -0.2 becomes 0, giving a black frame and an
		// invisible box.
		selectBox.alpha     = brightness;
	}

	/**
	 * @brief	UnitElementSC明るさ設定
	 */
	public static void SetUnitElementSCBrightness(GameObject obj, float brightness)
	{
		if (obj == null)
		{
			return;
		}

		// This matches SetUnitElementBrightness except that the element icon is left alone.
		brightness = Mathf.Clamp01(brightness);

		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// フレームの色情報
		var UnitFrame      = ButtonUnit.GetComponent<UISprite>();
		UnitFrame.color    = new Color(brightness, brightness, brightness);

		// 選択範囲
		GameObject selected = ButtonUnit.transform.FindChild("selected").gameObject;
		var selectBox       = selected.GetComponent<UISprite>();
		selectBox.alpha     = brightness;
	}

	/**
	 * @brief	UnitElementCL明るさ設定
	 */
	public static void SetUnitElementCLBrightness(GameObject obj, float brightness)
	{
		if (obj == null)
		{
			return;
		}

		// The value is clamped the same way, so any input gives a frame grey between black and
		// white.
		brightness = Mathf.Clamp01(brightness);

		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// フレームの色情報
		var UnitFrame      = ButtonUnit.GetComponent<UISprite>();
		// The CL variant touches only the frame, in the same way.
		UnitFrame.color    = new Color(brightness, brightness, brightness);
	}


	/* @unit_element_accessory */
	public static GameObject CreateUnitAccessory(ParameterStructures.Accessory accessory, Transform parent, int rare, int level = 1)
	{
		// A null accessory or parent returns null before instantiation.
		if (accessory == null || parent == null)
		{
			return null;
		}

		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_Accessory", parent, false);

		if (unit_element == null)
		{
			return null;
		}

		GameObject Icon = unit_element.transform.FindChild("Accessory/Button_Accessory/scale/Accessory").gameObject;
		// The icon path is built by ResourceManager from accessory.icon, and the texture comes
		// through the CacheManager singleton.
		Texture tex = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateAccessoryIconPath(accessory.icon));
		Icon.GetComponent<UITexture>().mainTexture = tex;

		//----------------#
		// レアリティ
		//----------------#
		GameObject Rare = unit_element.transform.FindChild("Rare_Accessory").gameObject;
		// Children of "Rare_Accessory" act as 1-based rarity slots, and only child rare - 1 is
		// made active. For example, rare 3 activates child 2 and hides the rest. A rare of 0, or
		// one above the child count, hides every child.
		for (int i = 0; i < Rare.transform.childCount; i++)
		{
			GameObject RareTmp = Rare.transform.GetChild(i).gameObject;
			if (i == rare -1)
			{
				NGUITools.SetActive(RareTmp, true);
			}
			else
			{
				NGUITools.SetActive(RareTmp, false);
			}
		}

		//-----------------#
		// Lv.
		//-----------------#
		GameObject Lv       = unit_element.transform.FindChild("Accessory/Button_Accessory/Accessory_Lv").gameObject;
		GameObject Lv_Value = Lv.transform.FindChild("Label_Lv_Value").gameObject;
		// With the default level of 1, or anything lower, the whole Lv object is hidden, so a
		// number appears only from level 2 upward.
		if (level > 1)
		{
			Lv_Value.GetComponent<UILabel>().text = level.ToString();
			NGUITools.SetActive(Lv, true);
		}
		else
		{
			NGUITools.SetActive(Lv, false);
		}

		return unit_element;
	}

	/* @unit_element_status */
	public static GameObject CreateUnitStatus01(Transform parent, int level)
	{
		// The label is filled by SetUnitStatus01, which returns without change if instantiation
		// produced null.
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_status_01", parent, false);

		SetUnitStatus01(unit_element, level);

		return unit_element;
	}

	public static GameObject CreateUnitStatus02(Transform parent, int hp, int atk)
	{
		// HP and ATK are written as plain numbers by SetUnitStatus02, with no message template.
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_status_02", parent, false);

		SetUnitStatus02(unit_element, hp, atk);

		return unit_element;
	}

	/* @rank */
	public static GameObject CreateUnitStatus03(Transform parent, int order)
	{
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_status_03", parent, false);

		// Orders 1 to 3 activate the crown icon with sprite "crown_01", "crown_02" or "crown_03".
		// Any other order leaves the icon as the prefab has it.
		switch (order)
		{
		case 1:
		case 2:
		case 3:
			{
				GameObject RankIn_Icon = unit_element.transform.FindChild("Rank/RankIn_Icon").gameObject;
				NGUITools.SetActive(RankIn_Icon, true);
				RankIn_Icon.GetComponent<UISprite>().spriteName = "crown_0" + order.ToString();
			}
			break;

		default:
			break;
		}


		GameObject value = unit_element.transform.FindChild("Rank/Label_value").gameObject;
		// The rank text comes from message 1006, whose %ranking_list% placeholder is replaced with
		// the order.
		value.GetComponent<UILabel>().text = GetDialogMessage(1006, new object[] { order });

		return unit_element;
	}

	/* @unit_item */
	public static GameObject CreateUnitItem(string icon, Transform parent)
	{
		GameObject unit_element = Utility.CreateGameObject("Prefabs/Units/Unit_Item", parent, false);

		GameObject Icon = unit_element.transform.FindChild("Item/Button_Item/scale/Item").gameObject;
		Texture tex = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateItemIconPath(icon));
		// The texture is assigned only when the load returns non-null. Otherwise the prefab's own
		// texture stays.
		if (tex != null)
		{
			Icon.GetComponent<UITexture>().mainTexture = tex;
		}
		return unit_element;
	}

	public static GameObject CreateUnitItem(ParameterStructures.Item item, Transform parent)
	{
		// Both overloads pass only the icon string on, so item must be non-null.
		return CreateUnitItem(item.icon, parent);
	}

	public static GameObject CreateUnitItem(ParameterStructures.ShopItem item, Transform parent)
	{
		return CreateUnitItem(item.icon, parent);
	}

	public static string GetDialogContainMessage(int id, params object[] args)
	{
		// This reads a different message table from GetDialogMessage. Only id 51 has placeholders
		// filled here, and it needs three args in this order: name, rank, date. Every other id is
		// returned as stored.
		string message = ParameterStructures.Message.GetDialogContainMessage(id);

		switch (id)
		{
		case 51:
			{
				message = message.Replace("%user_name%", args[0].ToString());
				message = message.Replace("%user_rank%", args[1].ToString());
				message = message.Replace("%savedata_date_a%", args[2].ToString());
			}
			break;
		}

		return message;
	}

	public static string GetDialogMessage(eDialogCommonMessage id, params object[] args)
	{
		// Casting the enum to int sends both overloads through the same switch, so an enum member
		// only works if its value matches a case below.
		return GetDialogMessage((int)id, args);
	}

	public static string GetDialogMessage(int id, params object[] args)
	{
		string message = ParameterStructures.Message.GetDialogMessage(id);

		// The user and Galmetro card data are fetched on every call, even for ids that only read
		// args.
		UserDataStructures.User User = UserDataManager.GetUser();
		UserDataStructures.GalmetroCard GalmetroCard = UserDataManager.GetGalmetroCard();

		// Each case replaces only its own placeholders, and ids with no case return the template
		// unchanged. Each case reads args by fixed position; for example, 133 takes the area in
		// args[0] and the stage in args[1]. Extra args are ignored.
		switch (id)
		{
		case 20:
		case 21:
			message = message.Replace("%level%", args[0].ToString());
			break;
		// Only the first entry of m_aItemList supplies the reward. The total is m_iFriendNumber
		// times m_iFriendCount, so 5 per friend with 3 friends gives "15". An empty list blanks
		// all three reward placeholders, while the friend count is still filled in.
		case 50:
			{
				message = message.Replace("%cooperator_friend_num%", User.m_Cooperator.m_iFriendCount.ToString());

				if (User.m_Cooperator.m_aItemList.Count > 0)
				{
					UserDataStructures.User.Cooperator.Item temp_item = User.m_Cooperator.m_aItemList[0];
					message = message.Replace("%cooperator_friend_reward%", temp_item.m_iFriendNumber.ToString());
					message = message.Replace("%cooperator_reward%", temp_item.m_Item.name_msg.GetMessage());
					message = message.Replace("%cooperator_friend_total%", (temp_item.m_iFriendNumber * User.m_Cooperator.m_iFriendCount).ToString());
				}
				else
				{
					message = message.Replace("%cooperator_friend_reward%", string.Empty);
					message = message.Replace("%cooperator_reward%", string.Empty);
					message = message.Replace("%cooperator_friend_total%", string.Empty);
				}
			}
			break;
		// The total adds both groups: friend number × friend count + other number × other count.
		// For example, 5 × 3 + 2 × 4 gives "23". With an empty list, both placeholders become
		// empty strings.
		case 51:
		case 52:
			{
				if (User.m_Cooperator.m_aItemList.Count > 0)
				{
					UserDataStructures.User.Cooperator.Item temp_item = User.m_Cooperator.m_aItemList[0];
					message = message.Replace("%cooperator_all_total%", (temp_item.m_iFriendNumber * User.m_Cooperator.m_iFriendCount + temp_item.m_iOtherNumber * User.m_Cooperator.m_iOtherCount).ToString());
					message = message.Replace("%cooperator_reward%", temp_item.m_Item.name_msg.GetMessage());
				}
				else
				{
					message = message.Replace("%cooperator_all_total%", string.Empty);
					message = message.Replace("%cooperator_reward%", string.Empty);
				}
			}
			break;
		// Ids 55 and 56 fill the same placeholders in the same way as case 50.
		case 55:
		case 56:
			{
				message = message.Replace("%cooperator_friend_num%"     , User.m_Cooperator.m_iFriendCount.ToString());

				if (User.m_Cooperator.m_aItemList.Count > 0)
				{
					UserDataStructures.User.Cooperator.Item temp_item = User.m_Cooperator.m_aItemList[0];
					message = message.Replace("%cooperator_friend_reward%"  , temp_item.m_iFriendNumber.ToString());
					message = message.Replace("%cooperator_reward%"         , temp_item.m_Item.name_msg.GetMessage());
					message = message.Replace("%cooperator_friend_total%"   , (temp_item.m_iFriendNumber * User.m_Cooperator.m_iFriendCount).ToString());
				}
				else
				{
					message = message.Replace("%cooperator_friend_reward%"  , string.Empty);
					message = message.Replace("%cooperator_reward%"         , string.Empty);
					message = message.Replace("%cooperator_friend_total%"   , string.Empty);
				}
			}
			break;
		// This is the counterpart of case 50, using m_iOtherCount and m_iOtherNumber instead of
		// the friend fields.
		case 57:
		case 58:
			{
				message = message.Replace("%cooperator_other_num%"      , User.m_Cooperator.m_iOtherCount.ToString());

				if (User.m_Cooperator.m_aItemList.Count > 0)
				{
					UserDataStructures.User.Cooperator.Item temp_item = User.m_Cooperator.m_aItemList[0];
					message = message.Replace("%cooperator_other_reward%"   , temp_item.m_iOtherNumber.ToString());
					message = message.Replace("%cooperator_reward%"         , temp_item.m_Item.name_msg.GetMessage());
					message = message.Replace("%cooperator_other_total%"    , (temp_item.m_iOtherNumber * User.m_Cooperator.m_iOtherCount).ToString());
				}
				else
				{
					message = message.Replace("%cooperator_other_reward%"   , string.Empty);
					message = message.Replace("%cooperator_reward%"         , string.Empty);
					message = message.Replace("%cooperator_other_total%"    , string.Empty);
				}
			}
			break;
		case 60:
			message = message.Replace("%friend_request%", User.m_iFriendRequestCountTemp.ToString());
			break;
		// The stamina and continue coin costs come from BalanceAdjustingManager.System rather than
		// from args. Ids 101, 103 and 104 also fill in the user's current coin.
		case 100:
			message = message.Replace("%stamina_coin%", BalanceAdjustingManager.System.m_StaminaCoin.ToString());
			break;
		case 101:
			message = message.Replace("%stamina_coin%", BalanceAdjustingManager.System.m_StaminaCoin.ToString());
			message = message.Replace("%coin%", User.m_iPirateCoin.ToString());
			break;
		case 103:
		case 104:
			message = message.Replace("%continue_coin%", BalanceAdjustingManager.System.m_ContinueCoin.ToString());
			message = message.Replace("%coin%", User.m_iPirateCoin.ToString());
			break;
		case 105:
		case 110:
			message = message.Replace("%drop%", args[0].ToString());
			break;
		case 108:
		case 109:
			message = message.Replace("%getenemy_score%", args[0].ToString());
			break;
		case 112:
			message = message.Replace("%enemy_get_score%", args[0].ToString());
			break;
		case 113:
			message = message.Replace("%enemy_name%", args[0].ToString());
			break;
		case 120:
			message = message.Replace("%stage_num%", args[0].ToString());
			break;
		case 121:
			message = message.Replace("%stage_stamina%", args[0].ToString());
			break;
		case 123:
			message = message.Replace("%stage_id%", args[0].ToString());
			break;
		case 133:
			message = message.Replace("%area_id%", args[0].ToString());
			message = message.Replace("%stage_id%", args[1].ToString());
			break;
		case 141:
			message = message.Replace("%dancehall_name%", args[0].ToString());
			break;
		case 142:
			message = message.Replace("%dancehall_final_rate%", args[0].ToString());
			break;
		case 143:
			message = message.Replace("%dancehall_final_title%", args[0].ToString());
			break;
		case 144:
			message = message.Replace("%dancehall_final_ranking%", args[0].ToString());
			break;
		// Ids 250 to 264 read only the current user, so no args are needed. Id 265 is the
		// exception and reads args[0].
		case 250:
			message = message.Replace("%user_name%", User.m_strName);
			break;
		case 251:
			message = message.Replace("%user_ID%", User.m_lUniqueID.ToString());
			break;
		case 252:						
			message = message.Replace("%user_rank%", User.GetRank().ToString());
			break;
		case 253:
			message = message.Replace("%stamina%", User.m_iStamina.ToString());
			break;
		case 254:
			message = message.Replace("%user_hp%", User.m_iHitPoint.ToString());
			break;
		case 255:
			message = message.Replace("%berry%", User.m_iBerry.ToString());
			break;
		case 256:
			message = message.Replace("%coin%", User.m_iPirateCoin.ToString());
			break;
		case 257:
			message = message.Replace("%ticket%", User.m_iDanceHallTicket.ToString());
			break;
		case 258:
			message = message.Replace("%DP%", User.m_iDancePoint.ToString());
			break;
		case 259:
			message = message.Replace("%normaldancehall_title%", User.GetDanceHallTitle());
			break;
		case 260:
			message = message.Replace("%eventdancehall_title%", User.GetEventDanceHallTitle());
			break;
		case 261:
			message = message.Replace("%dancebattle%", User.m_iBattleCount.ToString());
			break;
		case 262:
			message = message.Replace("%trophy%", User.GetTrophy().ToString());
			break;
		case 263:
			message = message.Replace("%highscore%", User.m_lBestScore.ToString());
			break;
		case 264:
			message = message.Replace("%combo%", User.m_iBestCombo.ToString());
			break;
		case 265:
			message = message.Replace("%commonlyused_leader%", args[0].ToString());
			break;
		case 312:
			message = message.Replace("%friend_request_name%", args[0].ToString());
			break;
		case 313:
			message = message.Replace("%friend_name%", args[0].ToString());
			break;
		case 340:
			message = message.Replace("%pre_friend%", args[0].ToString());
			break;
		case 351:
			message = message.Replace("%invite_bonus%", args[0].ToString());
			break;
		case 352:
			message = message.Replace("%invite_num%", args[0].ToString());
			break;
		case 354:
			message = message.Replace("%input_bonus%", args[0].ToString());
			break;
		case 370:
		case 371:
		case 372:
			message = message.Replace("%user_ID%", args[0].ToString());
			break;
		case 410:
		case 411:
		case 412:
			message = message.Replace("%present_time%", args[0].ToString());
			break;
		case 413:
			message = message.Replace("%present_item%", args[0].ToString());
			break;
		case 414:
		case 415:
		case 416:
		case 417:
		case 418:
			message = message.Replace("%present_item%", args[0].ToString());
			message = message.Replace("%present_num%", args[1].ToString());
			break;
		case 800:
			message = message.Replace("%berry%", User.m_iBerry.ToString());
			break;
		case 801:
			message = message.Replace("%coin%", User.m_iPirateCoin.ToString());
			break;
		case 808:
			message = message.Replace("%galmetro_berry1%", GalmetroCard.m_Berry.m_iBerry1.ToString());
			break;
		case 809:
			message = message.Replace("%galmetro_berry11%", GalmetroCard.m_Berry.m_iBerry11.ToString());
			break;
		case 810:
			message = message.Replace("%galmetro_coin1%", GalmetroCard.m_Coin.m_iCoin1.ToString());
			break;
		case 811:
			message = message.Replace("%galmetro_coin11%", GalmetroCard.m_Coin.m_iCoin11.ToString());
			break;
		case 812:
			message = message.Replace("%galmetro_event1%", GalmetroCard.m_Event.m_iCoin1.ToString());
			break;
		case 813:
			message = message.Replace("%galmetro_event11%", GalmetroCard.m_Event.m_iCoin11.ToString());
			break;
		case 904:
			message = message.Replace("%max_coin%", args[0].ToString());
			message = message.Replace("%chara_max_now%", args[1].ToString());
			message = message.Replace("%chara_max_after%", args[2].ToString());
			break;
		case 905:
			// Id 905 fills %chara_max_now% from Constant.CHARACTER_POSESSION_MAX. By contrast, ids
			// 904 and 990 take that value from args.
			message = message.Replace("%chara_max_now%", Constant.CHARACTER_POSESSION_MAX.ToString());
			break;
		case 906:
			message = message.Replace("%chara_coin%", args[0].ToString());
			break;
		// Case order has no effect in a switch, so 918 being listed before 913 changes nothing.
		case 918:
			message = message.Replace("%num_coin%", args[0].ToString());
			break;
		case 913:
			message = message.Replace("%item%", args[0].ToString());
			message = message.Replace("%stamina_item%", args[1].ToString());
			break;
		case 919:
			message = message.Replace("%salecoin_free%", args[0].ToString());
			break;
		case 990:
			message = message.Replace("%chara_max_now%", args[0].ToString());
			message = message.Replace("%chara_max_after%", args[1].ToString());
			break;
		case 992:
			message = message.Replace("%item_price%", args[0].ToString());
			break;
		case 993:
			message = message.Replace("%item_price%", args[0].ToString());
			message = message.Replace("%item_shop%", args[1].ToString());
			break;
		case 1001:
			message = message.Replace("%rankstart%", args[0].ToString());
			message = message.Replace("%ranklast%", args[1].ToString());
			break;
		case 1002:
			message = message.Replace("%rankfin%", args[0].ToString());
			break;
		case 1003:
			message = message.Replace("%ranking_normal%", User.m_iDanceHallOrder.ToString());
			break;
		case 1004:
			message = message.Replace("%ranking_event%", User.m_iEventDanceHallOrder.ToString());
			break;
		case 1006:
			message = message.Replace("%ranking_list%", args[0].ToString());
			break;
		case 1011:
			message = message.Replace("%dancehall_start%", args[0].ToString());
			message = message.Replace("%dancehall_end%", args[1].ToString());
			break;
		case 1100:
		case 1110:
			message = message.Replace("%DP%", args[0].ToString());
			break;
		case 1101:
			message = message.Replace("%DP_1%", args[0].ToString());
			break;
		case 1102:
			// Only 1102 and 1103 accept a null args array, showing "-" in place of the value. A
			// call written as GetDialogMessage(1102, null) arrives here with args set to null.
			message = message.Replace("%DPn%", args != null ? args[0].ToString() : "-");
			break;
		case 1103:
			message = message.Replace("%DP_n%", args != null ? args[0].ToString() : "-");
			break;
		case 150002:
			message = message.Replace("%coin_charge%", args[0].ToString());
			break;
		case 150003:
			message = message.Replace("%coin_free%", args[0].ToString());
			break;
		}

		return message;
	}

	/* @battle @element @damage */
	public static void SetBattleTransDamageColor(GameObject trans_damage, Constant.eElement element)
	{
		// This looks under "Damages/num". Passing true to GetComponentsInChildren includes
		// inactive sprites, so digits that are hidden now are tinted too.
		GameObject num = trans_damage.transform.FindChild("Damages/num").gameObject;
		UISprite[] sprites = num.GetComponentsInChildren<UISprite>(true);

		for (int i = 0; i < sprites.Length; i++)
		{
			// Every digit gets the same colour, taken from trans_damage_color at the element's int
			// value. For example, element value 2 selects the third row.
			sprites[i].color = trans_damage_color[(int)element];
		}
	}

	/* @battle @element @eff_attack */
	public static void SetBattleEffAttackColor(GameObject eff, Constant.eElement element)
	{
		// Both sprites are tinted from the paired tables at the same element index.
		eff.transform.FindChild("Animation/00").GetComponent<UISprite>().color = eff_attack_enemy_color00[(int)element];
		eff.transform.FindChild("Animation/01").GetComponent<UISprite>().color = eff_attack_enemy_color01[(int)element];
	}

	/* @unit_element_texture */
	public static void SetUnitElementTexture(GameObject obj, ParameterStructures.Character character)
	{
		if (obj == null)
		{
			return;
		}

		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// キャラクターテクスチャ
		GameObject unitCharacter = ButtonUnit.transform.FindChild("scale/Character").gameObject;
		// The icon path is "ico_" plus character.icon; for example, icon "123" asks CreateIconPath
		// for "ico_123". A null texture leaves the current one in place.
		Texture tex = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateIconPath("ico_" + character.icon));
		if (tex != null)
		{
			unitCharacter.GetComponent<UITexture>().mainTexture = tex;
		}
	}

	/* @unit_element_silhouette */
	public static void SetUnitElementSilhouetteTexture(GameObject obj, ParameterStructures.Character character)
	{
		if (obj == null)
		{
			return;
		}

		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// キャラクターのシルエットテクスチャ
		GameObject unitCharacter     = ButtonUnit.transform.FindChild("scale/Character_Silhouette").gameObject;
		// The silhouette uses the same name with "_s" appended and is written to
		// "Character_Silhouette", leaving the normal "Character" texture as it was.
		Texture tex = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateIconPath("ico_" + character.icon + "_s"));
		if (tex != null)
		{
			unitCharacter.GetComponent<UITexture>().mainTexture = tex;
		}
	}

	/* @unit_element_element */
	public static void SetUnitElementElement(GameObject obj, ParameterStructures.Character character)
	{
		if (obj == null)
		{
			return;
		}

		GameObject ButtonUnit = obj.transform.FindChild("Unit/Button_Unit").gameObject;

		// フレーム色設定
		if(character.leader)
		{
			// Sprite names number elements from 1, so element value 0 gives
			// "character_frame_leader_01". normalSprite is set as well so that the NGUI button
			// shows this frame in its normal state and does not switch back to the prefab's frame.
			ButtonUnit.GetComponent<UISprite>().spriteName   = "character_frame_leader_0" + ((int)character.element + 1).ToString();
			ButtonUnit.GetComponent<UIButton>().normalSprite = "character_frame_leader_0" + ((int)character.element + 1).ToString();
		}
		else
		{
			ButtonUnit.GetComponent<UISprite>().spriteName   = "character_frame_0" + ((int)character.element + 1).ToString();
			ButtonUnit.GetComponent<UIButton>().normalSprite = "character_frame_0" + ((int)character.element + 1).ToString();
		}

		// 属性アイコン設定
		GameObject element = ButtonUnit.transform.FindChild("element").gameObject;
		// The icon uses the same 1-based digit. Element value 3, for example, gives "element_04".
		element.GetComponent<UISprite>().spriteName = "element_0" + ((int)character.element + 1).ToString();
	}

	/* @unit_element_rare */
	public static void SetUnitElementRare(GameObject obj, ParameterStructures.Character character, bool bRare = true)
	{
		// The "Rare" child is looked up before bRare is checked, because the false branch only
		// hides it.
		GameObject Rare = obj.transform.FindChild("Rare").gameObject;
		if (bRare == true)
		{
			UISprite RareStar = Rare.GetComponent<UISprite>();
			// With no UISprite on "Rare", the method returns and the child's active state stays as
			// it was.
			if (RareStar == null)
			{
				return;
			}

			if(character.leader)
			{
				// A rarity of 1 or less uses the bare name, and higher rarities add a suffix. For
				// a leader, rare 1 gives "rare_star_00" and rare 4 gives "rare_star_00_4".
				// Non-leaders use "rare_star_01" in the same pattern.
				RareStar.spriteName = "rare_star_00" + (character.rare > 1 ? "_" + character.rare.ToString() : string.Empty);
			}
			else
			{
				RareStar.spriteName = "rare_star_01" + (character.rare > 1 ? "_" + character.rare.ToString() : string.Empty);
			}

			// MakePixelPerfect resizes the widget to the newly chosen sprite.
			RareStar.MakePixelPerfect();
			Rare.SetActive(true);
		}
		else
		{
			Rare.SetActive(false);
		}
	}

	/* @unit_element_accessory_level */
	public static void SetUnitAccessoryLevel(GameObject obj, UserDataStructures.Accessory accessory)
	{
		if (obj == null)
		{
			return;
		}

		// If either child is missing, the method leaves the widget untouched, so it can be called
		// on prefabs with no accessory slot.
		if (obj.transform.FindChild("Unit/Button_Unit/Accessory")    == null ||
		    obj.transform.FindChild("Unit/Button_Unit/Accessory_Lv") == null)
		{
			return;
		}

		GameObject Accessory    = obj.transform.FindChild("Unit/Button_Unit/Accessory").gameObject;
		GameObject Accessory_Lv = obj.transform.FindChild("Unit/Button_Unit/Accessory_Lv").gameObject;

		// With no accessory, both the icon and its level label are hidden.
		if(accessory == null)
		{
			NGUITools.SetActive(Accessory, false);
			NGUITools.SetActive(Accessory_Lv, false);
		}
		else
		{
			NGUITools.SetActive(Accessory, true);
			// The level label is activated and filled only for levels above 1.
			if(accessory.m_iLevel > 1)
			{
				NGUITools.SetActive(Accessory_Lv, true);
				GameObject Label_Lv_Value = Accessory_Lv.transform.FindChild("Label_Lv_Value").gameObject;
				Label_Lv_Value.GetComponent<UILabel>().text = accessory.m_iLevel.ToString();
			}
		}
	}

	/* @unit_status @level */
	public static void SetUnitStatus01(GameObject Unit_status_01, int level)
	{
		if (Unit_status_01 == null)
		{
			return;
		}

		GameObject value = Unit_status_01.transform.FindChild("Level/Label_value").gameObject;
		// Message 20 replaces %level% with the value, so level 12 produces the template text with
		// "12" in it.
		value.GetComponent<UILabel>().text = GetDialogMessage(20, new object[] { level });
	}

	/* @unit_status @hp @atk */
	public static void SetUnitStatus02(GameObject Unit_status_02, int hp, int atk)
	{
		if (Unit_status_02 == null)
		{
			return;
		}

		GameObject valueHP = Unit_status_02.transform.FindChild("HP/Label_value").gameObject;
		valueHP.GetComponent<UILabel>().text = hp.ToString();

		GameObject valueATK = Unit_status_02.transform.FindChild("ATK/Label_value").gameObject;
		valueATK.GetComponent<UILabel>().text = atk.ToString();
	}


	public static void SetTeamFormColor01(GameObject BG2, long teamid)
	{
		// The team id is offset by Constant.UNIQUE_ID_MIN and cast to int after the subtraction.
		// UNIQUE_ID_MIN + 4 gives index 4, the last of the five entries in team_form_color01,
		// while + 5 is rejected. The range check runs before the null checks, and any failed check
		// returns with no change.
		int colorID = (int)(teamid - Constant.UNIQUE_ID_MIN);
		if (colorID < 0 || colorID >= team_form_color01.Length)
		{
			return;
		}

		if (BG2 == null)
		{
			return;
		}

		UISprite sprite = BG2.GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}

		sprite.color = team_form_color01[colorID];
	}

	public static void SetTeamFormColor02(GameObject Label_teamname, long teamid)
	{
		if (Label_teamname == null)
		{
			return;
		}

		// The same offset indexes team_form_color02. The colour is applied as the label's
		// effectColor, not as its text colour.
		int colorID = (int)(teamid - Constant.UNIQUE_ID_MIN);
		if (colorID < 0 || colorID >= team_form_color02.Length)
		{
			return;
		}

		UILabel label = Label_teamname.GetComponent<UILabel>();
		if (label == null)
		{
			return;
		}

		label.effectColor = team_form_color02[colorID];
	}

	public static Color GetElementColor(Constant.eElement element)
	{
		// Casting to int lets an undefined enum value be range-checked. For example, (eElement)7
		// falls back to element_color[3].
		if ((int)element < 0 || (int)element >= element_color.Length)
		{
			return element_color[3];
		}

		return element_color[(int)element];
	}

	public static void GetBattleConditionSpriteName(Constant.eConditionIndex index, out string strIcon, out string strEff)
	{
		// Both outputs start empty, so a condition with no case returns empty names. Icons are
		// shared in pairs: ATTACK_UP and ATTACK_DOWN use result_icon01, DAMAGE_UP and DAMAGE_DOWN
		// use result_icon02, and ELEMENT_UP and ELEMENT_INVALID use result_icon00. ATTACK_UP,
		// DAMAGE_DOWN and ELEMENT_UP share result_eff01, and ATTACK_DOWN and DAMAGE_UP share
		// result_eff02.
		strIcon = string.Empty;
		strEff = string.Empty;

		switch (index)
		{
		case Constant.eConditionIndex.ATTACK_UP:
			strIcon = "result_icon01";
			strEff = "result_eff01";
			break;
		case Constant.eConditionIndex.ATTACK_DOWN:
			strIcon = "result_icon01";
			strEff = "result_eff02";
			break;
		case Constant.eConditionIndex.DAMAGE_UP:
			strIcon = "result_icon02";
			strEff = "result_eff02";
			break;
		case Constant.eConditionIndex.DAMAGE_DOWN:
			strIcon = "result_icon02";
			strEff = "result_eff01";
			break;
		case Constant.eConditionIndex.ELEMENT_UP:
			strIcon = "result_icon00";
			strEff = "result_eff01";
			break;
		case Constant.eConditionIndex.ELEMENT_INVALID:
			strIcon = "result_icon00";
			strEff = "result_eff00";
			break;
		}
	}
}
