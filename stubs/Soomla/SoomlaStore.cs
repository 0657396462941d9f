// Stand-in for the Soomla store's SoomlaStore: Initialize takes the assets and reports the store initialised at
// once; the in-app billing service only records whether it runs (SoomlaHost.IabServiceRunning).
namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static bool initialized;

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			initialized = true;
			StoreEvents.SoomlaStoreInitialized();
		}

		public static void StartIabServiceInBg() { SoomlaHost.iabServiceRunning = true; }

		public static void StopIabServiceInBg() { SoomlaHost.iabServiceRunning = false; }
	}
}
