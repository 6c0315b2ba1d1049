using UnityEngine;
using System.Collections;
using Photon;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonControllerMultiplayer : PunBehaviour {

	public Animator animLeave;

	public Text mPauseText;

	public Image progressBarPower;
	bool isUserLeavingRoom;
	public Animator animGameOver;
	public Button mPause;

	public CanvasManagerMultiplayer mCanvasManagerMultiplayer;

	public AudioManager mAudioManager;
	public void buttonLeaveRoom()
	{
		mAudioManager.playButtonAudio ();
		leaveRoom ();
	}
	public void leaveRoom()
	{
		// Set first so OnLeftRoom can tell a chosen leave from being dropped.
		isUserLeavingRoom = true;
		showRoomLeaveAnimation ();
		PhotonPlayer localPhotonPlayer = PhotonNetwork.player;
		// Clears the score and custom properties before leaving so they are not left on the
		// player.
		localPhotonPlayer.SetScore(0);
		localPhotonPlayer.SetCustomProperties (null, null, false);
		PhotonNetwork.LeaveRoom ();
	}
	public void buttonLeaveRoomGameOver()
	{
		mAudioManager.playButtonAudio ();
		levaveRoomGameover ();
	}
	public void levaveRoomGameover()
	{
		animGameOver.SetBool ("show_gameover", false);

		leaveRoom ();
		// Game over sets the time scale to 0, so it has to be put back before moving on.
		Time.timeScale = 1.0f;
	}
	public override void OnLeftRoom ()
	{
		Debug.Log ("Left room");
		if (isUserLeavingRoom) {
			isUserLeavingRoom = false;
			hideRoomLeaveAnimation();
			showMultiplayerScene ();
		} else {
			showDisconnectPopup ();
		}

	}
	public override void OnDisconnectedFromPhoton ()
	{
		// When the leave or disconnect popup is already up, a second popup and countdown are not
		// started.
		if (!animLeave.GetBool ("show_leave")) {
			//Show disconnected Popup
			showDisconnectPopup ();
		}
	}
	public void showRoomLeaveAnimation()
	{
		mPauseText.text = "Leaving Room";
		animLeave.SetBool ("show_leave", true);
	}
	public void hideRoomLeaveAnimation()
	{
		animLeave.SetBool ("show_leave", false);
	}

	public void showMultiplayerScene()
	{
		//If in a room
		if (PhotonNetwork.room != null) {
			//Just leave the room
			leaveRoom ();
		}
		// A disconnect can come while game over holds the time scale at 0, and the lobby needs
		// it back.
		Time.timeScale = 1.0f;
		SceneManager.LoadScene (2);
	}

	void showDisconnectPopup()
	{
		mPauseText.text = "Disconnected";
		animLeave.SetBool ("show_leave", true);
		StartCoroutine (countDown(5));
	}
	void hideDisconnectPopup()
	{
		animLeave.SetBool ("show_leave", false);
	}

	/// <summary>
	/// Counts down from time to 0 one second of real time at a time, so it runs on while the
	/// game-over screen holds timeScale at 0, and restarts itself; once it goes below 0 it returns
	/// to scene 2.
	/// </summary>
	IEnumerator countDown(int time)
	{
		mPauseText.text = "Disconnected " + time;
		yield return new WaitForSecondsRealtime (1.0f);
		time--;
		if (time >= 0) {
			StartCoroutine (countDown (time));
		}
		else
		{
			showMultiplayerScene ();
		}
	}
	public void showGameOver()
	{
		animGameOver.SetBool ("show_gameover", true);
		mPause.enabled = false;
		// Scale 0 hides the pause button as well as disabling it.
		mPause.transform.localScale = Vector3.zero;
		mCanvasManagerMultiplayer.updateGameOverList ();
		// Stops the game while the game-over list is shown.
		Time.timeScale = 0.0f;
	}
	public void showScoreHudLayer()
	{
		mPause.enabled = true;
		mPause.transform.localScale = Vector3.one;
		progressBarPower.enabled = true;
		mCanvasManagerMultiplayer.showPlayerList ();
	}
	public void hideScoreHudLayer()
	{
		mPause.enabled = false;
		mPause.transform.localScale = Vector3.zero;
		progressBarPower.enabled = false;
	}
	void OnApplicationPause(bool pause) {
		// Disconnects when the app is paused, not when it resumes or starts, so coming back goes
		// through the disconnect path.
		if (pause && PhotonNetwork.connected) {

			PhotonNetwork.Disconnect ();
		}
	}
	void OnApplicationQuit() {
		if (PhotonNetwork.connected) {
			PhotonNetwork.Disconnect ();
		}
	}
}
