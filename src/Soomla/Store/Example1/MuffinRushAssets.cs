namespace Soomla.Store.Example1
{
	/// <summary>
	/// What the gem shop sells: the gem currency and one pack for each buy button, in button order P1..P6.
	/// The first five match ShopGemPanel's _gemAmounts and _prices; the sixth is the time-limited sale pack
	/// that SaleDIalog advertises (660 gems, old price $19.99).
	/// </summary>
	public class MuffinRushAssets : IStoreAssets {
		
		public const string GEM_CURRENCY_ITEM_ID = "currency_gem";
		
		public const string GEM_PACK_50_PRODUCT_ID = "gems_50";
		public const string GEM_PACK_130_PRODUCT_ID = "gems_130";
		public const string GEM_PACK_290_PRODUCT_ID = "gems_290";
		public const string GEM_PACK_630_PRODUCT_ID = "gems_630";
		public const string GEM_PACK_1360_PRODUCT_ID = "gems_1360";
		public const string GEM_PACK_660_SALE_PRODUCT_ID = "gems_660_sale";
		
		public static VirtualCurrency GEM_CURRENCY = new VirtualCurrency("Gems", "", GEM_CURRENCY_ITEM_ID);
		
		public static VirtualCurrencyPack GEM_PACK_50 = new VirtualCurrencyPack("50 Gems", "", "gem_pack_50", 50, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_50_PRODUCT_ID, 1.99));
		public static VirtualCurrencyPack GEM_PACK_130 = new VirtualCurrencyPack("130 Gems", "+3% bonus", "gem_pack_130", 130, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_130_PRODUCT_ID, 4.99));
		public static VirtualCurrencyPack GEM_PACK_290 = new VirtualCurrencyPack("290 Gems", "+15% bonus", "gem_pack_290", 290, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_290_PRODUCT_ID, 9.99));
		public static VirtualCurrencyPack GEM_PACK_630 = new VirtualCurrencyPack("630 Gems", "+25% bonus", "gem_pack_630", 630, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_630_PRODUCT_ID, 19.99));
		public static VirtualCurrencyPack GEM_PACK_1360 = new VirtualCurrencyPack("1360 Gems", "+35% bonus", "gem_pack_1360", 1360, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_1360_PRODUCT_ID, 39.99));
		// The sale price is only in the localised text "sale dialog new price"; $9.99 here.
		public static VirtualCurrencyPack GEM_PACK_660_SALE = new VirtualCurrencyPack("660 Gems", "Time-limited sale", "gem_pack_660_sale", 660, GEM_CURRENCY_ITEM_ID, new PurchaseWithMarket(GEM_PACK_660_SALE_PRODUCT_ID, 9.99));
		
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[] {GEM_CURRENCY};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[] {GEM_PACK_50, GEM_PACK_130, GEM_PACK_290, GEM_PACK_630, GEM_PACK_1360, GEM_PACK_660_SALE};
		}
	}
}
