// Stand-in for the NGUIUtilScalableUIRoot script: sizes the UIRoot on its object so that manualWidth x manualHeight fits the screen.
using UnityEngine;

public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	public int manualWidth = 640;
	public int manualHeight = 1136;

	void Update()
	{
		UIRoot[] roots = GetComponents<UIRoot>();
		if (roots.Length == 0 || Screen.width <= 0) return;
		// A screen narrower than the design keeps the full width visible by growing the height.
		roots[0].manualHeight = Mathf.Max(manualHeight, manualWidth * Screen.height / Screen.width);
	}
}
