// Stand-in for UnityEngine's SystemInfo: fixed facts about a plain Android device.
namespace UnityEngine {
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public sealed class SystemInfo {
		/// <summary>
		/// The same string on every run here, unlike Unity, where each device reports its own.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string deviceName { get { return "standin"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 4.4"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static int processorCount { get { return 2; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsVibration { get { return false; } }
	}
}
