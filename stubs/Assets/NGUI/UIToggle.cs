// Stand-in for NGUI's UIToggle: a checkbox that starts as startsActive, flips on a click and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool m_bValue;

	public bool value
	{
		get { return m_bValue; }
		set {
			if (m_bValue == value) return;
			m_bValue = value;
			UIToggle prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	void Start() { value = startsActive; }

	void OnClick() { if (enabled) value = !value; }
}
