/*
 * Shows text that fades out. Update sets panel alpha to coolDown / colingDownTime and destroys the
 * object at zero, so with both at 2 the alpha is 0.5 after one second. The text reaches the label
 * only in Start.
 */
using System;
using UnityEngine;

public class MessageBox : BaseWindow
{
	public UILabel content;

	[NonSerialized]
	public string text;

	public float colingDownTime = 1f;

	private float coolDown;

	private void Start()
	{
		content.text = text;
		coolDown = colingDownTime;
	}

	public override void OnShow(object data)
	{
		text = data as string;
		colingDownTime = 2f;
	}

	private void Update()
	{
		if (!(coolDown <= 0f) && !(colingDownTime <= 0f))
		{
			coolDown -= Time.deltaTime;
			if (coolDown < 0f)
			{
				coolDown = 0f;
			}
			panel.alpha = coolDown / colingDownTime;
			if (coolDown == 0f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}
