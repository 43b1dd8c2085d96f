// Stand-in for NGUI's UIRoot: a fixed-size root of manualHeight UI units for the screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public float GetPixelSizeAdjustment(int height) { return (float)manualHeight / Mathf.Max(2, height); }

	/// <summary>UI units per screen pixel under the root above the object; 1 without a root.</summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) {
			UIRoot[] roots = t.GetComponents<UIRoot>();
			if (roots.Length > 0) return roots[0].GetPixelSizeAdjustment(Screen.height);
		}
		return 1f;
	}
}
