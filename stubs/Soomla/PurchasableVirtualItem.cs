// Stand-in for the Soomla store's PurchasableVirtualItem: an item bought through the market.
namespace Soomla.Store
{
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseWithMarket PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}
}
