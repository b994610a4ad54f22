using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match chat and kill feed, on the player prefab. The master gives each player (view id) a
/// colour from the palette (SetPlayerColor, buffered to everybody); names in messages are written
/// in NGUI colour tags of that colour. The first instance (our player's) is the singleton.
/// </summary>
public class ChatController : Photon.MonoBehaviour
{
	public static ChatController instance;

	// Colours in NGUI's hex form, handed out in this order.
	public string[] palette = new string[] { "FF0000", "00FF00", "3399FF", "FFFF00", "FF00FF", "00FFFF", "FF8000", "9966FF" };

	public Dictionary<int, string> playerChatColors = new Dictionary<int, string>();

	// Chat lines, newest last; at most maxMessages are kept.
	public List<string> messages = new List<string>();
	public int maxMessages = 6;
	public UILabel chatLabel;

	// Kill feed: the last kill line and how many kills were reported since the last restore.
	public string lastDeathMessage = string.Empty;
	public int deathCount;

	// The device's keyboard while the player types a line.
	TouchScreenKeyboard keyboard;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	ChatController Shared()
	{
		return instance != null ? instance : this;
	}

	/// <summary>
	/// A palette colour nobody has yet, or string.Empty when all are taken.
	/// </summary>
	public string GetFreeColor()
	{
		for (int i = 0; i < palette.Length; i++)
		{
			if (!playerChatColors.ContainsValue(palette[i]))
			{
				return palette[i];
			}
		}
		return string.Empty;
	}

	public void SetPlayerColor(int viewId, string color)
	{
		if (PhotonNetwork.offlineMode)
		{
			SetPlayerColorRPC(viewId, color);
		}
		else
		{
			photonView.RPC("SetPlayerColorRPC", PhotonTargets.AllBuffered, viewId, color);
		}
	}

	// RPCs arrive on the sender's copy of the player; the table and the chat live in the singleton.
	[RPC]
	void SetPlayerColorRPC(int viewId, string color)
	{
		Shared().playerChatColors[viewId] = color;
	}

	public void RemovePlayerColor(int viewId)
	{
		if (PhotonNetwork.offlineMode)
		{
			RemovePlayerColorRPC(viewId);
		}
		else
		{
			photonView.RPC("RemovePlayerColorRPC", PhotonTargets.AllBuffered, viewId);
		}
	}

	[RPC]
	void RemovePlayerColorRPC(int viewId)
	{
		Shared().playerChatColors.Remove(viewId);
	}

	/// <summary>
	/// The player's colour in hex, or string.Empty when he has none.
	/// </summary>
	public string GetPlayerColorById(int viewId)
	{
		string color;
		if (viewId != 0 && playerChatColors.TryGetValue(viewId, out color) && color != null)
		{
			return color;
		}
		return string.Empty;
	}

	/// <summary>
	/// The player's colour as a Color (white when he has none).
	/// </summary>
	public Color GetColorRGB(int viewId)
	{
		string hex = GetPlayerColorById(viewId);
		if (hex.Length < 6)
		{
			return Color.white;
		}
		int value = System.Convert.ToInt32(hex.Substring(0, 6), 16);
		return new Color(((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f, 1f);
	}

	/// <summary>
	/// Sends a line to everybody's chat (only to our own offline).
	/// </summary>
	public void AddSimpleMessage(string message)
	{
		if (PhotonNetwork.offlineMode)
		{
			AddMessageRPC(message);
		}
		else
		{
			photonView.RPC("AddMessageRPC", PhotonTargets.All, message);
		}
	}

	[RPC]
	public void AddMessageRPC(string message)
	{
		if (Shared() != this)
		{
			instance.AddMessageRPC(message);
			return;
		}
		messages.Add(message);
		while (messages.Count > maxMessages)
		{
			messages.RemoveAt(0);
		}
		Debug.Log("Chat: " + message);
		if (chatLabel != null)
		{
			chatLabel.text = string.Join("\n", messages.ToArray());
		}
	}

	/// <summary>
	/// Kill feed: killer and victim are already coloured.
	/// </summary>
	public void UpdateDeathCount(string killer, string victim)
	{
		deathCount++;
		lastDeathMessage = killer + "  >  " + victim;
	}

	/// <summary>
	/// A new life: the kill feed starts empty again.
	/// </summary>
	public void RestoreDeathCount()
	{
		deathCount = 0;
		lastDeathMessage = string.Empty;
	}

	/// <summary>
	/// Opens the chat input (the device keyboard).
	/// </summary>
	public void OpenKeyboard()
	{
		keyboard = TouchScreenKeyboard.Open(string.Empty);
	}

	/// <summary>
	/// When the keyboard is done, its line goes to everybody's chat after our player's name in his colour; an empty or
	/// cancelled line sends nothing.
	/// </summary>
	void Update()
	{
		if (keyboard == null || !keyboard.done)
		{
			return;
		}
		if (!keyboard.wasCanceled && !string.IsNullOrEmpty(keyboard.text))
		{
			AddSimpleMessage("[" + GetPlayerColorById(photonView.viewID) + "]" + (PhotonNetwork.offlineMode ? Settings.PlayerName : PhotonNetwork.player.name) + "[-]: " + keyboard.text);
		}
		keyboard = null;
	}
}
