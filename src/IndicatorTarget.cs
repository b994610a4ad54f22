/*
 * Keeps this indicator on the health-bar point of targetIndicator and hides it after
 * timeForDeactivate seconds, restarting the countdown on each enable. With constatly set, it
 * neither follows nor hides.
 */
using UnityEngine;

public class IndicatorTarget : MonoBehaviour
{
	public Transform targetIndicator;
	public bool constatly;
	private Transform followPoint;

	public float timeForDeactivate = 2f;
	private float timeLeft = 2f;

	void OnEnable()
	{
		if (targetIndicator != null)
		{
			followPoint = targetIndicator.GetComponent<GameUnitInfo>().hpbarPos;
			timeLeft = timeForDeactivate;
		}
	}

	void Update()
	{
		if (!constatly && targetIndicator != null)
		{
			if (followPoint != null)
			{
				transform.position = followPoint.position;
			}
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
