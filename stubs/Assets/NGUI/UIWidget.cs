// Stand-in for NGUI's UIWidget: keeps the colour, alpha and size that the code sets and reads; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void MarkAsChanged() { }

	public virtual void MakePixelPerfect() { }

	public void Update() { }
}
