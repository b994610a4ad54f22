// Stand-in for Prime31's GoogleSkuInfo: a product the store offers, as an inventory query reports it (its id only).
public class GoogleSkuInfo
{
	public string productId { get; private set; }

	internal GoogleSkuInfo(string productId)
	{
		this.productId = productId;
	}
}
