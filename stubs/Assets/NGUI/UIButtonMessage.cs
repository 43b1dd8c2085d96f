// Stand-in for NGUI's UIButtonMessage: on its trigger, sends functionName to the target (or its own object).
using UnityEngine;
using AnimationOrTween;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress || (isPressed ? trigger == Trigger.OnPressTrue : trigger == Trigger.OnPressFalse)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) UICamera.Notify(t.gameObject, functionName, gameObject);
		}
		else UICamera.Notify(go, functionName, gameObject);
	}
}
