// Stand-in for NGUI's NGUITools: the helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
	// The first T on the transform or one of its parents.
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	// The camera that draws the given layer (a UICamera's first).
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uiCam in Object.FindObjectsOfType<UICamera>()) {
			Camera cam = uiCam.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & mask) != 0)
				return cam;
		}
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0)
				return cam;
		return null;
	}
}
