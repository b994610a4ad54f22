/*
 * Drives one pet pedestal in the carousel. Each frame it bobs the child model and moves the
 * pedestal toward the spot for its current slot (index), in either the lobby or the shop layout.
 * In shop mode it also refreshes the pet or product shown when the pedestal leaves or reaches slot
 * 0. MainMenuController changes index and isShop, and lastIndex holds last frame's slot so each
 * change is handled once. HidePetPlatform and ShowPetPlatform hand the vertical slide to
 * MainMenuController.ChangePlatformWithDelay.
 */
using UnityEngine;

public class PetPlatformController : MonoBehaviour
{
    public Transform childObject;
    public int startIndex;
    private int lastIndex;
    public int index;
    /// <summary>
    /// True only on frames when Update stepped the pedestal toward its target.
    /// </summary>
    public bool isMoving;
    /// <summary>
    /// False while hidden, so Update does not pull the pedestal back to its slot spot during the
    /// hide slide.
    /// </summary>
    private bool canMoveFreely;
    public bool isShop;
    public GameObject instancePet;

    void Start()
    {
        canMoveFreely = true;
        // The pedestal shows the pet of its slot.
        WindowShopGun.CreatePetOnPlatform(Settings.pets[startIndex], startIndex, false);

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
        if (MainMenuController.instance == null)
        {
            return;
        }

        // Adding index offsets the sine phase so neighbouring pedestals bob out of step, with an
        // amplitude of 0.05 units.
        childObject.transform.localPosition = Vector3.up*(Mathf.Sin(Time.time + index)*0.05f);

        isMoving = false;

        bool isAtTarget = false;

        // At target means within 0.1 units of the current layout's spot for this slot.
        if (!isShop && (transform.position - MainMenuController.instance.petStartPositions[index]).sqrMagnitude < 0.01f)
        {
            isAtTarget = true;
        }
        else if(isShop && (transform.position - MainMenuController.petShopPosition[index]).sqrMagnitude < 0.01f)
        {
            isAtTarget = true;
        }

        // Leaving the front slot in the shop recreates this slot's own pet, which the front-slot
        // branch below may have swapped for a shop product.
        if (lastIndex != index && lastIndex == 0 && isShop)
        {
            WindowShopGun.CreatePetOnPlatform(Settings.pets[startIndex],startIndex, false);
        }

        if (lastIndex != index && index == 0 && isShop)
        {
            // Looks up the slot's pet among the loaded shop items by id. If it is found, its info
            // is shown. Otherwise the chosen product is placed on this pedestal, but only when its
            // id matches no entry of Settings.pets.
            int resultIndex = -1;
            for (int i = 0; i < ShopController.instance.itemLoader.productItemlist.Count; i++)
            {
                if (ShopController.instance.itemLoader.productItemlist[i].idItems == Settings.pets[startIndex])
                {
                    resultIndex = i;
                    break;
                }
            }
            if (resultIndex < 0)
            {
                bool hasPetInShop = false;
                for (int i = 0; i < Settings.pets.Length; i++)
                {
                    if (WindowShopGun.instance.chooseProductItem != null && WindowShopGun.instance.chooseProductItem.idItems == Settings.pets[i])
                    {
                        hasPetInShop = true;
                        break;
                    }
                }
                if (!hasPetInShop && WindowShopGun.instance.chooseProductItem != null)
                {
                    WindowShopGun.CreatePetOnPlatform(WindowShopGun.instance.chooseProductItem.idItems, startIndex, false);
                }
            }
            else
            {
                WindowShopGun.instance.ShowInfoProductItem(ShopController.instance.itemLoader.productItemlist[resultIndex], 0, true, false);
            }
        }
        
        // Movement stops while the platform is hidden or sitting at its target. lastIndex still
        // takes the index, so the two index-change checks above run once per change.
        if (!canMoveFreely || isAtTarget)
        {
            lastIndex = index;
            return;
        }

        // Taken before lastIndex is updated, so the pet widgets are shown again only on the frame
        // the slot changes.
        bool indexChanged = (lastIndex != index);

        lastIndex = index;
        if (indexChanged && WindowShopGun.instance!=null)
        {
            WindowShopGun.instance.ShowPetWidgets(true);
        }

        if (isShop)
        {
            // Moves 10 units per second toward the shop spot or the lobby spot for the current
            // slot.
            transform.position = Vector3.MoveTowards(transform.position, MainMenuController.petShopPosition[index], Time.deltaTime * 10);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, MainMenuController.instance.petStartPositions[index], Time.deltaTime * 10);
        }
        isMoving = true;
    }

    public void HidePetPlatform()
    {
        MainMenuController.needShowPet = false;
        canMoveFreely = false;
        // Blocks free movement first, then rises 7 units after a delay of index tenths of a
        // second. The base is the lobby spot even when isShop is set.
        MainMenuController.instance.StartCoroutine(MainMenuController.ChangePlatformWithDelay(true, index, transform, MainMenuController.instance.petStartPositions[index], 7f, true));
    }

    public void ShowPetPlatform()
    {
        MainMenuController.needShowPet = true;
        MainMenuController.instance.StartCoroutine(MainMenuController.ChangePlatformWithDelay(false, index, transform, MainMenuController.instance.petStartPositions[index], 7, true));
        // Free movement returns after 0.1 seconds; Invoke finds SetVisibleTrue by name, so
        // renaming that method breaks this.
        Invoke("SetVisibleTrue",0.1f);
    }

    private void SetVisibleTrue()
    {
        canMoveFreely = true;
    }
}
