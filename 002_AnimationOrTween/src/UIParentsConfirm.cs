/*
 * A parental confirmation dialog with Agreement, Buy and Close buttons. Setup builds the panel,
 * registers its tweeners and registers the buttons in eButton order, so each IsClick query reads
 * the matching button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIParentsConfirm : UIBase
{
	public enum eButton{
		AGREEMENT = 0,
		BUY,
		CLOSE,
		NUM
	}

	protected GameObject m_Panel_Parents_Confirm;

	/// <summary>
	/// construct
	/// </summary>
	protected override IEnumerator Setup( System.Object[] args = null )
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Parents_Confirm", GlobalInterface.UIRootCenter.transform, false));
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		List<GameObject> buttons = new List<GameObject>();
		// The order Agreement, Buy, Close must match eButton, because the click indexes come from
		// this list.
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Agreement").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Buy").gameObject);
		buttons.Add(prefab.transform.FindChild("confirm/BG/Button_Close").gameObject);
		InitializeClick(buttons);

		yield break;
	}

	/// <summary>
	/// 同意ボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickAgreementButton()
	{
		return IsClick((int)eButton.AGREEMENT);
	}

	/// <summary>
	/// 購入ボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickBuyButton()
	{
		return IsClick((int)eButton.BUY);
	}

	/// <summary>
	/// 閉じるボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickCloseButton()
	{
		return IsClick((int)eButton.CLOSE);
	}
}
