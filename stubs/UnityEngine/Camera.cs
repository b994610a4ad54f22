// Stand-in for UnityEngine's Camera: draws nothing; projects with a plain pinhole (or orthographic) camera over the
// whole Screen.width x Screen.height, from its transform's position and rotation (scale ignored, as in Unity).
// Camera.main is the first enabled camera on an active object tagged "MainCamera".
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public int cullingMask = -1;

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera current { get { return null; } }
		public static Camera[] allCameras {
			get { return EngineHost.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the view's height, at depth z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			var t = transform;
			var p = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = HalfHeight(p.z);
			if (h == 0f) h = 1e-6f;
			return new Vector3(p.x / (h * aspect) * 0.5f + 0.5f, p.y / h * 0.5f + 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			var p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			var t = transform;
			return t.position + t.rotation * p;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { var v = WorldToViewportPoint(position); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
		public Ray ViewportPointToRay(Vector3 position) {
			var t = transform;
			var start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(start, orthographic ? t.forward : start - t.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
