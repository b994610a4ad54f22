/*
 * Keeps a GUI element over a world-space target, offset by deltaPos, and hides it when the target
 * is off view or a pause or bank window is open.
 */
using UnityEngine;

public class HUDcontrol : MonoBehaviour
{
	private Camera gameCam;

	private Camera guiCam;

	public Transform target;

	public Vector3 deltaPos = Vector3.zero;

	public UIWidget container;

	private void Start()
	{
		gameCam = RPG_Camera.instance.GetComponent<Camera>();
		guiCam = NGUITools.FindCameraForLayer(base.gameObject.layer);
	}

	private void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Vector3 screenPoint = gameCam.WorldToScreenPoint(target.position + deltaPos);
		Vector3 viewportPoint = gameCam.WorldToViewportPoint(target.position + deltaPos);
		// Viewport coordinates within ±1 with z at or above zero, meaning in front of the camera,
		// count as on view.
		if (Mathf.Abs(viewportPoint.x) <= 1f && Mathf.Abs(viewportPoint.y) <= 1f && viewportPoint.z >= 0f)
		{
			bool isHidden = PausePvEWindow.instance != null && PausePvEWindow.instance.gameObject.activeSelf || BankWindow.instance != null && BankWindow.instance.gameObject.activeSelf;
			container.alpha = ((!isHidden) ? 1 : 0);
			if (isHidden)
			{
				return;
			}
		}
		else
		{
			container.alpha = 0f;
			return;
		}
		Vector3 position = guiCam.ScreenToWorldPoint(screenPoint);
		// Z is zeroed so the element lies on the GUI plane.
		position.z = 0f;
		base.transform.position = position;
	}
}
