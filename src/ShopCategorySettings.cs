/// <summary>
/// One row of BaseStoredItem's category table: the category's title, the Resources folder of its
/// items (also the folder of its icons under "UI/"), its weapon type and what kind of items it holds.
/// </summary>
public class ShopCategorySettings
{
	public string catName;
	public string shopCategoryPrefabFullPath;
	public string categoryType;
	public bool fireMode;
	public bool armor;
	public bool skin;
	public bool pet;
	public bool quickitem;
}
