/*
 * Passes a tap on a product button to its parent ProductItem, moves the menu tutorial step
 * forward, and shows the gun shop's info panel when it is open.
 */
using UnityEngine;

public class BtnChooseProductItem : MonoBehaviour
{
    private ProductItem parent;

    private void Start()
    {
        parent = NGUITools.FindInParents<ProductItem>(transform);
    }

    private void OnClick()
    {
        // Steps 4 and above jump to 8; steps 1 to 3 become 3.
        if (TutorialMenu.NumberCurentStep > 3)
        {
            TutorialMenu.NumberCurentStep = 8;
        }
        // Step 0: the menu guide has not started, and an item's tap leaves it so.
        else if (TutorialMenu.NumberCurentStep > 0)
        {
            TutorialMenu.NumberCurentStep = 3;
        }

        if (WindowShopGun.instance != null)
        {
            WindowShopGun.instance.ShowInfoProductItem(parent, 0, true, false);
        }
        else
        {
            parent.ActivateBut();
        }
    }
}
