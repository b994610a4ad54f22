/*
 * Drives a status bar made of an icon, health and armor fills, a level and a name. Health at or
 * below 0 deactivates the whole bar object, and a positive value reactivates it, while armor at 0
 * only makes its sprite transparent.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateBar : MonoBehaviour
{
    public UITexture Icon;
    public UISprite HealthBar;
    public UISprite ArmorBar;
    public UILabel Level;
    public UILabel LabelName;
    private bool mInit;
    private Dictionary<string, Texture> mLoadedTextures = new Dictionary<string, Texture>();

    public void SetHealthProgress(float value)
    {
        // With 0 the bar is hidden, and with 0.25 it shows a quarter fill. The fill is still
        // written while the bar is hidden.
        if (value <= 0.0f)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
        else if(value > 0 && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        HealthBar.fillAmount = value;
    }

    public void SetArmorProgress(float value)
    {
        ArmorBar.alpha = value > 0f ? 1 : 0;      
        ArmorBar.fillAmount = value;
    }

    public void SetLevelProgress(int value)
    {
        Level.text = value.ToString();
    }

    /// <summary>
    /// Shows the texture at the Resources path; each path is loaded once and kept.
    /// </summary>
    public void SetIcon(string resourcePath)
    {
        Texture texture;
        if (!mLoadedTextures.TryGetValue(resourcePath, out texture))
        {
            texture = Resources.Load(resourcePath) as Texture;
            // A path that fails to load caches null as well, so it is not loaded again.
            mLoadedTextures[resourcePath] = texture;
        }
        // Reassigns only when the texture differs, so an unchanged icon causes no update.
        if (Icon != null && Icon.mainTexture != texture)
        {
            Icon.mainTexture = texture;
        }
    }

    public void SetName(string value)
    {
        // Null keeps the current name, while an empty string clears it.
        if (value == null) return;
        LabelName.text = value;
    }
}
