/// <summary>
/// What the shop does with an item right after it is bought.
/// </summary>
public enum whatDoAfterBuy
{
	Nothing,
	Equip
}
