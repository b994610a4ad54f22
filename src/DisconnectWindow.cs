using UnityEngine;

/// <summary>
/// A popup inside a window telling that the server or the internet cannot be reached.
/// </summary>
public class DisconnectWindow : MonoBehaviour
{
	public UILabel titleLabel;

	public UILabel messageLabel;

	// Closes the popup; shown only when the popup may be closed by the player.
	public GameObject okButton;

	public void Init(string title, string message, bool canClose)
	{
		if (titleLabel != null)
		{
			titleLabel.text = title;
		}
		if (messageLabel != null)
		{
			messageLabel.text = message;
		}
		if (okButton != null)
		{
			okButton.SetActive(canClose);
		}
		gameObject.SetActive(true);
	}

	public void OnBtnOkClick()
	{
		gameObject.SetActive(false);
	}
}
