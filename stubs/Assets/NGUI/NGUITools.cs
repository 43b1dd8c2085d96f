// Stand-in for NGUI's NGUITools: the activation helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Activates or deactivates the object. When activating in compatibility mode and none of the
	/// children is active, the children are activated as well, down the hierarchy.
	/// </summary>
	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		if (state) Activate(go.transform, compatibilityMode);
		else if (go.activeSelf) go.SetActive(false);
	}

	static void Activate(Transform t, bool compatibilityMode)
	{
		if (!t.gameObject.activeSelf) t.gameObject.SetActive(true);
		if (!compatibilityMode) return;
		int count = t.childCount;
		for (int i = 0; i < count; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < count; ++i) Activate(t.GetChild(i), true);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}
