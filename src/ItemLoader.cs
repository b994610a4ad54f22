using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Item loader. Класс подгрузки иконок предметов в магазин
/// </summary>
public class ItemLoader : MonoBehaviour
{
    public const string POOL_NAME = "ProductItemPool"; // имя пулла
    public UIGrid grid; // UI сетка
    public UIPanel panel; // панель вывода продукта
    public GameObject buttonItemPrefab; // префаб продукта
    public List<ProductItem> productItemlist; // список объектов продуктов Продукт - иконка в магазине
    public bool isReady; // загрузка завершена

    /// <summary>
    /// Загрузка иконок в соответствии с типом предмета
    /// </summary>
    public IEnumerator Load(ShopItemTypes type)
    {
        Unload(); // верификация продуктов
        isReady = false;

        BaseStoredItem[] items = ShopPreloader.GetItems(type); // получаем предметы выбранной категории магазина
        Sorting(ref items, 0, items.Length - 1);// сортировка массива items.orderNumber

        for (int i = 0; i < items.Length; i++) // цикл добавления продуктов в ui сетку
        {
            // Yields on items 0, 5, 10 and so on, spreading object creation across frames.
            if (i % 5 == 0) // каждые 5 пунктов даем передохнуть потоку
                yield return null;
            GameObject buttonObject = GamePoolManager.GetGameObjectFromPool(POOL_NAME, buttonItemPrefab); // создаем временный объект
            buttonObject.transform.parent = transform; // назначение родительского трансформа
            // Places items in one row, one cell width apart; grid layout may later override this.
            buttonObject.transform.localPosition = new Vector3(grid.cellWidth * i, 0, 0);
            buttonObject.transform.localScale = Vector3.one;
            ProductItem buttonItem = buttonObject.GetComponent<ProductItem>(); // временный преобразованный объект в ProductItem

            buttonItem.idItems = items[i].idItem; // его id
            buttonItem.titleName = items[i].titleName;// имя
            buttonItem.typePrice = items[i].typePrice;// его тип цены (КАК хочет купить пользователь за монеты или за кристаллы)
            buttonItem.price = items[i].price;// цена
            buttonItem.showDialogBeforeBuy = items[i].showDialogBeforeBuy; // показывать ли окно перед покупкой продукта
            buttonItem.showInfoText = items[i].showInfoText; // показывать поясняющий текст или нет
            buttonItem.playerMinimumLevel = items[i].playerMinimumLevel; // доступный уровень игрока для покупки продукта
            buttonItem.shopItemType = items[i].shopItemType;
            buttonItem.baseStoredItem = items[i];


            buttonItem.UpdateInfo(); // обновление цены на кнопке
            GamePoolManager.ActivateGameObject(buttonObject);// показываем объект
            productItemlist.Add(buttonItem);// добавляем объект в список
        }
        isReady = true; // все загрузили
        yield break;
    }

    /// <summary>
    /// Сортеровка массива элементов
    /// </summary>
    public static void Sorting(ref BaseStoredItem[] array, int left, int right)
    {
        if (left >= right)
            return;
        // Middle element as pivot, written this way to avoid overflow of left+right.
        int pivot = array[(right - left) / 2 + left].orderNumber;
        BaseStoredItem temp;
        int i = left, j = right;

        while (i <= j)
        {
            while (array[i].orderNumber < pivot && i <= right)
                i++;
            while (array[j].orderNumber > pivot && j >= left)
                j--;

            // After the swap both indices move on, so the loop always makes progress.
            if (i <= j)
            {
                temp = array[i];
                array[i] = array[j];
                array[j] = temp;
                i++;
                j--;
            }
        }

        if (j > left)
            Sorting(ref array, left, j);
        if (i < right)
            Sorting(ref array, i, right);
    }

    /// <summary>
    /// Выгрузка всего содержимого панели
    /// </summary>
    public void Unload()
    {
        if (productItemlist == null)
            productItemlist = new List<ProductItem>();

        if (productItemlist.Count > 0)
        {
            for (int i = 0; i < productItemlist.Count; i++)
            {
                // Detached before returning to the pool so pooled objects no longer sit under this
                // panel.
                productItemlist[i].transform.parent = null;
                GamePoolManager.ReturnGameObjectToPool(productItemlist[i].gameObject);
            }
            productItemlist.Clear();
        }
    }

    /// <summary>
    /// Поиск по идентификатору и категории магазина
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static BaseStoredItem FindByItemId(string id, ShopItemTypes type)
    {
        BaseStoredItem[] items = ShopPreloader.GetItems(type);
        BaseStoredItem targetItem = null;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].idItem == id)
            {
                targetItem = items[i];
                break;
            }
        }
        // Resets only the local reference; UnloadUnusedAssets then frees assets no longer
        // referenced anywhere.
        items = new BaseStoredItem[0];
        Resources.UnloadUnusedAssets();
        // Null if no item in that category has the id.
        return targetItem;
    }
    /// <summary>
    /// Загрузка купленных иконок
    /// </summary>
    public IEnumerator LoadForPvE()
    {
        Unload();
        isReady = false;

        // One entry per collected pet, in collection order, so grade and count match by index.
        BaseStoredItem[] items = new BaseStoredItem[LootController.inst.container.petIdItemCollectList.Count];

        for (int i = 0; i < items.Length; i++)
        {
            items[i] = ItemLoader.FindByItemId(LootController.inst.container.petIdItemCollectList[i].petId, ShopItemTypes.Pet);
        }
        for (int i = 0; i < items.Length; i++)
        {
            if (i % 5 == 0)
                yield return null;
            GameObject buttonObject = GamePoolManager.GetGameObjectFromPool(POOL_NAME, buttonItemPrefab);
            buttonObject.transform.parent = transform;
            buttonObject.transform.localPosition = new Vector3(grid.cellWidth * i, 0, 0);
            buttonObject.transform.localScale = Vector3.one;
            ProductItem buttonItem = buttonObject.GetComponent<ProductItem>();
            buttonItem.Grade = LootController.inst.container.petIdItemCollectList[i].grade;
            buttonItem.Amount = LootController.inst.container.petIdItemCollectList[i].count;
            // A collected id missing from the pet category gives a null entry here and this line
            // throws.
            buttonItem.idItems = items[i].idItem;
            buttonItem.titleName = items[i].titleName;
            buttonItem.typePrice = items[i].typePrice;
            buttonItem.price = items[i].price;
            buttonItem.showDialogBeforeBuy = items[i].showDialogBeforeBuy;
            buttonItem.showInfoText = items[i].showInfoText;
            buttonItem.playerMinimumLevel = items[i].playerMinimumLevel;
            buttonItem.shopItemType = items[i].shopItemType;
            buttonItem.baseStoredItem = items[i];

            buttonObject.SetActive(true);
            buttonItem.OnPoolActivate();
            buttonItem.UpdateInfo();
            // Only the first pet button starts active.
            if (i == 0)
            {
                buttonItem.ActivateBut();
            }
            else
            {
                buttonItem.DeactivateBut();
            }
            buttonItem.UpdateInfo();
            productItemlist.Add(buttonItem);
        }
        isReady = true;
        SpringPanel springPanel = transform.parent.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
            springPanel.enabled = true;
        if (PausePvEWindow.instance != null)
        {
            PausePvEWindow.instance.petWidget.gameObject
                .SetActive(items.Length > 0);
            PlatformWeapon.instance.gameObject.SetActive(items.Length > 0);
        }
        yield break;
    }

    public void Refresh()
    {
        for (int i = 0; i < productItemlist.Count; i++)
        {
            productItemlist[i].UpdateInfo();
        }
    }
}
