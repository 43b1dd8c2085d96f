// Stand-in for NGUI's UITable: keeps its sorting and reposition request; it lays nothing out.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public bool repositionNow;

	public void Reposition() { repositionNow = false; }
}
