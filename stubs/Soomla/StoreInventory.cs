// Stand-in for the Soomla store's StoreInventory: buying an item goes to the market, which answers on the next
// frame (as the market answers after its payment sheet, not within BuyItem): unpaid, so the purchase is
// cancelled, unless the host approved it or set an error for it (SoomlaHost). Balances are not kept: the game
// keeps its gems itself.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			if (!SoomlaStore.initialized) throw new InvalidOperationException("The store is not initialized");
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null) throw new KeyNotFoundException("No purchasable item with id " + itemId);

			string error = SoomlaHost.nextPurchaseError;
			bool paid = SoomlaHost.approveNextPurchase;
			SoomlaHost.nextPurchaseError = null;
			SoomlaHost.approveNextPurchase = false;

			if (error != null)
			{
				SoomlaHost.Record(item, SoomlaHost.ERROR);
				MarketAnswer.Next(() => StoreEvents.UnexpectedStoreError(error));
			}
			else if (paid)
			{
				SoomlaHost.Record(item, SoomlaHost.PAID);
				MarketAnswer.Next(() => StoreEvents.MarketPurchase(item));
			}
			else
			{
				SoomlaHost.Record(item, SoomlaHost.CANCELLED);
				MarketAnswer.Next(() => StoreEvents.MarketPurchaseCancelled(item));
			}
		}
	}
}
