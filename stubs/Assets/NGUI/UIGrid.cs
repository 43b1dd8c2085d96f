// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	bool m_bReposition;

	/// <summary>Asks for a reposition on the next update.</summary>
	public bool repositionNow { get { return m_bReposition; } set { if (value) { m_bReposition = true; enabled = true; } } }

	void Start() { Reposition(); enabled = false; }

	void Update()
	{
		if (m_bReposition) Reposition();
		enabled = false;
	}

	/// <summary>Places the active children in one row, in name order when sorted alphabetically.</summary>
	public void Reposition()
	{
		m_bReposition = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) {
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0;
		foreach (Transform t in list) {
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
