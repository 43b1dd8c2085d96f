// Stand-in for UnityEngine.TouchScreenKeyboard: the on-screen keyboard, typed into by the host.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_Last;
		public string text;
		public bool done { get; private set; }
		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text)
		{
			s_Last = new TouchScreenKeyboard { text = text ?? string.Empty, active = true };
			return s_Last;
		}

		/// <summary>Host side: the last opened keyboard, if still open.</summary>
		public static TouchScreenKeyboard current { get { return s_Last != null && s_Last.active ? s_Last : null; } }

		/// <summary>Host side: types TEXT into the open keyboard and presses done (or cancels). False when none is open.</summary>
		public static bool SimulateInput(string text, bool cancel = false)
		{
			TouchScreenKeyboard k = current;
			if (k == null) return false;
			if (!cancel) k.text = text;
			k.done = !cancel;
			k.active = false;
			return true;
		}
	}
}
