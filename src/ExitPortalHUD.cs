/*
 * Shows the exit portal HUD only once the PvE tutorial is done, and shows its arrow and message
 * only while the local player is near the portal.
 */
using UnityEngine;

public class ExitPortalHUD : MonoBehaviour
{
	public GameObject arrow;

	public GameObject container;

	public UILabel message;

	public Transform portalTransform;

	private bool isActive;

	private float checkTimer;

	private void Start()
	{
	}

	private void OnEnable()
	{
		isActive = container.activeSelf;
		// Starting at 5 makes the first LateUpdate run the check at once.
		checkTimer = 5f;
	}

	private void LateUpdate()
	{
		if (checkTimer < 5f)
		{
			checkTimer += Time.deltaTime;
			return;
		}
		if (!Settings.isGamePvETutorialDone())
		{
			// Only this branch resets the timer, so once the tutorial is done the check runs every
			// frame.
			checkTimer = 0f;
			if (isActive)
			{
				isActive = false;
				container.SetActive(value: false);
			}
			return;
		}
		if (!isActive)
		{
			isActive = true;
			container.SetActive(value: true);
		}
		if (portalTransform != null && GameController.ourGameUnitPlayer != null)
		{
			// 16000 is a squared distance, about 126.5 units.
			if ((GameController.ourGameUnitPlayer.gameObject.transform.position - portalTransform.position).sqrMagnitude > 16000f)
			{
				arrow.SetActive(value: false);
				message.gameObject.SetActive(value: false);
			}
			else
			{
				arrow.SetActive(value: true);
				message.gameObject.SetActive(value: true);
			}
		}
	}
}
