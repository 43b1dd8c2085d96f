// Stand-in for NGUI's UIScrollView: remembers where its panel started; ResetPosition scrolls back there.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	bool m_bInit;
	Vector3 m_vStartPosition;
	Vector2 m_vStartClipOffset;

	void Awake() { Init(); }

	void Init()
	{
		if (m_bInit) return;
		m_bInit = true;
		m_vStartPosition = transform.localPosition;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) m_vStartClipOffset = panels[0].clipOffset;
	}

	/// <summary>Moves the panel and its clip offset back to the start of the content.</summary>
	public void ResetPosition()
	{
		Init();
		transform.localPosition = m_vStartPosition;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) panels[0].clipOffset = m_vStartClipOffset;
	}
}
