// Stand-in for NGUI's UIInput: a text field whose value shows in its label; typing runs onChange, finishing runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	UILabel m_Label;

	/// <summary>The label that shows the text: its child "Label" as NGUI's prefabs hold it, else the first one at or under the input, else one added to it.</summary>
	public UILabel label
	{
		get {
			if (m_Label == null) { Transform t = transform.Find("Label"); if (t != null) m_Label = t.GetComponent<UILabel>(); }
			if (m_Label == null) { UILabel[] a = GetComponentsInChildren<UILabel>(true); if (a.Length > 0) m_Label = a[0]; }
			if (m_Label == null) m_Label = gameObject.AddComponent<UILabel>();
			return m_Label;
		}
		set { m_Label = value; }
	}

	public string value
	{
		get { return label.text; }
		set {
			if (label.text == value) return;
			label.text = value;
			Run(onChange);
		}
	}

	/// <summary>The keyboard is done: runs onSubmit.</summary>
	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}
}
