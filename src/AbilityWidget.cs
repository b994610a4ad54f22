/*
 * Shows one pet's special ability in a UI panel. The stored item behind a ProductItem supplies the
 * name, damage, chance, cooldown, description and icon, and the OK button hides the panel again.
 * Awake publishes the component through the static instance so other code can reach it.
 */
using UnityEngine;

public class AbilityWidget : MonoBehaviour
{
    public static AbilityWidget instance;

    public UIPanel panel;

    public UILabel Title;

    public UILabel Damage;

    public UILabel UsageChance;

    public UILabel Cooldown;

    public UILabel Description;

    public UITexture Icon;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Fills the panel with the pet's special ability; the icon is loaded from "UI/Abilities/" +
    /// abilityTextureName, as PetWidget loads it.
    /// </summary>
    public void SetData(ProductItem currentItem)
    {
        // Returns without touching the labels when there is no item, so the panel keeps whatever
        // it showed before.
        if (currentItem == null || currentItem.baseStoredItem == null)
        {
            return;
        }
        BaseStoredItem item = currentItem.baseStoredItem;
        Title.text = item.abilityName;
        Damage.text = "DAMAGE: " + item.abilityDamage;
        UsageChance.text = "CHANCE: " + item.abilityChance + "%";
        Cooldown.text = "COOLDOWN: " + item.abilityCoolDown;
        Description.text = item.abilityDescription;
        Icon.mainTexture = Resources.Load("UI/Abilities/" + item.abilityTextureName) as Texture;
    }

    public void OnOKButtonClick()
    {
        // Deactivates rather than destroys, so instance stays valid and SetData can refill the
        // panel later.
        gameObject.SetActive(false);
    }
}
