using System.Collections.Generic;

namespace Soomla.Store.Example1
{
	/// <summary>
	/// The store's items as the shop uses them, filled by ExampleEventHandler once the store is initialised.
	/// VirtualCurrencyPacks are in MuffinRushAssets' order, the order of the shop's buttons P1..P6.
	/// </summary>
	public static class ExampleLocalStoreInfo {
		
		public static List<VirtualCurrencyPack> VirtualCurrencyPacks = new List<VirtualCurrencyPack>();
		
		public static void Init() {
			VirtualCurrencyPacks = StoreInfo.GetVirtualCurrencyPacks();
		}
	}
}
