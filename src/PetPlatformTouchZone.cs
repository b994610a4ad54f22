/*
 * Click handler for a pet pedestal's touch area. Once both tutorials are done and the shop window
 * is open, it rotates the carousel so the parent pedestal comes to slot 0.
 */
using UnityEngine;

public class PetPlatformTouchZone : MonoBehaviour
{
    private PetPlatformController myPetPlatformController;

    void Start()
    {
        // The search starts at the parent, so the zone must sit below a PetPlatformController.
        myPetPlatformController = NGUITools.FindInParents<PetPlatformController>(transform.parent);
    }

    public void Click()
    {
        if (!Settings.isGameTutorialDone() || !Settings.isMenuTutorialDone())
        {
            return;
        }

        if (WindowShopGun.instance != null && WindowShopGun.instance.gameObject.activeSelf)
        {
            // Passing minus the current index brings this pedestal to 0; for example, index 2
            // gives -2.
            MainMenuController.instance.ChangePetPlatformIndex(-myPetPlatformController.index);
        }
    }
}
