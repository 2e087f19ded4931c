// The example host: plays the engine's part. It builds the scene's objects as the game's scenes
// and prefabs would hold them, then reads commands from standard input, one a line:
//   click SCRIPT/NAME   sends OnClick to that object and runs a frame (click HUD/HomeBTN)
//   key Escape          presses the key for a frame
//   wait SECONDS        runs the frames of that time
//   set FIELD VALUE     sets a UserPrefs or PlayPref field, standing for the rest of the game
//   show                prints the UserPrefs and PlayPref fields and each object's state
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	public static void Main(){
		buildScene();
		string line;
		while((line = Console.ReadLine()) != null){
			if(line.Trim().Length > 0){
				run(line.Trim());
			}
		}
	}

	/// <summary>
	/// Builds the scene and runs its first frame, which starts every script.
	/// </summary>
	public static void buildScene(){
		Engine.clear();
		tagged("Cage");
		tagged("Truck").AddComponent<Rigidbody>();
		tagged("ParkingLotPanel").AddComponent<UIPanel>();
		tagged("ParkingTextPanel").AddComponent<UIPanel>();
		tagged("ParkingLotIndicator").AddComponent<UISlider>();
		foreach(string tag in new[] { "Steering", "LeftTurnSteering", "RightTurnSteering" }){
			tagged(tag).AddComponent<Renderer>();
		}
		tagged("StoreManagerHandler").AddComponent<StoreManagerHandler>();
		GameObject sound = tagged("SoundManager");
		sound.AddComponent<AudioSource>();
		SoundManagerCSharp soundManager = sound.AddComponent<SoundManagerCSharp>();
		soundManager.levelFailedSound = new AudioClip { name = "LevelFailedSound", length = 1 };
		soundManager.levelCompleteSound = new AudioClip { name = "LevelCompleteSound", length = 1 };
		foreach(string tag in new[] { "ConfirmationMenu", "SettingMenu", "SubMenu", "RateUsMenu", "PurchaseSuccessMenu", "SkipMenu", "WaitMenu", "OutOfCoinsMenu" }){
			tagged(tag);
		}
		scripted<HUD>("HomeBTN", "CameraBTN");
		foreach(GameObject obj in scripted<SettingsScript>("MusicBTN", "SoundBTN", "SettingButtonsBTN", "SettingSteerBTN", "SettingTiltBTN")){
			obj.AddComponent<UIImageButton>().target = obj.AddComponent<UISprite>();
		}
		scripted<SettingsScript>("CloseBTN");
		scripted<StoreMenuScript>("CoinsLabel")[0].AddComponent<UILabel>();
		scripted<StoreMenuScript>("Panel1", "Panel2", "Panel3", "Panel4", "Panel5")[4].AddComponent<UIPanel>();
		scripted<StoreMenuScript>("purchase01BTN", "purchase02BTN", "purchase03BTN", "purchase04BTN", "UnlockAllBTN", "RemoveAdsBTN", "BackBTN");
		scripted<SubMenusScript>("YesBTN", "NoBTN", "HomeBTN", "GetMoreBTN", "RateUsBTN", "SkipBTN02", "CloseBTN", "CancelBTN", "SkipBTN", "OkBTN", "CloseBTN02");
		Engine.frame();
	}

	/// <summary>
	/// Runs one command line.
	/// </summary>
	public static void run(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words[0] == "click"){
			string[] path = words[1].Split('/');
			GameObject button = Engine.scene.FirstOrDefault(obj => obj && obj.name == path[1] && obj.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == path[0]));
			if(button == null){
				Console.WriteLine("no "+words[1]+" in the scene");
				return;
			}
			button.SendMessage("OnClick");
			Engine.frame();
		}else if(words[0] == "key"){
			Engine.press(Enum.Parse<KeyCode>(words[1]));
		}else if(words[0] == "wait"){
			Engine.wait(float.Parse(words[1], CultureInfo.InvariantCulture));
		}else if(words[0] == "set"){
			FieldInfo field = typeof(UserPrefs).GetField(words[1]) ?? typeof(PlayPref).GetField(words[1]);
			field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, words[2]) : Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
		}else if(words[0] == "show"){
			show();
		}else{
			Console.WriteLine("commands: click SCRIPT/NAME, key Escape, wait SECONDS, set FIELD VALUE, show");
		}
	}

	private static void show(){
		Console.WriteLine("time "+Time.time);
		foreach(FieldInfo field in typeof(UserPrefs).GetFields().Concat(typeof(PlayPref).GetFields())){
			object value = field.GetValue(null);
			Console.WriteLine(field.Name+" = "+(value is int[] array ? string.Join(", ", array) : value));
		}
		foreach(GameObject obj in Engine.scene.Where(obj => obj)){
			var state = obj.GetComponents<Component>().SelectMany(c => c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(field => !Equals(field.GetValue(c), new Vector3())).Select(field => field.Name+"="+(field.GetValue(c) is UnityEngine.Object target ? target.name : field.GetValue(c))));
			Console.WriteLine(obj.name+": "+string.Join(" ", state));
		}
	}

	private static GameObject tagged(string tag){
		return new GameObject(tag) { tag = tag };
	}

	private static GameObject[] scripted<T>(params string[] names) where T : MonoBehaviour, new(){
		return names.Select(name => {
			GameObject obj = new GameObject(name);
			obj.AddComponent<T>();
			return obj;
		}).ToArray();
	}
}
