// Stand-in for UnityEngine's Screen: a fixed screen size (set with SetResolution), sleep timeout and orientation.
namespace UnityEngine {
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public sealed class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen {
		static int s_Width = 1280, s_Height = 720;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		/// <summary>
		/// Always 160 in this stub, unlike Unity, which reports the device's dpi.
		/// </summary>
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool showCursor { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
	}
}
