/*
 * Menu button handlers that play a click sound, load scene index 0 and disconnect from Photon when
 * the player leaves a game.
 */
using UnityEngine;

public class GameManagerMultiplayer : MonoBehaviour {
	public AudioSource mButtonAudioSource;

	public void buttonShowMainMenu() {
		playButtonAudio();
		showMainMenuLeaveGame();
	}

	public void showMainMenuLeaveGame() {
		showMenu();
		PhotonNetwork.Disconnect();
	}

	public void showMenu() {
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void playButtonAudio() {
		mButtonAudioSource.Play();
	}
	
}
