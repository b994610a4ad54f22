// Stand-in for UnityEngine's AudioListener: the global volume and pause flag; hears nothing.
namespace UnityEngine {
	public class AudioListener : Behaviour {
		static float s_Volume = 1f;
		public static float volume { get { return s_Volume; } set { s_Volume = value; } }
		public static bool pause { get; set; }
	}
}
