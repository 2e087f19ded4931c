using UnityEngine;

/// <summary>
/// State of the level in play and the menu it opens when the level ends.
/// </summary>
public static class PlayPref {

	/// <summary>
	/// Running is the state a level is played in.
	/// </summary>
	public enum GameStatus { Running, Pause, OutOfFuel, Crashed }

	public static GameStatus gameState;
	public static bool isMenu;

	/// <summary>
	/// Opens the menu of the game state once, with the level-failed sound unless it has played.
	/// </summary>
	public static void gameStateMenu(){

		if(isMenu){
			return;
		}
		isMenu = true;
		if(gameState == GameStatus.OutOfFuel){
			Object.Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
		}else if(gameState == GameStatus.Crashed){
			Object.Instantiate(Resources.Load("Menus/CrashedMenu"));
		}
		if(!UserPrefs.isLevelCompleteOrFailSoundPlay){
			SoundManagerCSharp soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManagerCSharp>();
			soundManager.StartCoroutine(soundManager.playLevelFailedSound());
		}
	}
}
