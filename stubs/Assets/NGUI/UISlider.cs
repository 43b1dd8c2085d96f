// Stand-in for NGUI's UISlider: keeps a value from 0 to 1 and runs onChange when it changes; its alpha fades its widgets.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	float m_fValue = 1f;
	float m_fAlpha = 1f;

	public float value
	{
		get { return m_fValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (m_fValue == v) return;
			m_fValue = v;
			UISlider prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	/// <summary>The alpha of the bar: set on every widget of the slider and under it.</summary>
	public float alpha
	{
		get { return m_fAlpha; }
		set {
			m_fAlpha = value;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value;
		}
	}
}
