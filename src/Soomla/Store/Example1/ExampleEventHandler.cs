using UnityEngine;

namespace Soomla.Store.Example1
{
	/// <summary>
	/// Listens to the store for the gem shop. A paid gem pack adds its gems to OwnedMoney, saves them with the
	/// panel as the ResultCallBack and shows the new amount in the top bar. Paid, cancelled or failed, the
	/// purchase is over, so ShopGemPanel.isBuying goes back to false.
	/// </summary>
	public class ExampleEventHandler {
		
		/// <summary>
		/// The panel the handler was built with. ShopGemPanel builds one handler for the whole run, so later
		/// purchases are saved with this first panel even after it is destroyed; its onResult only opens
		/// dialogs and retries, which still works. It is not compared with null, since a destroyed panel
		/// equals null and the gems would then go unsaved.
		/// </summary>
		private ShopGemPanel panel;
		
		public ExampleEventHandler(ShopGemPanel panel) {
			this.panel = panel;
			
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		}
		
		public void onSoomlaStoreInitialized() {
			ExampleLocalStoreInfo.Init();
		}
		
		public void onMarketPurchase(PurchasableVirtualItem pvi) {
			ShopGemPanel.isBuying = false;
			
			VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
			if (pack == null) {
				return;
			}
			
			OwnedMoney ownedMoney = OwnedMoney.getInstance();
			ownedMoney.gem += pack.CurrencyAmount;
			ownedMoney.updateToDb(panel);
			
			GameObject topBar = GameObject.Find("UI Top");
			if (topBar != null) {
				topBar.GetComponent<UITopBarController>().setGem(ownedMoney.gem);
			}
		}
		
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
			ShopGemPanel.isBuying = false;
		}
		
		public void onUnexpectedStoreError(string message) {
			ShopGemPanel.isBuying = false;
			SendLog.getInstance().error("ExampleEventHandler -> onUnexpectedStoreError: " + message);
		}
	}
}
