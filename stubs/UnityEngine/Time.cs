// Stand-in for UnityEngine's Time: a fixed frame step of 1/30 s, so runs are repeatable; timeScale scales game time.
namespace UnityEngine {
	public class Time {
		internal const double Step = 1.0 / 30.0;
		internal static double s_Time, s_Unscaled, s_LevelLoad;
		internal static int s_Frame;
		static float s_Scale = 1f, s_Fixed = (float)Step;

		public static float deltaTime { get { return (float)(Step * s_Scale); } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return (float)Step; } }
		public static float fixedDeltaTime { get { return s_Fixed; } set { s_Fixed = value; } }
		public static float maximumDeltaTime { get; set; }
		public static float time { get { return (float)s_Time; } }
		public static float fixedTime { get { return (float)s_Time; } }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoad); } }
		public static int frameCount { get { return s_Frame; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = value < 0f ? 0f : value; } }

		// Time.time is the time at the start of the frame: 0 in the first frame.
		internal static void BeginFrame() { if (s_Frame++ > 0) { s_Unscaled += Step; s_Time += Step * s_Scale; } }
		internal static void Reset() { s_Time = s_Unscaled = s_LevelLoad = 0; s_Frame = 0; s_Scale = 1f; s_Fixed = (float)Step; }
	}
}
