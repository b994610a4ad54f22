using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The promotion settings: who sees ads and where, the lobby banners (images, links, the coins and
/// crystals each gives), and the rewards of the free-coins videos. The values are set on this object;
/// OnBannerParsed tells the banner that they are ready.
/// </summary>
public class PromoActionManager : MonoBehaviour
{
	public static PromoActionManager current;

	public static bool isInitiated = false;

	public static event Action OnBannerParsed;

	// Ads
	public bool NotForPayingUsers = true;
	public bool interstitialOnMPBattleShow = true;
	public bool interstitialOnStartSingleShow = true;
	public bool interstitialOnLobbyShow = true;
	public bool LobbyForPayingUsers = false;
	public bool LobbyForNewUsers = false;

	// A player below this level counts as a new user.
	public int newUserLevel = 3;

	// Lobby banners
	public bool bannersEnabled = false;
	public bool bannerOnLobbyWindowD = false;
	public bool bannerOnLobbyWindowMP = false;
	public bool bannerOnLobbyWindowPE = false;
	public int showAgainIndex = -1;
	public List<string> imageUrls = new List<string>();
	public List<string> urls = new List<string>();
	public List<int> coinsMetka = new List<int>();
	public List<int> gemsMetka = new List<int>();

	// Coins of each free-coins video, in order
	public List<object> requests = new List<object>();

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		isInitiated = true;
		if (OnBannerParsed != null)
		{
			OnBannerParsed();
		}
	}

	void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
	}

	/// <summary>
	/// True once the player has bought anything in the bank (BankController saves "ShowDamage").
	/// </summary>
	public static bool PayingUser()
	{
		return ProtectedPrefs.LoadBool("ShowDamage");
	}

	public static bool NewUser()
	{
		int level = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		return current != null && level < current.newUserLevel;
	}
}
