// Stand-in for Prime31's GooglePurchase: a purchase as the billing events report it (its product id only).
public class GooglePurchase
{
	public string productId { get; private set; }

	internal GooglePurchase(string productId)
	{
		this.productId = productId;
	}
}
