// Stand-in for the unity-webview plugin's WebViewObject: keeps the page it was asked to show, draws nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string m_strURL = string.Empty;
	public bool m_bVisible = false;
	/// <summary>No page runs here, so the callback is never called.</summary>
	public void Init(Action<string> cb) { }

	public void LoadURL(string url) { m_strURL = url; }

	public void SetVisibility(bool visible) { m_bVisible = visible; }

	/// <summary>Nothing is drawn, so the margins have no effect.</summary>
	public void SetMargins(int left, int top, int right, int bottom) { }

	/// <summary>No page runs here, so the script has no effect.</summary>
	public void EvaluateJS(string js) { }
}
