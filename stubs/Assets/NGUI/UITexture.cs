// Stand-in for NGUI's UITexture: a widget that keeps the texture it shows.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
