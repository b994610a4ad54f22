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
        // All buttons are hidden first so only the first visiblePetBtn stay active; visiblePetBtn
        // must not exceed Btns.Count.
        ButtonsDisable();

        for (int index = 0; index < PetManager.visiblePetBtn; index++)
        {
            Positionary(index);
        }
    }

    private void UpdateIcons()
    {
        for (int index = 0; index < PetManager.visiblePetBtn; index++)
        {
            ChangeIcons(index);
        }
    }

    private void ButtonsDisable()
    {
        foreach (var Btn in Btns)
        {
            Btn.gameObject.SetActive(false);
        }
    }

    private void Positionary(int index)
    {
        Btns[index].SetActive(true);

        UIButton btn = GameWindow.instance.PetButtons[0];

        // Each slot is the first pet button's scaled width plus 10 units of gap.
        float size = btn.GetComponent<UIWidget>().localSize.x * btn.transform.localScale.x + 10;
        // Centres the row on zero: with size 60 and 3 buttons positions are -60, 0 and 60.
        float pos = (index + 0.5f) * size - (size * PetManager.visiblePetBtn * 0.5f);

        Btns[index].transform.localPosition = new Vector3(pos, 0, 0);
    }
}
