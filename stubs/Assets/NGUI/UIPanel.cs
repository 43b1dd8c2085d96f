// Stand-in for NGUI's UIPanel: keeps its alpha and clip offset; its view is the screen in UI units.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;

	public Vector2 GetViewSize()
	{
		float f = UIRoot.GetPixelSizeAdjustment(gameObject);
		return new Vector2(Screen.width * f, Screen.height * f);
	}
}
