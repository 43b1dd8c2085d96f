// Stand-in for NGUI's UIButtonMessage: on its trigger, sends functionName to the target (or its own object).
using UnityEngine;
using AnimationOrTween;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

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
		UICamera.Notify(go, functionName, gameObject);
	}
}
