using System;
using UnityEngine;

/// <summary>
/// Fuel timer and parking indicator; the countdown only starts on the instance attached to HomeBTN.
/// </summary>
public class HUD : MonoBehaviour {

	private Transform cage;
	private float timeLeft;
	private float perTickAngleChange;
	//parking lot indicator comp
	private UISlider parkingIndicator;
	private UIPanel indicatorPanel;
	private UIPanel indicatorTextPanel;

	/// <summary>
	/// Attech script on game object loading to scene
	/// </summary>
	void Start () {

		UserPrefs.isReadyForParking=false;
		PlayPref.isMenu=false;
		// Base fuel time is 100 seconds, scaled by fuelRefillPercent.
		UserPrefs.currentLevelTime=100;
		timeLeft=0;
		cage = GameObject.FindGameObjectWithTag("Cage").transform;

		if(gameObject.name.Equals("HomeBTN")){
			GA.API.Design.NewEvent("PlayArea:Start");
			UserPrefs.fuelRefillPercent=1;
			InstantiateInvokeMethod();
		}

		indicatorPanel = GameObject.FindGameObjectWithTag("ParkingLotPanel").GetComponent<UIPanel>();
				indicatorPanel.alpha = 0;
		indicatorTextPanel = GameObject.FindGameObjectWithTag("ParkingTextPanel").GetComponent<UIPanel>();
		indicatorTextPanel.alpha = 0;
		parkingIndicator = GameObject.FindGameObjectWithTag("ParkingLotIndicator").GetComponent<UISlider>();
		
	}

	/// <summary>
	/// Instantiates the invoke method.
	/// </summary>
	private void InstantiateInvokeMethod(){

		//start time of specific level acoding to user level and coins refill
		timeLeft = UserPrefs.currentLevelTime*UserPrefs.fuelRefillPercent;

		//spin speed of indicator image is adjusted every 0.1 secs so diveding time by 1/10 per sec(which is scripted in invoke method)
		float animateCageBy = 165*UserPrefs.fuelRefillPercent;
		perTickAngleChange = animateCageBy/timeLeft/10;
		//adjust fuel indicator
		if(UserPrefs.fuelRefillPercent>=1){
			// Needle is wound back by the full sweep; the tick rotations in timeCountDown return
			// it to its start as fuel runs out.
			cage.Rotate(0, 0, -animateCageBy);
		}else if(UserPrefs.fuelRefillPercent>=0.75f){
			cage.Rotate(0, 0, -animateCageBy);
		}else{
			cage.Rotate(0, 0, -animateCageBy);
		}

		// Each refill calls this again: the running countdown chain is replaced, not doubled.
		CancelInvoke("timeCountDown");
		Invoke("timeCountDown", 0.1f);
	}

	/// <summary>
	/// Timeres counts when level started
	/// </summary>
	private void timeCountDown(){

		//send to app exchanges variable
		UserPrefs.timeLeftInLevel = (int)timeLeft;

		//ready to run in play area
		if(PlayPref.gameState == PlayPref.GameStatus.Running){

			timeLeft = timeLeft - 0.1f;
			// Stops at 0.1 rather than 0 to absorb float rounding from repeated 0.1 subtraction.
			if(timeLeft <= 0.1f){
				GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = true;
				PlayPref.gameState = PlayPref.GameStatus.OutOfFuel;
				PlayPref.isMenu=false;
				PlayPref.gameStateMenu();
				return;

			}else{
				//only need to animate when timer is on and conditions are reusable
				cage.Rotate(0, 0, perTickAngleChange);
			}
		}
		//keep timer running to update when user is back to core game
		Invoke("timeCountDown", 0.1f);
	}

	/// <summary>
	/// Updates the parking indicator and handles fuel refill.
	/// </summary>
	private void FixedUpdate(){
		
		//update parking lot indicator
		if (UserPrefs.isParkingLotCollide && indicatorPanel.alpha == 0) {
			indicatorPanel.alpha = 1f;
			parkingIndicator.sliderValue = UserPrefs.parkingLotValue;
		} else if(!UserPrefs.isParkingLotCollide && indicatorPanel.alpha == 1f) {
			indicatorPanel.alpha = 0;
			parkingIndicator.sliderValue=0;
			UserPrefs.parkingLotValue =0;
		}else if(UserPrefs.isParkingLotCollide) {
			parkingIndicator.sliderValue = UserPrefs.parkingLotValue;
		}

		//parking lot ready message
		if(UserPrefs.isReadyForParking){
			//animate in infinite loop
			if(indicatorTextPanel.alpha >= 1){
				indicatorTextPanel.alpha = 0;
			}
			indicatorTextPanel.alpha = indicatorTextPanel.alpha + 0.01f;
		}else{
			indicatorTextPanel.alpha =0;
		}
		
		//while refil
		if(UserPrefs.isFuelRefill){
			// Cleared before restarting so one refill restarts the timer only once.
			UserPrefs.isFuelRefill = false;
			InstantiateInvokeMethod();
		}
	}

	/// <summary>
	/// Sent when the object is clicked.
	/// </summary>
	void OnClick(){

		if(gameObject.name.Equals("HomeBTN")){
			PlayPref.gameState = PlayPref.GameStatus.Pause;
			// Freezes the truck while the confirmation menu is open; NoBTN releases it.
			GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = true;		
			Instantiate(Resources.Load("SubMenus/ConfirmationMenu"));
		}else if(gameObject.name.Equals("CameraBTN")){

			UserPrefs.currentCameraControl += 1;
			UserPrefs.isCameraControlSelected = true;

		}
	}
}
