using UnityEngine;

/// <summary>
/// The player's state and the game's options. Values the player earns or chooses are kept through
/// ProtectedPrefs under the keys the rest of the code reads and writes.
/// </summary>
public static class Settings
{
	/// <summary>
	/// The store the build is made for.
	/// </summary>
	public enum typeStore
	{
		GoogleMarketStore,
		AmazonStore
	}

	public static typeStore currentStore = typeStore.GoogleMarketStore;

	public static EGameMode gameMode = EGameMode.Release;

	// The store's licence key for the signature check; none is shipped.
	public static string PublicKey = string.Empty;

	// Sent to the game server on connect; rooms are matched by it.
	public static string version = "1.0.1";

	// Options of the device and the build
	public static bool highQuality = true;
	public static bool versionLow = false;
	public static bool lowMemory = false;
	public static bool lowMemoryLargeArena = false;
	public static bool simulateLag = false;

	// Options of the match screens
	public static bool isTimeMatchEnabled = true;
	public static bool IsEnabledGameHealthBar = true;
	public static bool showChat = true; // chat is shown
	public static bool showPlayerName = true;
	public static bool showBars = true;
	public static bool showFlyGUI = true;
	public static bool IsAgainTutorial = false;

	// Camera control
	public static bool flipCamera = false;
	public static float sensitivity = 1f;

	// Colours of the shop's buttons
	public static Color enabledButtonColor = new Color(0.8f, 0.55f, 0.2f, 1f);
	public static Color disabledButtonColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static Color greenBtnColor = new Color(0.3f, 0.8f, 0.3f, 1f);
	public static Color grayBtnColor = new Color(0.6f, 0.6f, 0.6f, 1f);

	// Icon per shop category (indexed by ShopItemTypes); empty keeps the default icon.
	public static string[] CategoryIconNames = new string[8];

	// Per pet platform: its unlock price in crystals, the player level it needs, and whether it is unlocked.
	public static int[] Gems = new int[] { 0, 50, 100, 150, 200 };
	public static int[] AvailableLevel = new int[] { 1, 3, 5, 7, 9 };
	public static bool[] IsEnablePetPlatform = LoadPetPlatforms();

	/// <summary>
	/// The equipped item id of each slot, indexed by ShopItemTypes, saved under "SlotNumber" + index.
	/// </summary>
	public static string[] equippedItems = LoadSlots("SlotNumber", 8);

	/// <summary>
	/// The pet id on each pet platform, saved under "PetSlotNumber" + index.
	/// </summary>
	public static string[] pets = LoadSlots("PetSlotNumber", 5);

	public static bool IsSound
	{
		get { return ProtectedPrefs.LoadBool("IsSound", true); }
		set { ProtectedPrefs.SaveBool("IsSound", value); }
	}

	public static bool IsMusic
	{
		get { return ProtectedPrefs.LoadBool("IsMusic", true); }
		set { ProtectedPrefs.SaveBool("IsMusic", value); }
	}

	public static int CoinsCount
	{
		get { return ProtectedPrefs.LoadInt("CoinsCount_"); }
		set { ProtectedPrefs.SaveInt("CoinsCount_", value); }
	}

	public static int CrystalCount
	{
		get { return ProtectedPrefs.LoadInt("CrystalCount_"); }
		set { ProtectedPrefs.SaveInt("CrystalCount_", value); }
	}

	public static int playerExp
	{
		get { return ProtectedPrefs.LoadInt("PlayerExp"); }
		set { ProtectedPrefs.SaveInt("PlayerExp", value); }
	}

	public static string PlayerName
	{
		get { return ProtectedPrefs.LoadString("PlayerName"); }
		set { ProtectedPrefs.SaveString("PlayerName", value); }
	}

	// The id the leaderboard server gave this player; empty until it is registered.
	public static string PlayerId
	{
		get { return ProtectedPrefs.LoadString("PlayerId"); }
		set { ProtectedPrefs.SaveString("PlayerId", value); }
	}

	public static bool isGameTutorialDone()
	{
		return ProtectedPrefs.LoadBool("IsGameTutotialDone");
	}

	public static bool isGamePvETutorialDone()
	{
		return ProtectedPrefs.LoadBool("IsGamePvETutotialDone");
	}

	// TutorialMenu saves status 4 when its last step is done.
	public static bool isMenuTutorialDone()
	{
		return ProtectedPrefs.LoadInt("TutorialMenuStatus") >= 4;
	}

	private static string[] LoadSlots(string key, int count)
	{
		string[] slots = new string[count];
		for (int i = 0; i < count; i++)
		{
			slots[i] = ProtectedPrefs.LoadString(key + i);
		}
		return slots;
	}

	// The first platform is open from the start; the others once bought ("PetSlotUnlock" + index).
	private static bool[] LoadPetPlatforms()
	{
		bool[] platforms = new bool[5];
		for (int i = 0; i < platforms.Length; i++)
		{
			platforms[i] = i == 0 || ProtectedPrefs.LoadBool("PetSlotUnlock" + i);
		}
		return platforms;
	}
}
