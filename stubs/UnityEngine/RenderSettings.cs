// Stand-in for UnityEngine's RenderSettings, LightmapSettings and LightProbes: settings that are kept and light nothing.
namespace UnityEngine {
	public sealed class RenderSettings {
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public sealed class LightProbes : Object { }

	public sealed class LightmapSettings {
		public static LightProbes lightProbes;
	}
}
