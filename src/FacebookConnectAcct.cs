/*
 * Links the player's account to a Facebook user id, or unlinks it. connectAcct starts a
 * FacebookLogin with this object as its listener. On success it stores the received id in
 * BasicInfo.fbId and saves it, and disconnectAcct saves the "no fbId" marker instead. Saves report
 * to the ResultCallBack passed in, and the login outcome goes to the FacebookConnectAcctCallBack.
 */
using UnityEngine;

public class FacebookConnectAcct : FacebookLogin.Callback {

	FacebookConnectAcctCallBack fbCallBack;
	ResultCallBack fbIdUpdateServerCallBack;

	public FacebookConnectAcct () {
	}

	public void connectAcct (FacebookConnectAcctCallBack callBack, ResultCallBack fbIdUpdateServerCallBack) {
		fbCallBack = callBack;
		this.fbIdUpdateServerCallBack = fbIdUpdateServerCallBack;
		FacebookLogin fbLogin = new FacebookLogin();
		fbLogin.listener = this;
		fbLogin.initAndLogin();
	}

	public void disconnectAcct (ResultCallBack fbIdUpdateServerCallBack) {
		this.fbIdUpdateServerCallBack = fbIdUpdateServerCallBack;
		BasicInfo basicInfo = Singleton<BasicInfo>.Instance;
		basicInfo.fbId = "no fbId";
		basicInfo.updateToDb (this.fbIdUpdateServerCallBack, true);
	}

	/// IFacebook Callback implementation
	public void OnVitalDataReceived(string accessToken, string fbUserId) {
		// The listener hears of success before the id is saved, so the server save can still fail
		// after onFbLoginSuccess.
		fbCallBack.onFbLoginSuccess ();
		BasicInfo basicInfo = Singleton<BasicInfo>.Instance;
		basicInfo.fbId = fbUserId;
		basicInfo.updateToDb (fbIdUpdateServerCallBack, true);
	}
	
	/// <summary>
	/// /// Called when an error occurs during the reception of the  data.
	/// </summary>
	public void OnFailure(string error) {
		fbCallBack.onFaceBookLoginFail (error);
	}

	public interface FacebookConnectAcctCallBack {
		void onFbLoginSuccess ();
		void onFaceBookLoginFail (string error);
	}
}
