// Stand-in for NGUI's UIButton: a button that takes taps while its collider is on, and runs its onClick list on a tap (see UICamera.Tap).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// As NGUI's: the button is enabled while it and its collider are; switching it switches the collider (or the button when it has none).
	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
			state = value ? State.Normal : State.Disabled;
		}
	}
}
