/*
 * Creates one row of a ranking reward list from one of two prefabs and fills it. TYPE_00 rows show
 * a rank range label and TYPE_01 rows show a reward item, so each setter returns early on the
 * other type. Rows can be laid out using either the static per-type height or the measured
 * collider height, and are placed with SetPosition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;



public class DanceHallUIPayForm : UIFormBase
{
	public enum eType
	{
		TYPE_00 = 0,
		TYPE_01 = 1,

		NUM,
	}

	protected GameObject m_PayForm;
	protected GameObject m_Unit_Everything;
	protected eType m_eType;
	/// <summary>
	/// All BoxColliders under the prefab, inactive ones included, captured at setup for GetHeight.
	/// </summary>
	protected BoxCollider[] m_aCollider;

	/// <summary>
	/// Keeps the current z so only the 2D layout position changes; does nothing before setup.
	/// </summary>
	public void SetPosition(Vector2 pos)
	{
		if(m_PayForm == null){return;}
		m_PayForm.transform.localPosition = new Vector3(pos.x, pos.y, m_PayForm.transform.localPosition.z);
	}

	/// <summary>
	/// Sums the y size of every collider, so a row with two colliders 50 high reports 100; returns
	/// 0 before setup.
	/// </summary>
	public float GetHeight()
	{
		if(m_aCollider == null){return 0.0f;}

		float fHeight = 0.0f;
		for(int i=0; i<m_aCollider.Length; i++)
		{
			fHeight += m_aCollider[i].size.y;
		}

		return fHeight;
	}

	/// <summary>
	/// Fixed layout heights per type, usable before any instance exists; any other value gives 0.
	/// </summary>
	public static float GetHeight(eType type)
	{
		float fHeight = 0.0f;

		switch(type)
		{
		case eType.TYPE_00: fHeight =  50.0f; break;
		case eType.TYPE_01: fHeight = 100.0f; break;
		}

		return fHeight;
	}

	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override void SetupImmediately(params System.Object[] args)
	{
		// Exactly two arguments are required, an eType and a parent Transform; any other count
		// reports failure through SetupResult. The casts below throw if the types differ.
		if(args == null || args.Length != 2)
		{
			SetupResult(false); // error.
			return;
		}

		eType type = (eType)args[0];
		Transform parent = (Transform)args[1];
		
		// Indexed by the eType value, so the entries must stay in enum order.
		string[] JOB_PATH =
		{
			"Prefabs/Units/Pay_form_00",
			"Prefabs/Units/Pay_form_01",
		};
		
		// Create gameObject.
		GameObject PayForm = Add(Utility.CreateGameObject(JOB_PATH[(int)type], parent, false));
		m_PayForm = PayForm;
		
		m_aCollider = PayForm.GetComponentsInChildren<BoxCollider>(true);
		m_eType = type;
	}

	public void SetRankingPay(UserDataStructures.DanceHall.RankingPay rankingpay)
	{
		if(rankingpay == null){return;}
		if(m_eType != eType.TYPE_00){return;}
		
		GameObject Label_rankingpay = m_PayForm.transform.FindChild("Label_rankingpay").gameObject;
		
		// Picks a message by range. Min 1 and max 1 uses 1000. A max of 0 or below means no upper
		// bound and passes only min to 1002, so 11 and 0 give 1002(11). Otherwise 1001 gets both
		// values, so 4 and 10 give 1001(4, 10).
		if(rankingpay.m_iMinRank == 1 &&
		   rankingpay.m_iMaxRank == 1)
		{
			Label_rankingpay.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1000);
		}
		else if(rankingpay.m_iMaxRank <= 0)
		{
			Label_rankingpay.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1002, rankingpay.m_iMinRank);
		}
		else
		{
			Label_rankingpay.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1001, rankingpay.m_iMinRank, rankingpay.m_iMaxRank);
		}
	}

	public void SetRankingPayItem(UserDataStructures.DanceHall.RankingPayItem rankingpayitem)
	{
		if(rankingpayitem == null){return;}
		if(m_eType != eType.TYPE_01){return;}
		
		UserDataStructures.Item itemData = UserDataManager.GetItem(rankingpayitem.m_eItemID);
		// If the item ID is not found in the user data, the row is left unfilled.
		if(itemData != null)
		{
			GameObject Everything = m_PayForm.transform.FindChild("Everything").gameObject;
			GameObject EverythingName = m_PayForm.transform.FindChild("EverythingName").gameObject;
			GameObject Label_effect = m_PayForm.transform.FindChild("Effects/Label_effect").gameObject;
			GameObject numbers = m_PayForm.transform.FindChild("numbers").gameObject;
			GameObject Label_value = numbers.transform.FindChild("Label_value").gameObject;

			switch(rankingpayitem.m_eItemID)
			{
			// For characters and accessories, m_iItemNumber is used as the ID that builds the
			// preview, and the count row is hidden. For every other item it is the quantity shown
			// in Label_value.
			case Constant.eItemID.CHARACTER:
				ParameterStructures.Character character = new ParameterStructures.Character();
				character.InitializeFromCharaID(rankingpayitem.m_iItemNumber);
				GameObject pos_chara = Everything.transform.FindChild("pos_chara").gameObject;
				Add(UIManager.CreateUnitElementCL(character, pos_chara.transform, true));
				EverythingName.GetComponent<UILabel>().text = character.name_msg.GetMessage();
				Label_effect.GetComponent<UILabel>().text = itemData.m_Item.detail_msg.GetMessage();
				NGUITools.SetActive(numbers, false);
				break;
			case Constant.eItemID.ACCESSORY:
				GameObject pos_accessory = Everything.transform.FindChild("pos_allitem").gameObject;
				ParameterStructures.Accessory accessory = new ParameterStructures.Accessory();
				accessory.InitializeFromAccessoryID(rankingpayitem.m_iItemNumber);
				Add(UIManager.CreateUnitAccessory(accessory, pos_accessory.transform, 0, 1));
				EverythingName.GetComponent<UILabel>().text = accessory.name_msg.GetMessage();
				Label_effect.GetComponent<UILabel>().text = itemData.m_Item.detail_msg.GetMessage();
				NGUITools.SetActive(numbers, false);
				break;
			default:
				GameObject pos_Item = Everything.transform.FindChild("pos_allitem").gameObject;
				Add(UIManager.CreateUnitItem(itemData.m_Item, pos_Item.transform));
				EverythingName.GetComponent<UILabel>().text = itemData.m_Item.name_msg.GetMessage();
				Label_effect.GetComponent<UILabel>().text = itemData.m_Item.detail_msg.GetMessage();
				Label_value.GetComponent<UILabel>().text = rankingpayitem.m_iItemNumber.ToString();
				break;
			}

		}
	}
}
