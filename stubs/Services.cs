// Stand-ins for the outside services that the scripts call: GA analytics, MoPub ads and the app
// store's billing. None reaches a network; each prints what it was asked.
using UnityEngine;

/// <summary>
/// GA analytics: an event reaches here with its name.
/// </summary>
public static class GA {
	public static class API {
		public static class Design {
			public static void NewEvent(string eventName){
				Engine.print("GA event "+eventName);
			}
		}
	}
}

/// <summary>
/// MoPub's interstitial state, READY at start as if an ad had been fetched.
/// </summary>
public static class MoPubAndroidManager {
	public enum INTERSTITIAL_STATES { READY, DOWNLOADED }
	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.READY;
}

public static class MoPubAndroid {
	public static void showInterstitalAd(){
		Engine.print("Interstitial ad shows");
	}
}

/// <summary>
/// The app store's billing: answers unpaid. Only a test's own call sets paid.
/// </summary>
public static class Billing {

	public static bool paid;

	public static bool purchase(string productId){
		Engine.print("Billing "+productId+(paid ? ": paid" : ": unpaid"));
		return paid;
	}
}
