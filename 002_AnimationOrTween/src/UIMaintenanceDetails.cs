/*
 * Shows the maintenance notice panel. Setup builds it under the centered UI root and gives its
 * tweeners to SetTweener as the open animation. It then fills the subtitle and body from
 * NetworkManager and registers the close button at index 0.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メンテナンス詳細
/// </summary>
public class UIMaintenanceDetails : UIBase
{
	/// <summary>
	/// CLOSE is the index of the single button registered in Setup.
	/// </summary>
	public enum eButton
	{
		CLOSE = 0,
		NUM
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <returns>The setup.</returns>
	/// <param name="args">Arguments.</param>
	protected override IEnumerator Setup(object[] args = null)
	{
		// プレハブ生成
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_maintenance_Details", GlobalInterface.UIRootCenter.transform, false));
		
		// オープンアニメをセット
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		
		// サブタイトル
		GameObject label = ((Transform)prefab.transform.FindChild("notice/subtitle/label")).gameObject;
		label.GetComponent<UILabel>().text = NetworkManager.Instance.GetMainteTitle();
		// 内容
		GameObject Label_details = ((Transform)prefab.transform.FindChild( "notice/Panel_Details/Label_details" )).gameObject;
		Label_details.GetComponent<UILabel>().text = NetworkManager.Instance.GetMainteBody();

		// ボタンをくるくるアニメに設定
		System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();
		buttons.Add( ((Transform)prefab.transform.FindChild( "notice/Button01/Button_Close" )).gameObject );

		InitializeClick( buttons );

		yield break;
	}

	// 閉じる
	public bool IsClickCloseButton()
	{
		// 一方は、どんなダイアログが表示されている場合にもタイトルに戻れるように
		// Keycodeを拾い、「戻る」としているが、
		// あまり他の部分をいじりたくないので条件にプラスしている。
		if( IsClick( (int)eButton.CLOSE ) ) {
			return true;
		}
		else if( IsEnableButton( (int)eButton.CLOSE ) && Input.GetKeyDown( KeyCode.Escape ) ) {
			return true;
		}
		return false;
	}
}
