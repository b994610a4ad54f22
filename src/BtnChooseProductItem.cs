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
        if (TutorialMenu.NumberCurentStep > 3)
        {
            TutorialMenu.NumberCurentStep = 8;
        }
        else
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
