using UnityEngine;
using System.Collections;

public class CategoryButton : MonoBehaviour 
{
    public ShopItemTypes shopItemType;
    public UITexture itemIcon;
    public GameObject defaultIcon;

    void OnEnable()
    {
        // The enum value of shopItemType indexes Settings.CategoryIconNames; a null or empty entry
        // means no external icon.
        bool loadExternal = !string.IsNullOrEmpty(Settings.CategoryIconNames[(int)shopItemType]);
        // The default icon shows only when no icon name is set.
        defaultIcon.SetActive(!loadExternal);
        if (loadExternal)
        {
            StartCoroutine(LoadIcon());
        }
    }

    IEnumerator LoadIcon()
    {
        string iconName = Settings.CategoryIconNames[(int)shopItemType];
        string iconPath = "Icons/" + iconName + ".png";
        ResourceRequest iconRequest = Resources.LoadAsync(iconPath);
        // Yields once per frame until the asynchronous load reports done.
        while (iconRequest.isDone == false)
        {
            yield return null;
        }
    }
}
