// Stand-in for the Soomla store's StoreInfo: the items of the assets given to SoomlaStore.Initialize.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		static readonly List<VirtualCurrency> currencies = new List<VirtualCurrency>();
		static readonly List<VirtualCurrencyPack> currencyPacks = new List<VirtualCurrencyPack>();

		// The packs in the order the assets list them.
		public static List<VirtualCurrencyPack> GetVirtualCurrencyPacks()
		{
			return new List<VirtualCurrencyPack>(currencyPacks);
		}

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Clear();
			currencies.AddRange(assets.GetCurrencies());
			currencyPacks.AddRange(assets.GetCurrencyPacks());
		}

		internal static VirtualItem GetItemByItemId(string itemId)
		{
			foreach (VirtualCurrency c in currencies)
				if (c.ItemId == itemId) return c;
			foreach (VirtualCurrencyPack p in currencyPacks)
				if (p.ItemId == itemId) return p;
			return null;
		}

		internal static void Clear()
		{
			currencies.Clear();
			currencyPacks.Clear();
		}
	}
}
