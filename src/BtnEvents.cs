/*
 * Lays out one button per pet slot in a row centred on x 0 and puts the slot's pet icon on each.
 * OnEnable registers the instance and refreshes. UpdatePanelIcons hides every button, then
 * reactivates and positions the first maxCountPets, then sets their icons.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BtnEvents : MonoBehaviour
{
    public static BtnEvents instance;

    public UIWidget widget;

    public List<GameObject> Btns = new List<GameObject>();

    private void OnEnable()
    {
        instance = this;
        UpdatePanelIcons();
    }

    public void UpdatePanelIcons()
    {
        UpdateButtons();
        UpdateIcons();
    }

    private void UpdateButtons()
    {
        ButtonsDisable();

        // Btns must hold at least maxCountPets entries, or indexing it throws.
        for (int index = 0; index < PetManager.maxCountPets; index++)
        {
            PlaceButton(index);
        }
    }

    private void UpdateIcons()
    {
        for (int index = 0; index < PetManager.maxCountPets; index++)
        {
            ChangeIcons(index);
        }
    }

    private void ButtonsDisable()
    {
        foreach (var button in Btns)
        {
            button.gameObject.SetActive(false);
        }
    }

    private void PlaceButton(int index)
    {
        Btns[index].SetActive(true);

        UIButton btn = GameWindow.Instance.PetButtons[0];

        // Spacing is the first GameWindow pet button's scaled width plus 10.
        float size = btn.GetComponent<UIWidget>().localSize.x * btn.transform.localScale.x + 10;
        // With 3 slots and size 100, indexes 0, 1 and 2 land at -100, 0 and 100.
        float pos = (index + 0.5f) * size - (size * PetManager.maxCountPets * 0.5f);

        Btns[index].transform.localPosition = new Vector3(pos, 0, 0);
    }

    /// <summary>
    /// Shows on the button the icon of the pet in that slot, at the pet's grade.
    /// </summary>
    private void ChangeIcons(int index)
    {
        PetInfo petInfo = PetManager.Instance.petInfos[index];
        UITexture icon = Btns[index].GetComponentInChildren<UITexture>();
        if (petInfo == null || icon == null)
        {
            return;
        }
        BaseStoredItem[] allPets = ShopPreloader.GetItems(ShopItemTypes.Pet);
        for (int i = 0; i < allPets.Length; i++)
        {
            // Unity adds "(Clone)" to instantiated object names, so the shop prefab name is
            // compared with that suffix; if nothing matches, the icon is left as it was.
            if (allPets[i].prefabName + "(Clone)" == petInfo.namePet)
            {
                string path = ProductItem.GetPathToIcon(allPets[i].idItem, ShopItemTypes.Pet, allPets[i], petInfo.gradeLevel);
                Texture2D texture;
                // Uses the preloaded shop icon cache and falls back to Resources.Load when the
                // preloader is absent or lacks the path.
                if (ShopPreloader.instance == null || !ShopPreloader.instance.shopIcons.TryGetValue(path, out texture))
                {
                    texture = Resources.Load<Texture2D>(path);
                }
                icon.mainTexture = texture;
                return;
            }
        }
    }
}
