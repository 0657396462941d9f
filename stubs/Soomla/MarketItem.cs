// Stand-in for the Soomla store's MarketItem: the market's product id and its price (in USD here).
namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
