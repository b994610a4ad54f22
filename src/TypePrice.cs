/// <summary>
/// The currency an item is bought with.
/// </summary>
public enum TypePrice
{
	Coins,
	Crystal
}
