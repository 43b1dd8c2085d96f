/*
 * Shows the platform-specific commercial-law text. Setup registers BG_fade, picks the Android or
 * iOS child with message row 3 or 13 from the Agreement CSV, and activates that child. It then
 * adds the child's OK button, sets the label and registers two tweeners. On any other platform it
 * logs an error and exits before clicks and tweeners are set up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UI機種依存文字の特定商取引法画面
//-------------------------------
public class UIBNGCommercialLaw : UIBase
{
	public enum eButton
	{
		/// <summary>
		/// BG_fade is index 0 and the platform OK button index 1, matching the order they are
		/// added.
		/// </summary>
		BG_FADE = 0,
		CLOSE,

		MAX,
	}
	
	protected GameObject m_Panel_GARRIREX_commercialLaw;

	protected override IEnumerator Setup (params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_GARRIREX_commercialLaw", GlobalInterface.UIRootCenter.transform, false));

		// アッセットに保持.
		m_Panel_GARRIREX_commercialLaw = prefab;

		// ボタンイベント.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild( "BG_fade" ).gameObject );

		// プラットフォームによって違う表示
		GameObject platform = null;

		// メッセージ一行
		int message_id = 0;
		
		// The platform chooses both the child subtree and the CSV message row.
		switch (Utility.GetPlatform())
		{
			case Constant.ePlatform.ANDROID:
				platform = prefab.transform.FindChild("Android").gameObject;
				message_id = 3;
				break;
			case Constant.ePlatform.IOS:
				platform = prefab.transform.FindChild("iOS").gameObject;
				message_id = 13;
			break;
			default:
				Debug.LogError("Platform = " + Utility.GetPlatformString());
				// Exiting here leaves the panel with no registered buttons or tweeners.
				yield break;
		}
		if (platform == null)
		{
			yield break;
		}
		// プレハブのアクティブ化
		NGUITools.SetActive(platform, true);

		// Added after the platform child is resolved; it becomes index CLOSE.
		buttons.Add(platform.transform.FindChild("Button_OK").gameObject);

		// メッセージ取得
		ResourceCSV csv = new ResourceCSV();
		csv.Attach(ResourceManager.Instance.LoadCSV("Agreement"));

		ParameterStructures.Message message = new ParameterStructures.Message();
		// Reads row 3 on Android or row 13 on iOS from the same Agreement table the other legal
		// panels use.
		message.Initialize(csv, message_id);

		GameObject Label = platform.transform.FindChild("Panel_Rules/Label").gameObject;
		Label.GetComponent<UILabel>().text = message.GetMessage ();

		// Only the root and the active platform child take part in the tween.
		UITweener[] tweener = new UITweener[2];
		tweener[0] = prefab.GetComponent<UITweener>();
		tweener[1] = platform.GetComponent<UITweener>();
		
		InitializeClick(buttons);
		SetTweener(tweener);
		
		yield break;
	}

	/**
	 * OKボタンが押されたか？
	 */
	public bool IsClickCloseButton()
	{
		// Either the background or the OK button closes the panel.
		if (this.IsClick((int)UIBNGCommercialLaw.eButton.BG_FADE) ||
		    this.IsClick((int)UIBNGCommercialLaw.eButton.CLOSE))
		{
			return true;
		}

		// ボタンが押せて[Esc]ボタン押した時もOK判定
		if (this.IsEnableButton((int)UIBNGCommercialLaw.eButton.CLOSE) && 
			Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape counts only while the CLOSE button is enabled.
			return true;
		}

		return false;
	}
}
