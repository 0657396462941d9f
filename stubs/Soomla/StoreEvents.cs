// Stand-in for the Soomla store's StoreEvents: raised at once (on the caller's thread) by the stand-in's
// SoomlaStore and StoreInventory.
using System;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		// A market purchase was paid.
		public static event Action<PurchasableVirtualItem> OnMarketPurchase;
		// The player left the market's payment without paying.
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<string> OnUnexpectedStoreError;

		internal static void SoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void MarketPurchase(PurchasableVirtualItem item) { if (OnMarketPurchase != null) OnMarketPurchase(item); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
		internal static void UnexpectedStoreError(string message) { if (OnUnexpectedStoreError != null) OnUnexpectedStoreError(message); }

		internal static void Clear()
		{
			OnSoomlaStoreInitialized = null;
			OnMarketPurchase = null;
			OnMarketPurchaseCancelled = null;
			OnUnexpectedStoreError = null;
		}
	}
}
