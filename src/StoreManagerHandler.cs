using UnityEngine;

/// <summary>
/// Buys the store's products through billing and grants each once it is paid; lives on the object
/// tagged StoreManagerHandler.
/// </summary>
public class StoreManagerHandler : MonoBehaviour {

	/// <summary>
	/// Levels each episode holds; unlocking all opens every one of them.
	/// </summary>
	public const int levelsInEpisode = 20;

	/// <summary>
	/// Asks billing for the product; when paid, grants it, saves and opens the success dialog.
	/// </summary>
	public void buyProduct(string productId){

		if(!Billing.purchase(productId)){
			Debug.Log("Purchase not completed: "+productId);
			return;
		}
		if(productId == UserPrefs.coinsPackage500){
			UserPrefs.totalCoins += 500;
		}else if(productId == UserPrefs.coinsPackage1100){
			UserPrefs.totalCoins += 1100;
		}else if(productId == UserPrefs.coinsPackage1800){
			UserPrefs.totalCoins += 1800;
		}else if(productId == UserPrefs.coinsPackage3500){
			UserPrefs.totalCoins += 3500;
		}else if(productId == UserPrefs.unlockAllEpisodePackage){
			for(int i = 0; i < UserPrefs.levelUnlockArray.Length; i++){
				UserPrefs.levelUnlockArray[i] = levelsInEpisode;
			}
		}else if(productId == UserPrefs.removeAdsPackage){
			UserPrefs.isIgnoreAds = true;
		}
		UserPrefs.isCoinsNeedsToUpdate = true;
		UserPrefs.Save();
		Instantiate(Resources.Load("SubMenus/PurchaseSuccessMenu"));
	}
}
