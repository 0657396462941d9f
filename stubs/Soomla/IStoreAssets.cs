// Stand-in for the Soomla store's IStoreAssets: what the game sells, given to SoomlaStore.Initialize.
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}
}
