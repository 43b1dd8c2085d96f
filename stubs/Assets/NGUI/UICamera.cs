// Stand-in for NGUI's UICamera: delivers the touches the host makes (Press, Drag, Release) as NGUI's event system does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of the one touch the host drives.</summary>
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	static MouseOrTouch s_Touch = new MouseOrTouch();

	/// <summary>Receives the touches that hit no object.</summary>
	public static GameObject fallThrough;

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
		s_Touch.pressed = go;
		Notify(go, "OnPress", true);
	}

	/// <summary>The finger lifts over the object: OnPress(false) to the pressed object (else to this one), then OnClick when they are the same.</summary>
	public static void Release(GameObject go)
	{
		if (go == null) go = fallThrough;
		GameObject pressed = s_Touch.pressed;
		s_Touch.pressed = null;
		Notify(pressed != null ? pressed : go, "OnPress", false);
		if (go != null && pressed == go) Notify(go, "OnClick", null);
	}

	/// <summary>The finger moves by delta screen pixels while down: OnDrag(delta) to the pressed object.</summary>
	public static void Drag(Vector2 delta)
	{
		Notify(s_Touch.pressed, "OnDrag", delta);
	}
}
