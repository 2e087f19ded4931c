/*
 * Runs the coin store menu, with one script on many objects, each branching on its own name. Start
 * records the coins label and the five panels in static fields and slides each panel in. OnClick
 * either sets the purchase flag and hands a package id to StoreManagerHandler, or slides every
 * panel back out. Back, from a click or the Escape key, schedules delayedUnload after 0.8 s, which
 * reopens the failure menu matching the game state and destroys the store. Update refreshes the
 * coin count while UserPrefs requests it.
 */
using System;
using UnityEngine;

public class StoreMenuScript : MonoBehaviour {

	/// <summary>
	/// Static so the BackBTN instance can move panels registered by other objects' Start. Each
	/// field stays null until its panel has run Start.
	/// </summary>
	private static GameObject panel1;
	private static GameObject panel2;
	private static GameObject panel3;
	private static GameObject panel4;
	private static GameObject panel5;

	private static GameObject coinsLabel;

	/// <summary>
	/// Uses the static label, so it works from any instance once the CoinsLabel object has run
	/// Start.
	/// </summary>
	private void setCoinsLabel(){
		
		//set updated coins
		coinsLabel.GetComponent<UILabel>().text = UserPrefs.totalCoins.ToString();
	}
	/// <summary>
	/// Attech script on game object loading to scene
	/// </summary>
	void Start () {

		if(gameObject.name.Equals("CoinsLabel")){
			GA.API.Design.NewEvent("Store:Open");
			coinsLabel = gameObject;
			setCoinsLabel();
		}else if(gameObject.name.Equals("Panel1")){
			panel1 = gameObject;
			// MoveFrom snaps the panel to local (0,1000,0) and tweens it back to its scene
			// position over 2 seconds, giving the drop-in entrance.
			iTween.MoveFrom(gameObject,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
		}else if(gameObject.name.Equals("Panel2")){
			panel2 = gameObject;
			iTween.MoveFrom(gameObject,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
		}else if(gameObject.name.Equals("Panel3")){
			panel3 = gameObject;
			iTween.MoveFrom(gameObject,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
		}else if(gameObject.name.Equals("Panel4")){
			panel4 = gameObject;
			iTween.MoveFrom(gameObject,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
		}else if(gameObject.name.Equals("Panel5")){
			panel5 = gameObject;
			// On the Amazon build this panel is made invisible but is still registered and
			// animated, so the back animation can address it like the others.
			if(UserPrefs.isAmazonBuild){
				panel5.GetComponent<UIPanel>().alpha = 0;
			}
			iTween.MoveFrom(gameObject,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
		}
	}

	/// <summary>
	/// Sent when the object is clicked.
	/// </summary>
	void OnClick(){

		if(gameObject.name.Equals("purchase01BTN")){
			Debug.Log("purchase01BTN");
			GA.API.Design.NewEvent("Store:IAP:Try:500");
			// The flag is set before buyProduct is called, whatever the outcome of the purchase.
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage500);
		
		}else if(gameObject.name.Equals("purchase02BTN")){
			Debug.Log("purchase02BTN");
			GA.API.Design.NewEvent("Store:IAP:Try:1100");
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage1100);
		
		}else if(gameObject.name.Equals("purchase03BTN")){
			Debug.Log("purchase03BTN");
			GA.API.Design.NewEvent("Store:IAP:Try:1800");
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage1800);
		
		}else if(gameObject.name.Equals("purchase04BTN")){
			Debug.Log("purchase04BTN");
			GA.API.Design.NewEvent("Store:IAP:Try:3500");
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage3500);
		
		}else if(gameObject.name.Equals("UnlockAllBTN")){
			Debug.Log("UnlockAllBTN");
			GA.API.Design.NewEvent("Store:IAP:Try:UnlockAll");
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.unlockAllEpisodePackage);
		
		}else if(gameObject.name.Equals("BackBTN")){
			Debug.Log("BackBTN");
			iTween.MoveTo(panel1,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel2,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel3,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel4,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel5,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			// 0.8 s is shorter than the 2 s tween, so the store is torn down partway through the
			// exit slide.
			Invoke("delayedUnload", 0.8f);
		
		}
		else if(gameObject.name.Equals("RemoveAdsBTN")){
			Debug.Log("RemoveAdsBTN");
			GA.API.Design.NewEvent("Store:IAP:Try:RemoveAds");
			UserPrefs.isInappPurchased=true;
			GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.removeAdsPackage);
		
		}

	}

	/// <summary>
	/// Delayeds the unload.
	/// </summary>
	private void delayedUnload(){

		// Only the out-of-fuel and crashed states reopen a menu; in any other state the store just
		// closes.
		if(PlayPref.gameState == PlayPref.GameStatus.OutOfFuel){
			GA.API.Design.NewEvent("PlayArea:LevelTimeUp:Store");
			Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
		}else if(PlayPref.gameState == PlayPref.GameStatus.Crashed){
			GA.API.Design.NewEvent("PlayArea:LevelCrash:Store");
			Instantiate(Resources.Load("Menus/CrashedMenu"));
		}
		Destroy(GameObject.FindGameObjectWithTag("SubMenu"));
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
		
		//update label when needed
		if(UserPrefs.isCoinsNeedsToUpdate){
			// The flag is not cleared here, so every store instance resets the label each frame
			// until other code sets it false.
			setCoinsLabel();
		}		
		//poll if back to be clicked, on BackBTN alone so one press acts once
		if(gameObject.name.Equals("BackBTN") && Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log("BackBTN");
			iTween.MoveTo(panel1,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel2,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel3,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel4,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			iTween.MoveTo(panel5,iTween.Hash("position",new Vector3(0,1000,0),"islocal",true,"time",2f));
			Invoke("delayedUnload", 0.8f);
		}
	}
}
