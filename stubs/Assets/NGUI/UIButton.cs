// Stand-in for NGUI's UIButton: on a click while enabled, runs onClick with UIButton.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Stands in for the button's collider, which isEnabled switches.</summary>
	bool m_bColliderEnabled = true;
	string m_strNormalSprite;

	/// <summary>Enabled while the behaviour and its collider are; a disabled button ignores touches.</summary>
	public bool isEnabled
	{
		get { return enabled && m_bColliderEnabled; }
		set { if (isEnabled != value) m_bColliderEnabled = value; }
	}

	/// <summary>The sprite shown in the normal state; setting it also shows it on the target's sprite.</summary>
	public string normalSprite
	{
		get { return m_strNormalSprite; }
		set {
			m_strNormalSprite = value;
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			UISprite[] sprites = go.GetComponents<UISprite>();
			if (sprites.Length > 0) sprites[0].spriteName = value;
		}
	}

	/// <summary>A disabled button takes no press.</summary>
	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
