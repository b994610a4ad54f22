using UnityEngine;

/// <summary>
/// Ability info panel; instance points to the last one to wake.
/// </summary>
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
    /// Hides the panel rather than destroying it, so instance stays valid for reuse.
    /// </summary>
    public void OnOKButtonClick()
    {
        gameObject.SetActive(false);
    }
}
