// Stand-in for UnityEngine.Input: keys, mouse and touches that the host feeds in.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_aKeysNext = new HashSet<KeyCode>(), s_aKeys = new HashSet<KeyCode>(), s_aKeysUpNext = new HashSet<KeyCode>(), s_aKeysUp = new HashSet<KeyCode>(), s_aKeysHeld = new HashSet<KeyCode>(), s_aKeyTapNext = new HashSet<KeyCode>();
		static readonly HashSet<int> s_aDownNext = new HashSet<int>(), s_aUpNext = new HashSet<int>(), s_aDown = new HashSet<int>(), s_aUp = new HashSet<int>(), s_aTapNext = new HashSet<int>();
		static Touch[] s_aTouches = new Touch[0];

		/// Host: a press of the key: down at the next frame, up at the one after.
		public static void SimulateKeyDown(KeyCode key) { s_aKeysNext.Add(key); s_aKeyTapNext.Add(key); }
		/// Host: the key goes down (true) or up (false) at the next frame, and stays so.
		public static void SimulateKey(KeyCode key, bool down) { (down ? s_aKeysNext : s_aKeysUpNext).Add(key); }
		/// Host: a tap of the mouse button: down at the next frame, up at the one after.
		public static void SimulateMouseDown(int button = 0) { s_aDownNext.Add(button); s_aTapNext.Add(button); }

		internal static void BeginFrame()
		{
			s_aKeys.Clear(); s_aKeys.UnionWith(s_aKeysNext); s_aKeysNext.Clear();
			s_aKeysUp.Clear(); s_aKeysUp.UnionWith(s_aKeysUpNext); s_aKeysUpNext.Clear();
			s_aKeysHeld.UnionWith(s_aKeys); s_aKeysHeld.ExceptWith(s_aKeysUp);
			foreach (KeyCode k in s_aKeys) if (s_aKeyTapNext.Remove(k)) s_aKeysUpNext.Add(k);
			s_aDown.Clear(); s_aDown.UnionWith(s_aDownNext); s_aDownNext.Clear();
			s_aUp.Clear(); s_aUp.UnionWith(s_aUpNext); s_aUpNext.Clear();
			foreach (int b in s_aDown) if (s_aTapNext.Remove(b)) s_aUpNext.Add(b);
		}
		internal static void Reset() { s_aKeysNext.Clear(); s_aKeys.Clear(); s_aKeysUpNext.Clear(); s_aKeysUp.Clear(); s_aKeysHeld.Clear(); s_aKeyTapNext.Clear(); s_aDownNext.Clear(); s_aUpNext.Clear(); s_aDown.Clear(); s_aUp.Clear(); s_aTapNext.Clear(); s_aTouches = new Touch[0]; }

		public static bool GetKeyDown(KeyCode key) { return s_aKeys.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_aKeysHeld.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_aKeysUp.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_aDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_aUp.Contains(button); }
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; }
		public static Touch[] touches { get { return (Touch[])s_aTouches.Clone(); } }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Escape = 27, C = 99, L = 108, P = 112, R = 114,
		Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad9 = 265,
		RightArrow = 275, LeftArrow = 276, LeftControl = 306, LeftAlt = 308
	}
}
