/*
 * Runs the main-menu 3D lobby. It spawns a player model with its gameplay components switched off
 * and keeps a carousel of pet platforms: each platform's index field is its current slot, and slot
 * 0 is the front one. It also slides the player and pet platforms in and out of view. Awake fills
 * instance and petStartPositions, which PetPlatformController reads every frame. The static
 * needShowPet and needShowPlayer flags are shared with PetPlatformController and double as cancel
 * signals for ChangePlatformWithDelay. Start waits for the shop preloader and then builds the item
 * pool.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{

    public GameObject ourPlayer;
    /// <summary>
    /// Pet pedestals forming the carousel; each one's index is its current slot and its startIndex
    /// is its entry in Settings.pets.
    /// </summary>
    public PetPlatformController[] petPlatforms;
    /// <summary>
    /// Pet slot (a startIndex) of whichever platform currently sits at carousel slot 0.
    /// </summary>
    public int petPlatformIndex;

    public GameObject playerPlatform;
    /// <summary>
    /// How far up the player platform is raised when hidden.
    /// </summary>
    public float heightToHide;

    /// <summary>
    /// Each platform's starting spot, captured in Awake. A platform at slot i heads for entry i, so
    /// the order follows the petPlatforms array.
    /// </summary>
    public Vector3[] petStartPositions;

    private Vector3 playerPlatformStartPosition;

    /// <summary>
    /// Desired-visibility flags. ChangePlatformWithDelay stops a running slide once the matching
    /// flag no longer fits that slide's direction.
    /// </summary>
    public static bool needShowPet;
    public static bool needShowPlayer;

    /// <summary>
    /// Objects switched off while the bank view is open (HideLobby3D) and back on in ShowLobby3D.
    /// </summary>
    public GameObject[] hideForBank;

    public Texture standartBackground;
    public Texture bankBackground;

    public Material backgroundMaterial;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; PetPlatformController skips its Update while it is
    /// null.
    /// </summary>
    public static MainMenuController instance = null;
    private static Vector3 playerPlatformShopPosition = new Vector3(2.29f, 0.03f, 0.898f);
    /// <summary>
    /// Fixed spots used while the shop is open. PetPlatformController indexes this by carousel
    /// slot, so a slot must be below its five entries.
    /// </summary>
    public static Vector3[] petShopPosition = new[]
    {
        new Vector3(1.48f,0.84f,2.85f),
        new Vector3(1.0977f,0.46f,-1.19f),
        new Vector3(0.388f,0.795f,-3.35f),
        new Vector3(1.308f,1.66f,-5.072f),
        new Vector3(3.18f,2.049f,-6.732f),
    };

    void Awake()
    {
        instance = this;
        CreatePlayer();
        needShowPet = true;
        needShowPlayer = true;

        // Seeds Unity's random generator from the low 16 bits of the clock ticks, giving a seed in
        // 0 to 65535.
        UnityEngine.Random.seed = (int) (DateTime.Now.Ticks & 0xffff);

        HOTween.Init(true, false, false);

        // Records each pet platform's spot before anything moves it. These are the lobby slot
        // targets and also the base for the hide/show slides.
        petStartPositions = new Vector3[petPlatforms.Length];
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petStartPositions[i] = petPlatforms[i].transform.position;
        }

        // Base for player hide/show slides and the target of MovePlayerToStartPosition.
        playerPlatformStartPosition = playerPlatform.transform.position;
        if (Settings.versionLow)
        {
            LightmapSettings.lightProbes = null;
        }

        ourPlayer.GetComponent<CharacterAnimation>().SetSkin(Settings.equippedItems[(int)ShopItemTypes.Skin]);

        // Starts in the standard lobby look, not the bank one.
        ShowLobby3D();
    }

    void CreatePlayer()
    {
        // Spawns the player prefab under the first grandchild of the platform, zeroes its local
        // position and tilts it 90 degrees about x, then strips its gameplay behaviour through
        // PreparePlayer.
        GameObject playerPrefab = Resources.Load("Player/MaleNew2") as GameObject;
        GameObject player = Instantiate(playerPrefab) as GameObject;
        player.transform.parent = playerPlatform.transform.GetChild(0).GetChild(0).transform;
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = new Vector3(90, 0, 0);

        PreparePlayer(player, true);
        ourPlayer = player;
    }

    public static void PreparePlayer(GameObject player, bool reloadWeapon)
    {
        // The CharacterMotor is the first component switched off. A repeated call on an already
        // prepared player therefore returns before touching anything else or destroying
        // LootController again.
        if (!player.GetComponent<CharacterMotor>().enabled)
        {
            return;
        }
        player.GetComponent<CharacterMotor>().enabled = false;
        player.GetComponent<CharacterInputController>().enabled = false;
        player.GetComponent<GameUnitInfo>().enabled = false;
        player.GetComponent<CharacterAnimation>().enabled = false;
        if (reloadWeapon)
        {
            // The armor grade is stored under the armor item id with "Grade" appended.
            int armorGrade = ProtectedPrefs.LoadInt(Settings.equippedItems[(int)ShopItemTypes.Armor] + "Grade");

            player.GetComponent<CharacterAnimation>().SetArmor(Settings.equippedItems[(int)ShopItemTypes.Armor], armorGrade);
        }
        player.GetComponent<SyncPlayer>().enabled = false;
        player.GetComponent<DamageReciver>().enabled = false;
        player.GetComponent<AudioPlayer>().enabled = false;
        player.GetComponent<ChatController>().enabled = false;
        player.GetComponent<AudioListener>().enabled = false;
        player.GetComponent<BotAI>().enabled = false;
        player.GetComponent<NavMeshAgent>().enabled = false;
        player.GetComponent<LootController>().enabled = false;
        // LootController is removed outright, not just disabled; Destroy takes effect at the end
        // of the frame.
        Destroy(player.GetComponent<LootController>());
    }

    IEnumerator Start()
    {
        // Initialises the shop, then yields one frame at a time until ShopPreloader reports
        // loaded, because the pool sizing below reads its shop data.
        BankController.bank.InitShop();

        while (!ShopPreloader.isLoad)
        {
            yield return null;
        }

        // The start window appears only when there is no Photon connection.
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            WindowManager.Instance.ShowWindow(typeof (StartGameWindow), null);
        }

        if (ourPlayer == null)
        {
            ourPlayer = GameObject.FindGameObjectWithTag("Player");
        }

        if (Settings.versionLow)
        {
            MeshRenderer[] renderers = playerPlatform.GetComponentsInChildren<MeshRenderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].useLightProbes = false;
                renderers[i].castShadows = false;
                renderers[i].receiveShadows = false;
            }
        }

        // Pool size is the largest baseStoredItems count of any shop section. For example,
        // sections of 12, 30 and 8 items create 30 prefab instances.
        int maxResults = 0;
        for (int i = 0; i < ShopPreloader.shop.Length; i++)
        {
            if (ShopPreloader.shop[i].baseStoredItems.Length > maxResults)
            {
                maxResults = ShopPreloader.shop[i].baseStoredItems.Length;
            }
        }
        GamePoolManager.CreatePool(ItemLoader.POOL_NAME);
        GamePoolManager.AddGameObjectToPool(ItemLoader.POOL_NAME, ShopPreloader.loadedObjects.productItemPrefab, maxResults, new GamePoolSettings());
    }

    public void LoadTutorialGame()
    {
        // Starts the tutorial only if it has not been completed.
        if (!Settings.isGameTutorialDone())
        {
            StartCoroutine(LoadTutorial());
        }
    }

    public void HideLobby3D()
    {
        for (int i = 0; i < hideForBank.Length; i++)
        {
            hideForBank[i].SetActive(false);
        }
        // Swaps the background material's texture; ShowLobby3D puts the standard one back.
        backgroundMaterial.mainTexture = bankBackground;
    }

    public void ShowLobby3D()
    {
        for (int i = 0; i < hideForBank.Length; i++)
        {
            hideForBank[i].SetActive(true);
        }
        backgroundMaterial.mainTexture = standartBackground;
    }

    IEnumerator LoadTutorial()
    {
        // Waits one frame, then switches Photon to offline mode and loads map 8 through
        // LevelLoader.
        yield return null;
        PhotonNetwork.offlineMode = true;
        ChangeSceneWindow.mapID = 8;
        LevelLoader.LoadLevel(ChangeSceneWindow.mapID, true);
    }

    void OnDestroy()
    {
        // Clears the singleton so PetPlatformController.Update stops reaching this controller
        // after it is destroyed.
        instance = null;
    }

    public void HidePetPlatforms()
    {
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petPlatforms[i].HidePetPlatform();
        }
    }

    public void ShowPetPlatforms()
    {
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petPlatforms[i].ShowPetPlatform();
        }
    }

    public void IncPetPlatformIndex()
    {
        // Shifts every platform one slot down and wraps 0 to the last slot. With 5 platforms,
        // indices 0,1,2,3,4 become 4,0,1,2,3. The platform landing on 0 supplies petPlatformIndex.
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petPlatforms[i].index--;

            if (petPlatforms[i].index < 0)
            {
                petPlatforms[i].index = petPlatforms.Length - 1;
            }

            if (petPlatforms[i].index == 0)
            {
                petPlatformIndex = petPlatforms[i].startIndex;
            }
        }
    }

    public void ChangePetPlatformIndex(int value)
    {
        // Rotates the carousel by value with a single wrap, so indices stay in range only for
        // |value| up to the platform count. With 5 platforms and value -3, index 3 becomes 0 and
        // index 1 becomes -2, then 3. If the new front slot has no pet and the carousel really
        // moved, the shop window shows info for that empty slot.
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petPlatforms[i].index += value;
            if (petPlatforms[i].index < 0)
            {
                petPlatforms[i].index += petPlatforms.Length;
            }
            if (petPlatforms[i].index >= petPlatforms.Length)
            {
                petPlatforms[i].index -= petPlatforms.Length;
            }

            if (petPlatforms[i].index == 0)
            {
                petPlatformIndex = petPlatforms[i].startIndex;
                if (string.IsNullOrEmpty(Settings.pets[petPlatformIndex]) && value != 0 && WindowShopGun.instance != null)
                {
                    WindowShopGun.instance.ShowInfoProductItem(null, petPlatformIndex, false, false);
                }
            }
        }
    }

    public void SetPetsForShop(bool isShop)
    {
        // Switches every platform's movement target between petStartPositions and petShopPosition.
        for (int i = 0; i < petPlatforms.Length; i++)
        {
            petPlatforms[i].isShop = isShop;
        }
    }

    public void HidePlayerPlatforms()
    {
        // The flag is set before the coroutine starts, so any show slide still running sees the
        // change and stops.
        needShowPlayer = false;
        StartCoroutine(ChangePlatformWithDelay(true, 0, playerPlatform.transform, playerPlatformStartPosition, heightToHide, false));
    }

    public void ShowPlayerPlatforms()
    {
        needShowPlayer = true;
        StartCoroutine(ChangePlatformWithDelay(false, 0, playerPlatform.transform, playerPlatformStartPosition, heightToHide, false));
    }

    public void ShowPetsAndPlayer()
    {
        ShowPlayerPlatforms();
        // Pet platforms are left as they are while the shop is on the Pet category.
        if (ShopController.instance.currentShopItemType != ShopItemTypes.Pet)
        {
            ShowPetPlatforms();
        }
    }

    public void MovePlayerToShopPosition()
    {
        StartCoroutine(MovePlayerToShopPositionWithDelay());
    }

    public void MovePlayerToStartPosition()
    {
        StartCoroutine(MovePlayerToStartPositionWithDelay());
    }

    IEnumerator MovePlayerToShopPositionWithDelay()
    {
        // Steps the platform toward the fixed shop spot at 10 units per second, once per frame,
        // and stops within 0.1 units (squared distance 0.01).
        while (Math.Abs((playerPlatform.transform.position - playerPlatformShopPosition).sqrMagnitude) > 0.01f)
        {
            playerPlatform.transform.position = Vector3.MoveTowards(playerPlatform.transform.position, playerPlatformShopPosition, Time.deltaTime * 10);
            yield return null;
        }
    }

    IEnumerator MovePlayerToStartPositionWithDelay()
    {
        while (Math.Abs((playerPlatform.transform.position - playerPlatformStartPosition).sqrMagnitude) > 0.01f)
        {
            playerPlatform.transform.position = Vector3.MoveTowards(playerPlatform.transform.position, playerPlatformStartPosition, Time.deltaTime * 10);
            yield return null;
        }
    }

    /// <summary>
    /// Slides a platform vertically over about one second, between startPosition (shown) and
    /// startPosition raised by heightToHide (hidden). petPlatform picks which static flag acts as
    /// the cancel signal. Callers set that flag before starting, so the check passes for the newest
    /// request and fails for an older one running the other way.
    /// </summary>
    public static IEnumerator ChangePlatformWithDelay(bool needHide,int delay, Transform platform, Vector3 startPosition, float heightToHide,bool petPlatform)
    {
        if ((petPlatform && needShowPet == needHide) || (!petPlatform && needShowPlayer == needHide))
        {
            yield break;
        }

        // height starts at 0 for a hide and at heightToHide for a show, so heightToHide - height
        // is the destination offset. With heightToHide 7, that is 7 when hiding and 0 when
        // showing.
        float height = 0;

        if (!needHide)
        {
            height = heightToHide - height;
        }
        // Skips the slide if the platform is already within 1 unit vertically of its destination.
        if (Mathf.Abs(platform.position.y - (startPosition + (Vector3.up * (heightToHide - height))).y) < 1)
        {
            yield break;
        }
        // Snaps to the slide's origin height, so the slide always starts from its full origin even
        // if a cancelled one left the platform partway.
        platform.position = startPosition + (Vector3.up * height);

        // delay counts tenths of a second; pet platforms pass their slot index so they move one
        // after another.
        yield return new WaitForSeconds(delay * 0.1f);

        float time = 0;

        while (time < 1)
        {
            if ((petPlatform && needShowPet == needHide) || (!petPlatform && needShowPlayer == needHide))
            {
                yield break;
            }
            time += Time.deltaTime;
            // Squaring time makes the slide start slowly. The eased progress is mapped onto
            // 0..heightToHide by GameWindow.Berp and reversed when showing. The loop ends once
            // time reaches 1.
            float progress = GameWindow.Hermite(0, 1, time*time);
            height = GameWindow.Berp(0, heightToHide, progress);
            if (!needHide)
            {
                height = heightToHide - height;
            }
            platform.position = startPosition + (Vector3.up * height);
            yield return null;
        }
    }
}
