/*
 * Plays the game's jobs through the scene the example host builds, driving it with the same
 * command lines and checking printed lines and the shared static fields. The constructor sends
 * standard output into a StringWriter, puts back the statics that tests change, rebuilds the scene
 * and then empties the captured text, so count only sees what the test itself printed. Tests run
 * one at a time because UserPrefs, PlayPref, Billing and the Engine scene are process-wide, and
 * PlayerPrefs writes a file in the working directory that later tests can read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, played through the scene that the example host builds, and
/// the error paths the jobs rest on. The scripts share static state, so tests run one at a time.
/// </summary>
public class JobTests {

	/// <summary>
	/// Collects every Engine.print and Console line; xUnit makes a new instance per test, so each
	/// test starts with an empty buffer.
	/// </summary>
	private readonly StringWriter output = new StringWriter();

	public JobTests(){
		// Set before buildScene so lines printed while the first frame starts the scripts are
		// caught, then thrown away at the end of the constructor.
		Console.SetOut(output);
		// Only these statics are put back; totalCoins, currentLevel, levelUnlockArray and isMenu
		// keep what an earlier test left, so a test that relies on them sets them first.
		PlayPref.gameState = PlayPref.GameStatus.Running;
		UserPrefs.isSound = true;
		UserPrefs.isLevelCompleteOrFailSoundPlay = false;
		UserPrefs.isAmazonBuild = false;
		UserPrefs.isIgnoreAds = false;
		UserPrefs.isSupporter = false;
		UserPrefs.isCoinsNeedsToUpdate = false;
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.READY;
		// Billing answers unpaid unless a test sets this, so purchases fail by default.
		Billing.paid = false;
		// Empties Engine.scene and builds every object anew, so objects found in one test never
		// reach the next.
		Program.buildScene();
		output.GetStringBuilder().Clear();
	}

	/// <summary>
	/// Each command goes to Program.run in order, as lines read from standard input would.
	/// </summary>
	private static void run(params string[] commands){
		foreach(string command in commands){
			Program.run(command);
		}
	}

	/// <summary>
	/// Counts printed lines equal to the given one after trimming, which also drops a carriage
	/// return left by splitting on newline alone; a line that only contains the text is not
	/// counted.
	/// </summary>
	private int count(string line){
		return output.ToString().Split('\n').Count(printed => printed.Trim() == line);
	}

	/// <summary>
	/// Destroyed objects convert to false and are skipped; a name not in the scene throws instead
	/// of giving null.
	/// </summary>
	private static GameObject find(string name){
		return Engine.scene.First(obj => obj && obj.name == name);
	}

	/// <summary>
	/// With no live object carrying the tag, FindGameObjectWithTag gives null and the GetComponent
	/// call throws.
	/// </summary>
	private static T tagged<T>(string tag){
		return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
	}

	/// <summary>
	/// Sprite names in the order steer, tilt, buttons, so one string shows which option is marked
	/// green.
	/// </summary>
	private static string controlSprites(){
		return string.Join(" ", new[] { "SettingSteerBTN", "SettingTiltBTN", "SettingButtonsBTN" }.Select(name => find(name).GetComponent<UIImageButton>().target.spriteName));
	}

	[Fact]
	public void fuelRunsDownOnlyWhileRunningThenTheLevelFails(){
		// At 100 seconds left the cage starts at -165; the later range -83 to -82 holds -82.5,
		// which is -165 times 50 of 100 seconds.
		Transform cage = tagged<Transform>("Cage");
		Assert.Equal(-165, cage.eulerAngles.z);
		// wait 10 is 500 frames of 0.02 s; while paused the timer must stay at 100.
		run("set gameState Pause", "wait 10");
		Assert.Equal(100, UserPrefs.timeLeftInLevel);
		run("set gameState Running", "wait 50");
		Assert.InRange(UserPrefs.timeLeftInLevel, 49, 50);
		Assert.InRange(cage.eulerAngles.z, -83, -82);
		// Another 51 seconds passes the 50 left, so fuel runs out; the menu and failed sound must
		// each print exactly once over the frames that follow.
		run("wait 51");
		Assert.True(tagged<Rigidbody>("Truck").isKinematic);
		Assert.Equal(PlayPref.GameStatus.OutOfFuel, PlayPref.gameState);
		Assert.InRange(cage.eulerAngles.z, -0.5f, 0);
		Assert.Equal(1, count("Instantiate OutOfFuelMenu"));
		Assert.Equal(1, count("PlayOneShot LevelFailedSound"));
	}

	[Fact]
	public void refillRestartsTheTimerOnce(){
		Transform cage = tagged<Transform>("Cage");
		// A half refill set after 50 seconds must clear its flag after one use and leave 39 to 40
		// seconds ten seconds later.
		run("wait 50", "set fuelRefillPercent 0.5", "set isFuelRefill true", "wait 10");
		Assert.False(UserPrefs.isFuelRefill);
		Assert.InRange(UserPrefs.timeLeftInLevel, 39, 40);
		Assert.InRange(cage.eulerAngles.z, -150, -148);
	}

	[Fact]
	public void parkingIndicatorShowsWhileInTheLot(){
		UIPanel panel = tagged<UIPanel>("ParkingLotPanel");
		UIPanel text = tagged<UIPanel>("ParkingTextPanel");
		UISlider slider = tagged<UISlider>("ParkingLotIndicator");
		// Sets what a collision with the lot would set, then runs 5 frames.
		run("set parkingLotValue 0.4", "set isParkingLotCollide true", "set isReadyForParking true", "wait 0.1");
		Assert.Equal(1, panel.alpha);
		Assert.Equal(0.4f, slider.sliderValue);
		// The text panel's alpha must keep rising between checks while in the lot.
		float shown = text.alpha;
		run("wait 0.1");
		Assert.True(text.alpha > shown);
		// One frame after leaving the lot, panel, slider, stored value and text must all be back
		// at zero.
		run("set isParkingLotCollide false", "set isReadyForParking false", "wait 0.02");
		Assert.Equal(0, panel.alpha);
		Assert.Equal(0, slider.sliderValue);
		Assert.Equal(0, UserPrefs.parkingLotValue);
		Assert.Equal(0, text.alpha);
	}

	[Fact]
	public void homePausesAndNoResumes(){
		Rigidbody truck = tagged<Rigidbody>("Truck");
		// OnClick runs and then a frame, so the pause and the menu are in place before the
		// asserts.
		run("click HUD/HomeBTN");
		Assert.Equal(PlayPref.GameStatus.Pause, PlayPref.gameState);
		Assert.True(truck.isKinematic);
		Assert.Equal(1, count("Instantiate ConfirmationMenu"));
		run("click SubMenusScript/NoBTN");
		Assert.Equal(PlayPref.GameStatus.Running, PlayPref.gameState);
		Assert.False(truck.isKinematic);
		Assert.Equal(1, count("Destroy ConfirmationMenu"));
	}

	[Fact]
	public void yesLeavesTheLevelWithOneInterstitial(){
		// Both flags are set first so the asserts show that leaving the level clears them.
		UserPrefs.isCoinsNeedsToUpdate = true;
		UserPrefs.isLevelCompleteOrFailSoundPlay = true;
		// Two trips out of the level load SelectionScene twice but show one interstitial.
		run("click HUD/HomeBTN", "click SubMenusScript/YesBTN", "click HUD/HomeBTN", "click SubMenusScript/YesBTN");
		Assert.Equal(1, count("Interstitial ad shows"));
		Assert.Equal(2, count("LoadLevel SelectionScene"));
		Assert.Equal(PlayPref.GameStatus.Running, PlayPref.gameState);
		Assert.Equal(1, UserPrefs.currentMenu);
		Assert.False(UserPrefs.isCoinsNeedsToUpdate || UserPrefs.isLevelCompleteOrFailSoundPlay);
		// With the ad state back at READY, only isIgnoreAds on the first click and isAmazonBuild
		// on the second remain to keep the count at one.
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.READY;
		run("set isIgnoreAds true", "click SubMenusScript/YesBTN", "set isIgnoreAds false", "set isAmazonBuild true", "click SubMenusScript/YesBTN");
		Assert.Equal(1, count("Interstitial ad shows"));
	}

	[Fact]
	public void cameraButtonSelectsTheNextCamera(){
		// From camera 1 one click must give 2 and mark the choice as made.
		UserPrefs.currentCameraControl = 1;
		UserPrefs.isCameraControlSelected = false;
		run("click HUD/CameraBTN");
		Assert.Equal(2, UserPrefs.currentCameraControl);
		Assert.True(UserPrefs.isCameraControlSelected);
	}

	[Fact]
	public void musicAndSoundTogglesHoldAfterARestart(){
		UserPrefs.isMusic = true;
		run("click SettingsScript/MusicBTN", "click SettingsScript/SoundBTN");
		Assert.Equal("Music_off", find("MusicBTN").GetComponent<UISprite>().spriteName);
		Assert.Contains("isSound=0", File.ReadAllText("PlayerPrefs.txt"));
		// Rerunning the static constructor reads the saved values back from PlayerPrefs as a new
		// launch would.
		typeof(UserPrefs).TypeInitializer.Invoke(null, null);
		// A fresh set of buttons must show the saved off state from their start.
		Program.buildScene();
		Assert.False(UserPrefs.isMusic || UserPrefs.isSound);
		Assert.Equal("Music_off", find("MusicBTN").GetComponent<UIImageButton>().normalSprite);
		Assert.Equal("Sound_off", find("SoundBTN").GetComponent<UISprite>().spriteName);
		run("click SettingsScript/SoundBTN");
		Assert.True(UserPrefs.isSound);
		Assert.Equal("Sound_on", find("SoundBTN").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void controlModeMarksOneOptionAndItsSteering(){
		// Tilt is accelerometerFactor 1 and hides all three steering renderers; buttons shows the
		// turn renderers; steer saves 0 and shows the wheel.
		run("click SettingsScript/SettingTiltBTN");
		Assert.Equal(1, UserPrefs.accelerometerFactor);
		Assert.Equal("Controls_point_red Controls_point_green Controls_point_red", controlSprites());
		Assert.DoesNotContain(new[] { "Steering", "LeftTurnSteering", "RightTurnSteering" }, tag => tagged<Renderer>(tag).enabled);
		run("click SettingsScript/SettingButtonsBTN");
		Assert.Equal("Controls_point_red Controls_point_red Controls_point_green", controlSprites());
		Assert.True(tagged<Renderer>("LeftTurnSteering").enabled && tagged<Renderer>("RightTurnSteering").enabled);
		run("click SettingsScript/SettingSteerBTN");
		Assert.Equal(0, PlayerPrefs.GetInt("accelerometerFactor", -1));
		Assert.Equal("Controls_point_green Controls_point_red Controls_point_red", controlSprites());
		Assert.True(tagged<Renderer>("Steering").enabled);
		Assert.False(tagged<Renderer>("LeftTurnSteering").enabled);
		Assert.Equal(1, count("GA event Settings:Wheel"));
	}

	[Fact]
	public void closeSettingsResumesAndReleasesTheTruck(){
		// The state a settings dialog is opened in.
		PlayPref.isMenu = true;
		PlayPref.gameState = PlayPref.GameStatus.Pause;
		tagged<Rigidbody>("Truck").isKinematic = true;
		run("click SettingsScript/CloseBTN");
		Assert.False(PlayPref.isMenu);
		Assert.Equal(PlayPref.GameStatus.Running, PlayPref.gameState);
		Assert.False(tagged<Rigidbody>("Truck").isKinematic);
		Assert.Equal(1, count("Destroy SettingMenu"));
		// With the truck destroyed FindWithTag finds nothing, and closing must still clear isMenu.
		UnityEngine.Object.Destroy(GameObject.FindWithTag("Truck"));
		run("set isMenu true", "click SettingsScript/CloseBTN");
		Assert.False(PlayPref.isMenu);
	}

	[Fact]
	public void levelEndSoundPlaysOnceThenMutesOnlyWithSoundOn(){
		SoundManagerCSharp manager = tagged<SoundManagerCSharp>("SoundManager");
		// With sound off the failed sound runs for 2 s (100 frames) without muting or marking the
		// sound as played.
		UserPrefs.isSound = false;
		manager.StartCoroutine(manager.playLevelFailedSound());
		Engine.wait(2);
		Assert.False(manager.audio.mute || UserPrefs.isLevelCompleteOrFailSoundPlay);
		UserPrefs.isSound = true;
		// StartCoroutine runs to the first yield at once, so the clip plays before any frame
		// passes.
		manager.StartCoroutine(manager.playLevelCompleteSound());
		Assert.Equal(1, count("PlayOneShot LevelCompleteSound"));
		Assert.True(UserPrefs.isLevelCompleteOrFailSoundPlay);
		// For the 1 s clip, 45 frames leave the source unmuted and 5 more, 50 in all, must mute
		// it.
		Engine.wait(0.9f);
		Assert.False(manager.audio.mute);
		Engine.wait(0.1f);
		Assert.True(manager.audio.mute);
		manager.UnmuteSound();
		Assert.False(manager.audio.mute);
		Assert.Equal(0, count("PlayOneShot LevelFailedSound"));
	}

	[Fact]
	public void storeShowsCoinsAndSlidesItsPanelsIn(){
		// Store panels start at y 1000 and must reach 0 within 100 frames, by which time the label
		// shows the new coins.
		Transform panel = find("Panel3").transform;
		Assert.Equal(1000, panel.localPosition.y);
		Assert.Equal(1, find("Panel5").GetComponent<UIPanel>().alpha);
		UserPrefs.totalCoins = 120;
		UserPrefs.isCoinsNeedsToUpdate = true;
		Engine.wait(2);
		Assert.Equal("120", find("CoinsLabel").GetComponent<UILabel>().text);
		Assert.Equal(0, panel.localPosition.y);
		// Panel5 is hidden only on the Amazon build, checked on a rebuilt scene.
		UserPrefs.isAmazonBuild = true;
		Program.buildScene();
		Assert.Equal(0, find("Panel5").GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void backSlidesTheStoreOutAndReopensItsMenu(){
		// 35 frames into the slide-out Panel1 is between 300 and 400 and the submenu still lives;
		// 5 frames later the crashed menu opens and the submenu is destroyed.
		run("wait 2", "set gameState Crashed", "click StoreMenuScript/BackBTN", "wait 0.7");
		Assert.InRange(find("Panel1").transform.localPosition.y, 300, 400);
		Assert.Equal(0, count("Destroy SubMenu"));
		run("wait 0.1");
		Assert.Equal(1, count("Instantiate CrashedMenu"));
		Assert.Equal(1, count("GA event PlayArea:LevelCrash:Store"));
		Assert.Equal(1, count("Destroy SubMenu"));
	}

	[Fact]
	public void escapeLeavesTheStoreOnce(){
		// Escape is down for a single frame; a second later the out-of-fuel menu has opened once.
		run("set gameState OutOfFuel", "key Escape", "wait 1");
		Assert.Equal(1, count("Instantiate OutOfFuelMenu"));
		Assert.Equal(1, count("GA event PlayArea:LevelTimeUp:Store"));
		Assert.Equal(1, count("Destroy SubMenu"));
	}

	[Fact]
	public void unpaidPurchaseChangesNothing(){
		// Billing is unpaid here, so coins and both flags must stay as they were.
		UserPrefs.totalCoins = 10;
		run("click StoreMenuScript/purchase01BTN", "click StoreMenuScript/RemoveAdsBTN");
		Assert.Equal(10, UserPrefs.totalCoins);
		Assert.False(UserPrefs.isIgnoreAds || UserPrefs.isCoinsNeedsToUpdate);
		Assert.Equal(0, count("Instantiate PurchaseSuccessMenu"));
	}

	[Fact]
	public void paidPurchasesGrantTheirProducts(){
		Billing.paid = true;
		UserPrefs.totalCoins = 0;
		// 500+1100+1800+3500 gives 6900, saved to PlayerPrefs and shown on the label.
		run("click StoreMenuScript/purchase01BTN", "click StoreMenuScript/purchase02BTN", "click StoreMenuScript/purchase03BTN", "click StoreMenuScript/purchase04BTN");
		Assert.Equal(6900, UserPrefs.totalCoins);
		Assert.Equal("6900", find("CoinsLabel").GetComponent<UILabel>().text);
		Assert.Equal(6900, PlayerPrefs.GetInt("totalCoins", 0));
		run("click StoreMenuScript/UnlockAllBTN", "click StoreMenuScript/RemoveAdsBTN");
		Assert.All(UserPrefs.levelUnlockArray, levels => Assert.Equal(StoreManagerHandler.levelsInEpisode, levels));
		Assert.True(UserPrefs.isIgnoreAds);
		// Four coin packs plus unlock-all and remove-ads make six success dialogs.
		Assert.Equal(6, count("Instantiate PurchaseSuccessMenu"));
		Assert.Equal(1, count("GA event Store:IAP:Try:UnlockAll"));
	}

	[Fact]
	public void rateUsOpensTheMarketThenLevelCompleteForNonSupporters(){
		// For a non-supporter both RateUsBTN and SkipBTN02 open the level-complete menu, so two;
		// the supporter's later click opens none.
		run("click SubMenusScript/RateUsBTN", "click SubMenusScript/SkipBTN02");
		Assert.Equal(1, count("OpenURL market://details?id=com.brilaro.toy.car.truck"));
		Assert.Equal(2, count("Instantiate LevelCompleteMenu"));
		Assert.Equal(1, count("Destroy RateUsMenu"));
		run("set isAmazonBuild true", "set isSupporter true", "click SubMenusScript/RateUsBTN");
		Assert.Equal(1, count("OpenURL amzn://apps/android?p=com.brilaro.toy.car.truck"));
		Assert.Equal(2, count("Instantiate LevelCompleteMenu"));
	}

	[Fact]
	public void skipLevelCostsCoinsAndUnlocksTheNextCancelReturns(){
		// Episode 2 uses index 1; skipping level 3 with 100 coins costs 50 and both unlocks and
		// sets level 4.
		UserPrefs.totalCoins = 100;
		UserPrefs.currentEpisode = 2;
		UserPrefs.currentLevel = 3;
		UserPrefs.levelUnlockArray[1] = 3;
		run("click SubMenusScript/SkipBTN");
		Assert.Equal(50, UserPrefs.totalCoins);
		Assert.Equal(4, UserPrefs.levelUnlockArray[1]);
		Assert.Equal(4, UserPrefs.currentLevel);
		Assert.Equal(4, PlayerPrefs.GetInt("levelUnlock1", 0));
		Assert.Equal(1, count("LoadLevel LoadingScene"));
		Assert.Equal(1, count("Destroy SkipMenu"));
		run("set gameState Crashed", "click SubMenusScript/CancelBTN");
		Assert.Equal(1, count("Instantiate CrashedMenu"));
	}

	[Fact]
	public void outOfCoinsOpensTheStoreOrTheMenuItCameFrom(){
		// GetMoreBTN opens the store; CloseBTN02 reopens the menu of the state set just before it.
		run("click SubMenusScript/GetMoreBTN", "set gameState OutOfFuel", "click SubMenusScript/CloseBTN02");
		Assert.Equal(1, count("Instantiate StoreMenu"));
		Assert.Equal(1, count("Destroy OutOfCoinsMenu"));
		Assert.Equal(1, count("Instantiate OutOfFuelMenu"));
	}

	[Fact]
	public void otherDialogButtons(){
		run("click SubMenusScript/HomeBTN", "click SubMenusScript/CloseBTN", "click SubMenusScript/OkBTN");
		Assert.Equal(1, count("LoadLevel MainMenuScene"));
		Assert.Equal(1, count("Destroy PurchaseSuccessMenu"));
		Assert.Equal(1, count("Destroy WaitMenu"));
	}

	[Fact]
	public void levelStartAndStoreOpenSendTheirOwnEvents(){
		// Objects added after buildScene start on the next frame; the scene's own scripts started
		// before the output was cleared, so only the new ones print here.
		new GameObject("HomeBTN").AddComponent<HUD>();
		Engine.frame();
		Assert.Equal(1, count("GA event PlayArea:Start"));
		Assert.Equal(0, count("GA event Store:Open"));
		GameObject label = new GameObject("CoinsLabel");
		label.AddComponent<UILabel>();
		label.AddComponent<StoreMenuScript>();
		Engine.frame();
		Assert.Equal(1, count("GA event Store:Open"));
	}
}
