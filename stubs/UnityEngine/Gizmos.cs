// Stand-in for UnityEngine's Gizmos: editor drawing, which does nothing here.
namespace UnityEngine {
	public sealed class Gizmos {
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
