// Stand-in for Prime31's AmazonReceipt: a completed Amazon purchase (its sku only).
public class AmazonReceipt
{
	public string sku { get; private set; }

	internal AmazonReceipt(string sku)
	{
		this.sku = sku;
	}
}
