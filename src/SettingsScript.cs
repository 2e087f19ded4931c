/*
 * Drives the settings menu. One script is attached to several buttons, and each instance picks its
 * behaviour from its GameObject name. Start paints the music, sound and control-scheme buttons to
 * match UserPrefs. OnClick toggles or selects the setting, saves it, and calls setControls for
 * control choices. The three control buttons register themselves in static fields during Start, so
 * setControls can recolour all three whichever button is clicked. CloseBTN resumes play and
 * removes the menu.
 */
using System;
using UnityEngine;

public class SettingsScript : MonoBehaviour {

	/// <summary>
	/// Shared across every instance, so the clicked button can recolour the other two. Each field
	/// is assigned only by the Start of the button with the matching name.
	/// </summary>
	private static UIImageButton button;
	private static UIImageButton tilt;
	private static UIImageButton wheel;

	/// <summary>
	/// Attech script on game object loading to scene
	/// </summary>
	void Start(){

		if(gameObject.name.Equals("MusicBTN")){

			UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
			if(!(UserPrefs.isMusic)){
				imageButton.normalSprite = "Music_off";
				imageButton.target.spriteName= "Music_off";
			}else{
				imageButton.normalSprite = "Music_on";
				imageButton.target.spriteName="Music_on";
			}
		}
		else if(gameObject.name.Equals("SoundBTN")){
			UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
			if(!(UserPrefs.isSound)){
				imageButton.normalSprite = "Sound_off";
				imageButton.target.spriteName= "Sound_off";
			}else{
				imageButton.normalSprite = "Sound_on";
				imageButton.target.spriteName="Sound_on";
			}
		}
		else if(gameObject.name.Equals("SettingButtonsBTN")){
			button = gameObject.GetComponent<UIImageButton>();
			// accelerometerFactor encodes the scheme: 0 is the steering wheel, 1 is tilt and 2 is
			// on-screen buttons. An unselected button keeps the sprite it was built with.
			if(UserPrefs.accelerometerFactor==2){
				button.normalSprite = "Controls_point_green";
				button.target.spriteName= "Controls_point_green";
			}
		}
		else if(gameObject.name.Equals("SettingSteerBTN")){
			wheel = gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.accelerometerFactor==0){
				wheel.normalSprite = "Controls_point_green";
				wheel.target.spriteName= "Controls_point_green";
			}
		}
		else if(gameObject.name.Equals("SettingTiltBTN")){
			tilt = gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.accelerometerFactor==1){
				tilt.normalSprite = "Controls_point_green";
				tilt.target.spriteName= "Controls_point_green";
			}
		}

	}

	/// <summary>
	/// Sent when the object is clicked.
	/// </summary>
	void OnClick(){

		// Flips the stored flag and the sprite together, then calls UserPrefs.Save so the new
		// value is written at once.
		if(gameObject.name.Equals("MusicBTN")){

			UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.isMusic){
				imageButton.normalSprite = "Music_off";
				imageButton.target.spriteName= "Music_off";
				UserPrefs.isMusic=false;
			}else{
				imageButton.normalSprite = "Music_on";
				imageButton.target.spriteName="Music_on";
				UserPrefs.isMusic=true;
			}
			UserPrefs.Save();
		}
		else if(gameObject.name.Equals("SoundBTN")){
			UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
			if(UserPrefs.isSound){
				imageButton.normalSprite = "Sound_off";
				imageButton.target.spriteName= "Sound_off";
				UserPrefs.isSound=false;
			}else{
				imageButton.normalSprite = "Sound_on";
				imageButton.target.spriteName="Sound_on";
				UserPrefs.isSound=true;
			}
			UserPrefs.Save();
			
		}
		else if(gameObject.name.Equals("SettingButtonsBTN")){

			GA.API.Design.NewEvent("Settings:Buttons");
			UserPrefs.accelerometerFactor = 2;
			setControls();

		}
		else if(gameObject.name.Equals("SettingSteerBTN")){
		
			GA.API.Design.NewEvent("Settings:Wheel");
			UserPrefs.accelerometerFactor = 0;
			setControls();

		}
		else if(gameObject.name.Equals("SettingTiltBTN")){

			GA.API.Design.NewEvent("Settings:Tilt");
			UserPrefs.accelerometerFactor = 1;
			setControls();

		}
		else if(gameObject.name.Equals("CloseBTN")){

			//Destroy instance of settings control menu
			PlayPref.isMenu = false;
			// Leaving the menu sets the game state back to Running and unfreezes the truck. The
			// truck lookup is checked first because this menu can be open where no truck exists.
			PlayPref.gameState = PlayPref.GameStatus.Running;
			Destroy(GameObject.FindGameObjectWithTag("SettingMenu"));
			Resources.UnloadUnusedAssets();
			GameObject obj = GameObject.FindWithTag("Truck");
			if(obj){
				GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
			}
		}
	}

	/// <summary>
	/// Resets all three control buttons to red, then marks only the selected one green, so exactly
	/// one is highlighted. It dereferences all three static fields, so each control button must
	/// have run Start first.
	/// </summary>
	private void setControls(){

		//set normal base sprites
		tilt.normalSprite = "Controls_point_red";
		tilt.target.spriteName = "Controls_point_red";
		wheel.normalSprite = "Controls_point_red";
		wheel.target.spriteName= "Controls_point_red";
		button.normalSprite = "Controls_point_red";
		button.target.spriteName = "Controls_point_red";

		// check selection and change sprite accordingly
		if(UserPrefs.accelerometerFactor==0){
			wheel.normalSprite = "Controls_point_green";
			wheel.target.spriteName= "Controls_point_green";
		}else if(UserPrefs.accelerometerFactor==1){
			tilt.normalSprite = "Controls_point_green";
			tilt.target.spriteName= "Controls_point_green";
		}else if(UserPrefs.accelerometerFactor==2){
			button.normalSprite = "Controls_point_green";
			button.target.spriteName= "Controls_point_green";
		}

		UserPrefs.Save();

		// Without a steering widget in the scene, the method stops here, after the selection is
		// already saved.
		GameObject obj = GameObject.FindWithTag("Steering");
		if(obj==null){
			return;
		}
		//change UI reaction in core game
		GameObject.FindWithTag("Steering").renderer.enabled = false;
		GameObject.FindGameObjectWithTag("LeftTurnSteering").renderer.enabled = false;
		GameObject.FindGameObjectWithTag("RightTurnSteering").renderer.enabled = false;
		
		// For example, factor 0 shows only the wheel, factor 2 shows both turn arrows, and factor
		// 1 (tilt) leaves all three hidden after the reset above.
		if(UserPrefs.accelerometerFactor==0){
			GameObject.FindWithTag("Steering").renderer.enabled = true;
		}else if(UserPrefs.accelerometerFactor==2){
			GameObject.FindGameObjectWithTag("LeftTurnSteering").renderer.enabled = true;
			GameObject.FindGameObjectWithTag("RightTurnSteering").renderer.enabled = true;
		}
	}

}
