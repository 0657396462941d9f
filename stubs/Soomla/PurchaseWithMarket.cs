// Stand-in for the Soomla store's PurchaseWithMarket: an item is paid in the app market, as its MarketItem.
namespace Soomla.Store
{
	public class PurchaseWithMarket
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}
}
