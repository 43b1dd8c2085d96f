// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on its object from 'from' to 'to'.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get {
			UIWidget[] w = GetComponents<UIWidget>();
			if (w.Length > 0) return w[0].alpha;
			UIPanel[] p = GetComponents<UIPanel>();
			return p.Length > 0 ? p[0].alpha : 1f;
		}
		set {
			UIWidget[] w = GetComponents<UIWidget>();
			if (w.Length > 0) { w[0].alpha = value; return; }
			UIPanel[] p = GetComponents<UIPanel>();
			if (p.Length > 0) p[0].alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
