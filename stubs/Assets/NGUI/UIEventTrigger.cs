// Stand-in for NGUI's UIEventTrigger: runs its onPress, onRelease and onClick lists on those touches; presses and clicks only while enabled (a disabled button takes no new touch), releases always.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }

	void OnClick() { Run(onClick); }

	void Run(List<EventDelegate> list)
	{
		if (current != null || (!enabled && list != onRelease)) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}
