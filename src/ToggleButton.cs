using UnityEngine;

/// <summary>
/// A two-state button: a tap flips IsActive, shows the sprite of that state and calls the matching
/// handlers (BtnSound/BtnMusic's CheckActive and CheckDeactive).
/// </summary>
public class ToggleButton : MonoBehaviour
{
	public GameObject activeSprite;

	public GameObject inactiveSprite;

	// Objects told "CheckActive" or "CheckDeactive" when the state is changed by a tap.
	public GameObject target;

	private bool isActive = true;

	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
			if (activeSprite != null)
			{
				activeSprite.SetActive(isActive);
			}
			if (inactiveSprite != null)
			{
				inactiveSprite.SetActive(!isActive);
			}
		}
	}

	void OnClick()
	{
		IsActive = !IsActive;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(IsActive ? "CheckActive" : "CheckDeactive", SendMessageOptions.DontRequireReceiver);
	}
}
