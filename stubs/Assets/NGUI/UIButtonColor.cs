// Stand-in for NGUI's UIButtonColor: knows the target whose widget colour a button tints, and its default, pressed and disabled colours.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;
	public Color defaultColor = Color.white;
	Color m_Pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget[] widgets = tweenTarget.GetComponents<UIWidget>();
		if (widgets.Length > 0) defaultColor = widgets[0].color;
	}

	/// <summary>A touch going down (or the code's own OnPress) tints the target to the pressed colour; lifting it restores the default.</summary>
	protected virtual void OnPress(bool isPressed)
	{
		if (enabled) TweenColor.Begin(tweenTarget, duration, isPressed ? m_Pressed : defaultColor);
	}
}
