// Stand-in for NGUI's TweenColor: tints the colour of the widget on its object from 'from' to 'to'.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { UIWidget[] w = GetComponents<UIWidget>(); return w.Length > 0 ? w[0].color : Color.white; }
		set { UIWidget[] w = GetComponents<UIWidget>(); if (w.Length > 0) w[0].color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
