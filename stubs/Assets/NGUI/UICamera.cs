// Stand-in for NGUI's UICamera: delivers the touches the host makes (Press, Drag, Release) as NGUI's event system does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of the one touch the host drives.</summary>
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	static List<UICamera> s_aList = new List<UICamera>();
	static MouseOrTouch s_Touch = new MouseOrTouch();

	/// <summary>Receives the touches that hit no object.</summary>
	public static GameObject fallThrough;
	public static UICamera current;

	void OnEnable() { s_aList.Add(this); }
	void OnDisable() { s_aList.Remove(this); }

	/// <summary>Sends the message to every behaviour of the object, if it is active, as SendMessage does.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
		catch (System.Exception e) { Debug.LogException(e); }
	}

	/// <summary>A finger goes down on the object (null: on nothing, so on fallThrough): OnPress(true).</summary>
	public static void Press(GameObject go)
	{
		if (go == null) go = fallThrough;
		Begin();
		s_Touch.pressed = go;
		try { Notify(go, "OnPress", true); }
		finally { End(); }
	}

	/// <summary>The finger lifts over the object: OnPress(false) to the pressed object (else to this one), then OnClick when they are the same.</summary>
	public static void Release(GameObject go)
	{
		if (go == null) go = fallThrough;
		Begin();
		GameObject pressed = s_Touch.pressed;
		s_Touch.pressed = null;
		try {
			Notify(pressed != null ? pressed : go, "OnPress", false);
			if (go != null && pressed == go) Notify(go, "OnClick", null);
		}
		finally { End(); }
	}

	/// <summary>The finger moves by delta screen pixels while down: OnDrag(delta) to the pressed object.</summary>
	public static void Drag(Vector2 delta)
	{
		Begin();
		try { Notify(s_Touch.pressed, "OnDrag", delta); }
		finally { End(); }
	}

	static void Begin()
	{
		current = s_aList.Count > 0 ? s_aList[0] : null;
	}

	static void End()
	{
		current = null;
	}
}
