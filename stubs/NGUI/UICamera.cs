// Stand-in for NGUI's UICamera: sits on the camera that draws the UI and delivers its taps. Tap is the stand-in's own way in for the host and tests.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The camera of the UI (the first UICamera's).
	public static Camera mainCamera
	{
		get
		{
			UICamera uiCam = Object.FindObjectOfType<UICamera>();
			return uiCam != null ? uiCam.GetComponent<Camera>() : null;
		}
	}

	// The camera that handles the events: here always the UI's.
	public static Camera currentCamera
	{
		get { return mainCamera; }
	}

	// Stand-in only: a tap on the object, as NGUI delivers it: OnPress(true), OnPress(false) and OnClick to the object,
	// then its UIButton's onClick list (while the button is enabled) and its UIEventListener's onClick.
	// An inactive object, or one whose collider is off, takes no tap.
	public static void Tap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
			return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && button.isEnabled)
			EventDelegate.Execute(button.onClick);
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onClick != null)
			try { listener.onClick(go); }
			catch (System.Exception e) { Debug.LogException(e); }
	}
}
