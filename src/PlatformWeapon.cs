/*
 * Places this platform object in the menu while the shop window is open and does nothing once
 * GameController.instance exists. Outside the Pet category it mirrors the player platform across
 * x. In the Pet category it follows the pedestal in carousel slot 0, mirrored and 0.15 units
 * lower. CheckActivate sets visibility and mode each frame before CheckPosition moves it.
 */
using UnityEngine;

public class PlatformWeapon : MonoBehaviour
{
    public static PlatformWeapon instance;

    public Transform playerPlatform;

    public GameObject child;

    public RotateObject rotateObject;
    private bool needStayAsPlayer;
    /// <summary>
    /// Array index of the pet platform followed last; -1 means none is cached and forces a search.
    /// </summary>
    private int lastIndex = -1;
    private Vector3 targetPos;

    void Awake()
    {
        instance = this;
    }


    void Start()
    {
        if (Settings.versionLow)
        {
            MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].useLightProbes = false;
                renderers[i].castShadows = false;
                renderers[i].receiveShadows = false;
            }
        }
    }

    void Update()
    {
        if (GameController.instance != null)
        {
            return;
        }
        CheckActivate();

        if (child.activeSelf)
        {
            CheckPosition();
        }
    }

    private void CheckPosition()
    {
        if (needStayAsPlayer)
        {
            // Negating x places it on the opposite side of the x=0 plane from the player platform.
            transform.position = new Vector3(-playerPlatform.position.x, playerPlatform.position.y, playerPlatform.position.z);
            lastIndex = -1;
        }
        else
        {
            // Searches again only when nothing is cached or the cached platform has left slot 0.
            // On a new pick it snaps straight to that platform, then eases to the mirrored spot.
            if (lastIndex == -1 || MainMenuController.instance.petPlatforms[lastIndex].index != 0)
            {
                for (int i = 0; i < MainMenuController.instance.petPlatforms.Length; i++)
                {
                    if (MainMenuController.instance.petPlatforms[i].index != 0)
                    {
                        continue;
                    }
                    lastIndex = i;
                    transform.position = MainMenuController.instance.petPlatforms[i].transform.position;
                    break;
                }
            }
            targetPos = new Vector3(-MainMenuController.instance.petPlatforms[lastIndex].transform.position.x, MainMenuController.instance.petPlatforms[lastIndex].transform.position.y-0.15f,MainMenuController.instance.petPlatforms[lastIndex].transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime*10);
        }
    }

    private void CheckActivate()
    {
        if (WindowShopGun.instance!=null && WindowShopGun.instance.gameObject.activeSelf)
        {
            // The mode is rechecked every frame while the shop is open, but the rotation setup
            // below runs only when the child is switched on.
            needStayAsPlayer = ShopController.instance.currentShopItemType != ShopItemTypes.Pet;
            if (!child.activeSelf)
            {
                child.SetActive(true);
                // Rotation runs only outside the Pet and Skin categories; in those two the child
                // is reset to zero angles instead.
                rotateObject.enabled = needStayAsPlayer && ShopController.instance.currentShopItemType != ShopItemTypes.Skin;
                if (!needStayAsPlayer || ShopController.instance.currentShopItemType == ShopItemTypes.Skin)
                {
                    child.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            // Bobs between -0.02 and 0.08 units, that is 0.03 plus or minus 0.05.
            child.transform.localPosition = Vector3.up*(Mathf.Sin(Time.time)*0.05f+0.03f);
        }
        else
        {
            if (child.activeSelf)
            {
                child.SetActive(false);
            }
        }
    }
}
