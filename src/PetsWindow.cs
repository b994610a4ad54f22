/*
 * Keeps pet ability buttons in two vertical stacks, one for damage and one for protection.
 * AddAbility offers each ability to both stacks. A PetDamAndProtect ability joins both lists, but
 * because a transform has one parent, its button ends up under ProtectionButtons. Instance is set
 * in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetsWindow : BaseWindow
{
    public GameObject DamageButtons;
    public GameObject ProtectionButtons;
    // The pet choice panel and the pet command panel; GameWindow swaps them in defence mode.
    public GameObject PetSelect;
    public GameObject PetControl;

    private List<HUDAbility> damageAbilities = new List<HUDAbility>();
    private List<HUDAbility> protectionAbilities = new List<HUDAbility>();

    public static PetsWindow Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void AddAbility(HUDAbility ability)
    {
        AddDamageHUDAbility(ability);
        AddProtectionHUDAbility(ability);
    }

    public void AddDamageHUDAbility(HUDAbility ability)
    {
        if (ability.curAbility.typeHUD == TypeAbility.PetDamage || ability.curAbility.typeHUD == TypeAbility.PetDamAndProtect)
        {
            // Contains makes a repeated add a no-op, so an ability keeps its first slot and
            // position.
            if (!damageAbilities.Contains(ability))
            {
                damageAbilities.Add(ability);
                ability.transform.parent = DamageButtons.transform;
                // Buttons stack 120 units apart upward in order of addition: the first at y=0, the
                // third at y=240.
                Vector3 pos = new Vector3(0f, 120 * (damageAbilities.Count - 1), 0f);
                ability.transform.localScale = Vector3.one;
                ability.transform.localPosition = pos;
            }
        }
    }

    public void AddProtectionHUDAbility(HUDAbility ability)
    {
        if (ability.curAbility.typeHUD == TypeAbility.PetProtection || ability.curAbility.typeHUD == TypeAbility.PetDamAndProtect)
        {
            if (!protectionAbilities.Contains(ability))
            {
                protectionAbilities.Add(ability);
                ability.transform.parent = ProtectionButtons.transform;
                // The same spacing applies here, using the protection list's own count.
                Vector3 pos = new Vector3(0f, 120 * (protectionAbilities.Count - 1), 0f);
                ability.transform.localScale = Vector3.one;
                ability.transform.localPosition = pos;
            }
        }
    }
}
