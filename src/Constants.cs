/*
 * Groups compile-time string constants: interstitial and banner ad unit ids for Android and iOS,
 * one app token and secret per platform for a second service, and one publisher id. Because they
 * are const, their values are copied into callers at compile time.
 */
using UnityEngine;

public class Constants
{

	//advertisement ids
	public const string INTERSTITIAL_ID_ANDROID 		= "YOUR_INTERSTITIAL_ID_ANDROID";
	public const string BANNER_ID_ANDROID				= "YOUR_BANNER_ID_ANDROID";
	public const string INTERSTITIAL_ID_IOS 			= "YOUR_INTERSTITIAL_ID_IOS";
	public const string BANNER_ID_IOS					= "YOUR_BANNER_ID_IOS";
	public const string AndroidAppTokenPlayHaven 		= "YOUR_ANDROID_PLAYHAVEN_TOKEN";
	public const string AndroidAppSecretPlayHaven 		= "YOUR_ANDROID_PLAYHAVEN_SECRET";
	public const string iOSAppTokenPlayHaven 			= "YOUR_IOS_PLAYHAVEN_TOKEN";
	public const string iOSAppSecretPlayHaven			= "YOUR_IOS_PLAYHAVEN_SECRET";
	public const string PUBLISHER_ID 					= "YOUR_PUBLISHER_ID";

}
