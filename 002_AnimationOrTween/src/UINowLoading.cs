/*
 * Manages two loading overlays. One is a "sending" indicator, shown and hidden by SendingStart and
 * SendingEnd, which the PreExecute and PostExecute callbacks also call. The other is a "now
 * loading" panel with a randomly chosen tip, shown either at once or after a delay that
 * Callback_Run counts down in m_fTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINowLoading : UIBase
{
	private GameObject m_sending;
	private GameObject m_nowloading;
	private GameObject m_Tips;
	private GameObject m_Label;
	/// <summary>
	/// Remaining delay in seconds before the now-loading panel appears. A value of 0 or less means
	/// nothing is pending.
	/// </summary>
	private float m_fTime;

	protected override bool IsDefaultVisible()
	{
		return true;
	}

	/// <summary>
	/// construct
	/// </summary>
	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_nowloading", GlobalInterface.UIRootCenter.transform, false));
		m_sending = prefab.transform.FindChild("sending").gameObject;
		m_nowloading = prefab.transform.FindChild("nowloading").gameObject;
		m_Tips = m_nowloading.transform.FindChild("Tips").gameObject;
		m_Label = m_Tips.transform.FindChild("Label").gameObject;

		NGUITools.SetActive(m_sending, false);
		NGUITools.SetActive(m_nowloading, false);
		yield break;
	}

	/// <summary>
	/// Update
	/// </summary>	
	protected override void Callback_Run()
	{
		// Example: a 2.0 s delay shows the panel on the first frame where the accumulated
		// deltaTime reaches 2.0, and that happens only once, because m_fTime is then 0 or less.
		if (m_fTime > 0.0f) {
			m_fTime -= Time.deltaTime;
			if( m_fTime <= 0.0f ){
				NGUITools.SetActive(m_nowloading, true);
				Utility.PlayTween(m_nowloading.transform.FindChild("Tips").gameObject.GetComponent<UITweener>(),false);
			}
		}
	}

	/// <summary>
	/// ローディング開始
	/// </summary>
	public void SendingStart()
	{
		NGUITools.SetActive(m_sending, true);
	}
	
	/// <summary>
	/// ローディング終了
	/// </summary>
	public void SendingEnd()
	{
		NGUITools.SetActive(m_sending, false);
	}

	/// <summary>
	/// 簡易ローディング開始
	/// </summary>
	public void NowLoadingStart( float fDelay = 0.0f )
	{
		if( fDelay <= 0.0f )
		{
			NGUITools.SetActive(m_nowloading, true);

			Utility.PlayTween(m_nowloading.transform.FindChild("Tips").gameObject.GetComponent<UITweener>(),false);
		}
		else
		{
			m_fTime = fDelay;
		}

		// The integer form of Random.Range excludes its maximum, so with 5 rows the picked index
		// is 0 to 4. If the message fails to initialize, the tips keep their previous text and
		// visibility.
		int Number = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber(ParameterManager.eTable.TIPS_MESSAGE);
		
		if( Number <= 0 )
		{
			SetTips(string.Empty);
		}
		else
		{
			int now = UnityEngine.Random.Range(0,Number);
			int messageID = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger(ParameterManager.eTable.TIPS_MESSAGE,0,now);
			ParameterStructures.Message tips = new ParameterStructures.Message();
			if( tips.Initialize(ParameterManager.eTable.TIPS_MESSAGE, messageID) == true )
			{
				SetTips(tips.GetMessage());
			}
		}
	}
	
	/// <summary>
	/// 簡易ローディング終了
	/// </summary>
	public void NowLoadingEnd()
	{
		// Clearing the timer cancels any delayed show that is still pending.
		m_fTime = 0.0f;
		NGUITools.SetActive(m_nowloading, false);
	}

	public void SetTips( string tips )
	{
		// An empty string hides the tips object instead of showing a blank label.
		if( tips == string.Empty )
		{
			NGUITools.SetActive(m_Tips, false);
		}
		else
		{
			m_Label.GetComponent<UILabel>().text = tips;
			NGUITools.SetActive(m_Tips, true);
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override IEnumerator Callback_PreExecute( object[] args = null )
	{
		SendingStart();
		yield break;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override IEnumerator Callback_PostExecute( object[] args = null )
	{
		SendingEnd();
		yield break;
	}
}
