// Host-side control of the Soomla store stand-in (no SDK counterpart): approve the next purchase or make it
// fail, and read the purchases asked for (with the answer the market gives them on the next frame) and whether
// the billing service runs. Only tests call it.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class SoomlaHost
	{
		public const string PAID = "paid";
		public const string CANCELLED = "cancelled";
		public const string ERROR = "error";

		public class Purchase
		{
			public string itemId;
			public string productId;
			public double price;
			// PAID, CANCELLED or ERROR
			public string answer;
		}

		// The next purchase is paid (then purchases answer unpaid again).
		public static bool approveNextPurchase;
		internal static string nextPurchaseError;
		internal static bool iabServiceRunning;
		static readonly List<Purchase> purchases = new List<Purchase>();

		// The next purchase fails with this error message (OnUnexpectedStoreError).
		public static void FailNextPurchase(string message) { nextPurchaseError = message; }

		public static bool IabServiceRunning { get { return iabServiceRunning; } }
		public static IList<Purchase> Purchases { get { return purchases.AsReadOnly(); } }

		// A store never initialised: no assets, no event subscribers, no answers set or pending, nothing recorded.
		// The game's own statics (ShopGemPanel initialises the store once per run) go back with it, as a fresh
		// start of the app.
		public static void Reset()
		{
			MarketAnswer.DropAll();
			approveNextPurchase = false;
			nextPurchaseError = null;
			iabServiceRunning = false;
			purchases.Clear();
			SoomlaStore.initialized = false;
			StoreInfo.Clear();
			StoreEvents.Clear();
		}

		internal static void Record(PurchasableVirtualItem item, string answer)
		{
			Purchase p = new Purchase { itemId = item.ItemId, answer = answer };
			if (item.PurchaseType != null && item.PurchaseType.MarketItem != null)
			{
				p.productId = item.PurchaseType.MarketItem.ProductId;
				p.price = item.PurchaseType.MarketItem.Price;
			}
			purchases.Add(p);
		}
	}
}
