using UnityEngine;
using System.Collections;

/// <summary>
/// Category preloader. класс подгрузки всех предметов в соответствии с их типом
/// </summary>
public class CategoryPreloader : MonoBehaviour
{
    public ShopItemTypes shopItemType; // выбор типа объектов для предзагрузки
    public BaseStoredItem[] baseStoredItems;// массив этих объектов

    public void Load()
    {
        string baseStoredItemPath = BaseStoredItem.GetShopCategorySettings(shopItemType).shopCategoryPrefabFullPath; // определение пути с необходимыми файлами
        baseStoredItems = Resources.LoadAll<BaseStoredItem>(baseStoredItemPath); // передача объектов в массив из ресурсов

        for (int c = 0; c < baseStoredItems.Length; c++)
        {

            // Dictionary.Add throws on a duplicate idItem, so ids must be unique across all
            // categories loaded into PrefabNames.
            ShopPreloader.PrefabNames.Add(baseStoredItems[c].idItem, baseStoredItems[c].prefabName); // запись идентификатора и префаба в словарь; 
            // Names are keyed by the instantiated object's name, which Unity suffixes with
            // "(Clone)"; the check lets several items share a prefab.
            if (!ShopPreloader.DisplayNames.ContainsKey(baseStoredItems[c].prefabName + "(Clone)"))
            {
                ShopPreloader.DisplayNames.Add(baseStoredItems[c].prefabName + "(Clone)", baseStoredItems[c].titleName); // запись префаба и имени в словарь;
            }
            // Grade 0 uses the plain clone name; grades from 1 up get the index appended, e.g.
            // grade 2 of "Gun" becomes "Gun(Clone)2".
            for (int i = 1; i < baseStoredItems[c].gradeSettings.Length; i++)
            {
                if (!ShopPreloader.DisplayNames.ContainsKey(baseStoredItems[c].prefabName + "(Clone)" + i))
                {
                    ShopPreloader.DisplayNames.Add(baseStoredItems[c].prefabName + "(Clone)" + i, baseStoredItems[c].gradeSettings[i].name); // запись префаба для каждого грайда и его имени в словарь
                }
            }
            // Runs one frame later, so the level check uses the experience value as it stands
            // after this frame.
            StartCoroutine(CheckItem(c)); // проверка предмета уровня игрока. позднее на доступность для пользователя

            // проверка первого запуска игры и выдача набора предметов
            if (baseStoredItems[c].isGiveOnFirstStart)
            {
                BaseStoredItem.GiveOnFirstLoading(baseStoredItems[c].idItem, baseStoredItems[c].shopItemType);
            }

            if (shopItemType == ShopItemTypes.QuickItems) // заполнение списка быстрых предметов в магазине
            {
                // Keyed by orderNumber, so two quick items with the same orderNumber make Add
                // throw.
                ShopPreloader.SpritesQuickBonus.Add(baseStoredItems[c].orderNumber, baseStoredItems[c].idItem);
                ShopPreloader.SpritesQuickBonusGrade.Add(baseStoredItems[c].orderNumber, baseStoredItems[c].gradeSettings.Length);
                if (baseStoredItems[c].isPvEOnly)
                    ShopPreloader.pveOnlyItems.Add(baseStoredItems[c].idItem);
            }
            if (shopItemType == ShopItemTypes.Skin)
            {
                ShopPreloader.SkinsItemIDs.Add(baseStoredItems[c].idItem);
            }
            if (shopItemType == ShopItemTypes.Armor)
            {
                ShopPreloader.ArmorItemIDs.Add(baseStoredItems[c].idItem);
            }
        }
    }

    /// <summary>
    /// Загружает иконки в память
    /// </summary>
    public void LoadShopIcons()
    {
        for (int c = 0; c < baseStoredItems.Length; c++)
        {
            LoadIconToDictionary(baseStoredItems[c].idItem, baseStoredItems[c].shopItemType, baseStoredItems[c]);
        }
    }

    /// <summary>
    /// Loads the icon to dictionary.
    /// Загружает иконку в словарь
    /// </summary>
    /// <param name="idItem">Identifier item.</param>
    /// <param name="type">Type.</param>
    public void LoadIconToDictionary(string idItem, ShopItemTypes type, BaseStoredItem baseStoredItem)
    {
        string iconPath = ProductItem.GetPathToIcon(idItem, type, baseStoredItem); // определение путь к иконкам из определенного индекса грайда с выбранной категорией в магазине
        Texture2D texture = Resources.Load<Texture2D>(iconPath); // загружаем иконку из определенного пути в ресурсах
        // Add throws if the same icon path is loaded twice, so this must not run twice for one
        // category.
        ShopPreloader.instance.shopIcons.Add(iconPath, texture);// запись в словарь иконки и ее пути
    }

    /// <summary>
    /// Проверка предмета на уровень игрока
    /// </summary>
    IEnumerator CheckItem(int c)
    {
        int levelPlayerCurrent = 0;
        while(true)
        {
            yield return null;
            levelPlayerCurrent = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player); // узнаем уровень игрока
            if (levelPlayerCurrent >= baseStoredItems[c].playerMinimumLevel) // проверяем на уровень игрока с уровнем выбранного предмета
            {
                // Only these three weapon types and pets are added to the available lists; other
                // types are ignored here.
                if (baseStoredItems[c].shopItemType == ShopItemTypes.WeaponMelee || baseStoredItems[c].shopItemType == ShopItemTypes.WeaponPremium || baseStoredItems[c].shopItemType == ShopItemTypes.WeaponRange) // положить в массив primaryItems объекта доступный пользователю
                {
                    ShopPreloader.primaryItems.Add(baseStoredItems[c]);
                }
                else if (baseStoredItems[c].shopItemType == ShopItemTypes.Pet) // положить объекты Pet доступные пользователю
                {
                    ShopPreloader.petItems.Add(baseStoredItems[c]);
                }
            }
            yield break;
        }
    }
}
