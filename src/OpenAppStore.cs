using UnityEngine;
public class OpenAppStore{
	public OpenAppStore() {
	}

	public string getAppStoreUrl(){
		string androidStoreUrl ="http://www.google.com";
		#if UNITY_ANDROID
		androidStoreUrl = "market://details?id=com.AlleRix.MonsterFortress";
		#endif
		return androidStoreUrl;
	}
}
