/*
 * Handles clicks for the smaller pop-up menus, branching on the clicked object's name. Each branch
 * usually instantiates the next menu from Resources, destroys the current one by tag and unloads
 * unused assets, or loads a scene. It also gates an interstitial ad before leaving a level and
 * charges coins to skip a level.
 */
using System;
using UnityEngine;

public class SubMenusScript : MonoBehaviour {


	/// <summary>
	/// An interstitial is attempted only when ads are not ignored and the build is not the Amazon
	/// one.
	/// </summary>
	private void showMoPubAds() {
		if(!UserPrefs.isIgnoreAds && !UserPrefs.isAmazonBuild)
			showMoPubInterstitalAd();
	}
	
	private void showMoPubInterstitalAd() {
		if(MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.READY) {
			//try to show ad
			MoPubAndroid.showInterstitalAd();
			// Moving the state off READY means a second call shows nothing until the state becomes
			// READY again.
			MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.DOWNLOADED;
		}
	}

	/// <summary>
	/// Sent when the object is clicked.
	/// </summary>
	void OnClick(){
	
		if(gameObject.name.Equals("YesBTN")){
			showMoPubAds();
			Debug.Log("YesBTN");
			// Confirming the return to level selection clears the coin-update and level-end sound
			// flags and sets Running before the scene load.
			UserPrefs.currentMenu =1;
			UserPrefs.isCoinsNeedsToUpdate=false;
			UserPrefs.isLevelCompleteOrFailSoundPlay = false;
			PlayPref.gameState = PlayPref.GameStatus.Running;
			Application.LoadLevel("SelectionScene");

		}else if(gameObject.name.Equals("NoBTN")){
			Debug.Log("NoBTN");
			// Declining resumes play: truck physics comes back and the confirmation menu is
			// removed.
			GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
			PlayPref.gameState = PlayPref.GameStatus.Running;
			Destroy(GameObject.FindGameObjectWithTag("ConfirmationMenu"));
			Resources.UnloadUnusedAssets();

		}else if(gameObject.name.Equals("HomeBTN")){
			Debug.Log("HomeBTN");
			Application.LoadLevel("MainMenuScene");
		}else if(gameObject.name.Equals("GetMoreBTN")){
		
			Instantiate(Resources.Load("Menus/StoreMenu"));
			Destroy(GameObject.FindGameObjectWithTag("OutOfCoinsMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("GetMoreBTN");

		}else if(gameObject.name.Equals("RateUsBTN")){
			
			Debug.Log("RateUsBTN");

			if(UserPrefs.isAmazonBuild){
				Application.OpenURL("amzn://apps/android?p=com.brilaro.toy.car.truck");
			}else{
				Application.OpenURL("market://details?id=com.brilaro.toy.car.truck");
			}

			// Supporters skip the level-complete menu after rating; other players get it back.
			if(!UserPrefs.isSupporter){
				Instantiate(Resources.Load("Menus/LevelCompleteMenu"));
			}
			Destroy(GameObject.FindGameObjectWithTag("RateUsMenu"));
			Resources.UnloadUnusedAssets();

		}
		else if(gameObject.name.Equals("SkipBTN02")){
			
			Instantiate(Resources.Load("Menus/LevelCompleteMenu"));
			
			Destroy(GameObject.FindGameObjectWithTag("RateUsMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("SkipBTN02");
			
		}
		else if(gameObject.name.Equals("CloseBTN")){
			
			Destroy(GameObject.FindGameObjectWithTag("PurchaseSuccessMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("CloseBTN");
			
		}else if(gameObject.name.Equals("CancelBTN")){
			
			if(PlayPref.gameState == PlayPref.GameStatus.OutOfFuel){
				Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
			}else if(PlayPref.gameState == PlayPref.GameStatus.Crashed){
				Instantiate(Resources.Load("Menus/CrashedMenu"));
			}
			
			Destroy(GameObject.FindGameObjectWithTag("SkipMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("CancelBTN");
			
		}else if(gameObject.name.Equals("SkipBTN")){
			Debug.Log("SkipBTN");
			// Skipping costs 50 coins and raises the unlock count of the current episode.
			// currentEpisode is 1-based, so episode 2 updates index 1. The next level then loads.
			UserPrefs.totalCoins -= 50;
			UserPrefs.Save();
			Destroy(GameObject.FindGameObjectWithTag("SkipMenu"));
			Resources.UnloadUnusedAssets();
			UserPrefs.levelUnlockArray[UserPrefs.currentEpisode-1]=UserPrefs.levelUnlockArray[UserPrefs.currentEpisode-1]+1;
			UserPrefs.currentLevel += 1;
			UserPrefs.Save();
			Application.LoadLevel("LoadingScene");
			
		}else if(gameObject.name.Equals("OkBTN")){
			
			Destroy(GameObject.FindGameObjectWithTag("WaitMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("OkBTN");
			
		}else if(gameObject.name.Equals("CloseBTN02")){
			
			// Closing the out-of-coins menu returns to whichever failure menu matches the game
			// state; in other states the menu just closes.
			if(PlayPref.gameState == PlayPref.GameStatus.OutOfFuel){
				Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
			}else if(PlayPref.gameState == PlayPref.GameStatus.Crashed){
				Instantiate(Resources.Load("Menus/CrashedMenu"));
			}
			
			Destroy(GameObject.FindGameObjectWithTag("OutOfCoinsMenu"));
			Resources.UnloadUnusedAssets();
			Debug.Log("OkBTN");
		}
	}
}
