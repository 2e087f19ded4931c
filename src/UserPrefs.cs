using UnityEngine;

/// <summary>
/// The game's state shared by every scene and script; Save keeps what lasts in PlayerPrefs and
/// the static constructor reads it back.
/// </summary>
public static class UserPrefs {

	//settings and purchases, saved
	public static bool isMusic = true;
	public static bool isSound = true;
	public static int accelerometerFactor;
	public static int totalCoins;
	public static bool isIgnoreAds;
	// levels unlocked in each episode; currentEpisode 1 is index 0
	public static int[] levelUnlockArray = { 1, 1, 1 };

	//build and player
	public static bool isAmazonBuild;
	public static bool isSupporter;
	public static bool isInappPurchased;
	public static bool isCoinsNeedsToUpdate;
	public static int currentMenu;
	public static int currentEpisode = 1;
	public static int currentLevel = 1;

	//core game
	public static float currentLevelTime;
	public static float fuelRefillPercent;
	public static bool isFuelRefill;
	public static int timeLeftInLevel;
	public static bool isParkingLotCollide;
	public static float parkingLotValue;
	public static bool isReadyForParking;
	public static int currentCameraControl;
	public static bool isCameraControlSelected;
	public static bool isLevelCompleteOrFailSoundPlay;

	//store product ids
	public static string coinsPackage500 = "coins_500";
	public static string coinsPackage1100 = "coins_1100";
	public static string coinsPackage1800 = "coins_1800";
	public static string coinsPackage3500 = "coins_3500";
	public static string unlockAllEpisodePackage = "unlock_all_episodes";
	public static string removeAdsPackage = "remove_ads";

	/// <summary>
	/// Reads back what Save kept.
	/// </summary>
	static UserPrefs(){
		isMusic = PlayerPrefs.GetInt("isMusic", 1) == 1;
		isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
		accelerometerFactor = PlayerPrefs.GetInt("accelerometerFactor", accelerometerFactor);
		totalCoins = PlayerPrefs.GetInt("totalCoins", totalCoins);
		isIgnoreAds = PlayerPrefs.GetInt("isIgnoreAds", 0) == 1;
		for(int i = 0; i < levelUnlockArray.Length; i++){
			levelUnlockArray[i] = PlayerPrefs.GetInt("levelUnlock"+i, levelUnlockArray[i]);
		}
	}

	/// <summary>
	/// Keeps the settings, coins, ads choice and unlocked levels.
	/// </summary>
	public static void Save(){
		PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
		PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("isIgnoreAds", isIgnoreAds ? 1 : 0);
		for(int i = 0; i < levelUnlockArray.Length; i++){
			PlayerPrefs.SetInt("levelUnlock"+i, levelUnlockArray[i]);
		}
		PlayerPrefs.Save();
	}
}
