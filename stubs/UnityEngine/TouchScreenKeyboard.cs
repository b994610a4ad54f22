// Stand-in for UnityEngine's TouchScreenKeyboard: the device's keyboard, opened by the game and closed by the user.
// Host side (stand-in only): Type gives the open keyboard its text and presses Done.
namespace UnityEngine {
	public sealed class TouchScreenKeyboard {
		static TouchScreenKeyboard s_Open;

		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public static TouchScreenKeyboard Open(string text) { s_Open = new TouchScreenKeyboard { text = text }; return s_Open; }

		// ---- host side (stand-in only) ----
		// The open keyboard takes the text and closes with Done; false when none is open.
		public static bool Type(string text) {
			if (s_Open == null) return false;
			s_Open.text = text; s_Open.done = true; s_Open = null;
			return true;
		}
	}
}
