using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays level-end clips and mutes the AudioSource afterwards.
/// </summary>
public class SoundManagerCSharp : MonoBehaviour {

	public AudioClip levelFailedSound;
	public AudioClip levelCompleteSound;

	/// <summary>
	/// Mutes the sound, global sound close for action
	/// </summary>
	public void muteSound(){
		audio.mute = true;
	}

	/// <summary>
	/// Unmutes the sound.
	/// </summary>
	public void UnmuteSound(){
		audio.mute = false;
	}

	/// <summary>
	/// Plaies the level complete sound.
	/// </summary>
	/// <returns>The level complete sound.</returns>
	public IEnumerator playLevelCompleteSound() {

		if (UserPrefs.isSound) {
						// Flag marks that the end sound has played; SubMenusScript clears it when
						// returning to level selection.
						UserPrefs.isLevelCompleteOrFailSoundPlay = true;
						audio.PlayOneShot (levelCompleteSound);
						// Waits the clip length so muting does not cut the clip off; with sound
						// off nothing plays and the source stays unmuted.
						yield return new WaitForSeconds (levelCompleteSound.length);
						muteSound ();
				}
	}

	/// <summary>
	/// Plaies the level failed sound. Sound to play on level failed, crashed or oout of fuel
	/// </summary>
	/// <returns>The level failed sound.</returns>
	public IEnumerator playLevelFailedSound() {

		if (UserPrefs.isSound) {
						UserPrefs.isLevelCompleteOrFailSoundPlay = true;
						audio.PlayOneShot (levelFailedSound);
						yield return new WaitForSeconds (levelFailedSound.length);
						muteSound ();
				}
	}
}
