/*
 * Builds a two-button confirmation panel from a prefab and fills each button label with one saved
 * account's name, rank and last login time: the backup ID's on A and the UUID's on B. It then
 * reports which button was clicked. Setup registers the buttons in the order the enum indices
 * expect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBackUpIDConfirm : UIBase
{
	// ボタンの種類
	public enum eButton
	{
		A = 0,  // [0]
		B = 1,  // [1]
		/// <summary>
		/// NUM is the button count, not a button.
		/// </summary>
		NUM = 2,
	}

	// コンストラクタ
	public UIBackUpIDConfirm()
	{
	}

	// セットアップ
	protected override IEnumerator Setup( object[] args = null )
	{
		// プレハブから生成.
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_BackUpID_Confirm", GlobalInterface.UIRootCenter.transform, false));

		// UITweenerの設定
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// ===========================
		// エディターで直接設定してもデフォルトのステータスでは時として適用されず.
		// また、コルーチンから実行したら適用されないので、ここで表示する文言を設定してください.
		// ===========================
		{
			// バックアップIDの情報.
			UserDataStructures.Save.Temp.Data data = UserDataManager.GetSave().m_Temp.m_BackupID;

			// ===========================
			GameObject Label = prefab.transform.FindChild("confirm/Button_A/Label").gameObject;
			// Both labels use dialog message 51. The login format leaves the month and hour
			// unpadded but pads the day.
			Label.GetComponent<UILabel>().text = UIManager.GetDialogContainMessage( 51,
																					data.m_strName,
																					data.m_iRank,
																					data.m_dtLogin.ToString("yyyy/M/dd H:mm") );
		}
		{
			// UUIDの情報.
			UserDataStructures.Save.Temp.Data data =UserDataManager.GetSave().m_Temp.m_UUID;

			// ===========================
			GameObject Label = prefab.transform.FindChild("confirm/Button_B/Label").gameObject;
			Label.GetComponent<UILabel>().text = UIManager.GetDialogContainMessage(	51,
					data.m_strName,
					data.m_iRank,
					data.m_dtLogin.ToString("yyyy/M/dd H:mm"));
		}

		// ボタンのイベントハンドラを登録.
		List<GameObject> buttons = new List<GameObject>();
		// List order sets the click indices, so Button_A must stay first to match eButton.A.
		buttons.Add( prefab.transform.FindChild("confirm/Button_A").gameObject ); // [0]
		buttons.Add( prefab.transform.FindChild("confirm/Button_B").gameObject ); // [1]
		InitializeClick( buttons );

		// All work above runs synchronously, so the coroutine ends here.
		yield break;
	}

	// IDAボタンが押されたか判定.
	public bool IsClickAButton()
	{
		return IsClick((int)eButton.A);
	}

	// IDBボタンが押されたか判定.
	public bool IsClickBButton()
	{
		return IsClick((int)eButton.B);
	}
}
