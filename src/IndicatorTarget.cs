using UnityEngine;

public class IndicatorTarget : MonoBehaviour
{
	public Transform targetIndicator;
	public bool constatly;
	private Transform tempTarget;

	public float timeForDeactivate = 2f;
	private float tempTime = 2f;

	/// <summary>
	/// The follow target is read once per enable, and the deactivate timer restarts.
	/// </summary>
	void OnEnable()
	{
		if (targetIndicator != null)
		{
			tempTarget = targetIndicator.GetComponent<GameUnitInfo>().hpbarPos;
			tempTime = timeForDeactivate;
		}
	}

	void Update()
	{
		// Unless constant, follows the target and hides itself after timeForDeactivate seconds.
		if (!constatly && targetIndicator != null)
		{
			if (tempTarget != null)
			{
				transform.position = tempTarget.position;
			}
			tempTime -= Time.deltaTime;
			if (tempTime <= 0)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
