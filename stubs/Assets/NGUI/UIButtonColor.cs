// Stand-in for NGUI's UIButtonColor: knows the target whose widget colour a button tints, and its default and disabled colours.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;
	public Color defaultColor = Color.white;

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget[] widgets = tweenTarget.GetComponents<UIWidget>();
		if (widgets.Length > 0) defaultColor = widgets[0].color;
	}
}
