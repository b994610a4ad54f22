// Stand-in for Prime31's AmazonItem: a product the Amazon store offers, as an item data request reports it (its sku only).
public class AmazonItem
{
	public string sku { get; private set; }

	internal AmazonItem(string sku)
	{
		this.sku = sku;
	}
}
