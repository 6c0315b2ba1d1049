/*
 * Wraps the multiplayer menu animators. showCoinAnimation plays the coin clip and sound, then
 * after one second calls Launcher.JoinRandomRoom and stops the sound. The popup and the menu swap
 * visibility with each other.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GAF.Core;

public class SceneManagerMultiplayer : MonoBehaviour {
	public Animator animMulti;
	public Text mProgressText;
	public PlayerListCanvasController mPlayerListCanvasController;
	public AudioSource mAudioText;
	public Launcher mLauncher;
	public GAFMovieClip mCoinReduceClip;
	public Animator mAnimPopup;

	void Start() {

	}

	public void showMultiplayerMenu() {
		// The guard skips setting the bool again when the menu is already shown; it also hides the
		// cancel panel of the player list.
		if (!animMulti.GetBool("show_multiplayer_menu")) {
			mPlayerListCanvasController.animPlayerList.SetBool("show_cancel", false);
			animMulti.SetBool("show_multiplayer_menu", true);
		}
	}

	public void hideMultiplayerMenu() {
		if (animMulti.GetBool("show_multiplayer_menu")) {
			animMulti.SetBool("show_multiplayer_menu", false);
		}
	}

	public void showCoinAnimation() {
		animMulti.SetTrigger("egg_reduction");
		mCoinReduceClip.gameObject.SetActive(true);
		mCoinReduceClip.gotoAndPlay(0);
		mAudioText.Play();
		StartCoroutine(joinRandomRoom());
	}

	IEnumerator joinRandomRoom() {
		yield return new WaitForSeconds(1);
		// Resetting the trigger stops a leftover trigger from replaying the animation later.
		animMulti.ResetTrigger("egg_reduction");
		mLauncher.JoinRandomRoom();
		mAudioText.Stop();
	}

	public void showPopup() {
		// The menu is hidden first so that it does not sit under the golden egg popup; hidePopup
		// restores it.
		hideMultiplayerMenu();
		mAnimPopup.SetBool("show_golden_egg", true);
	}

	public void hidePopup() {
		mAnimPopup.SetBool("show_golden_egg", false);
		showMultiplayerMenu();
	}
}
