/*
 * Shows up to four players' names and colour icons, refreshed every 6 seconds. On the master
 * client it also runs the start countdown. When the countdown is not running and the room holds
 * more than one player, it stores the player count in the room properties, loads scene 3 for
 * everyone and closes the room.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerListCanvasController : MonoBehaviour {
	public Animator animMulti;
	public Animator animPlayerList;
	public Text[] mPlayerText;
	public Image[] mPlayerImage;
	public Sprite[] mPlayerImageSprite;
	public GameManagerMultiplayer mGameManagerMultiplayer;

	private float time;
	public float countDownTime = 15f;

	private bool stopTimer = true;

	void Start() {
		StartCoroutine(updateIntervalList(6));
	}

	public void updateList () {
		// Exactly four slots are cleared, so both arrays need at least four entries, and the room
		// must not hold more than four players.
		for (int i=0;i<4;++i) {
			mPlayerText[i].enabled = false;
			mPlayerImage[i].enabled = false;
		}

		ExitGames.Client.Photon.Hashtable prop = null;

		if (PhotonNetwork.room != null) {
			prop = PhotonNetwork.room.CustomProperties;
		}

		for (int i=0;i<PhotonNetwork.playerList.Length;++i) {

			// The local player is found by matching nickname, not player ID.
			mPlayerText[i].text = 
			PhotonNetwork.player.NickName.Equals(PhotonNetwork.playerList[i].NickName)
				? "You" : PhotonNetwork.playerList[i].NickName;
			
			if(prop != null) {
				if (prop.ContainsKey(PhotonNetwork.playerList[i].ID+"_c")) {
					int myColorIndex = (int) prop[PhotonNetwork.playerList[i].ID+"_c"];
					// Colour indices wrap onto four sprites; index 5 shows sprite 1.
					mPlayerImage[i].sprite = mPlayerImageSprite[myColorIndex % 4];
				}
			}

			mPlayerText[i].enabled = true;
			mPlayerImage[i].enabled = true;

		}
	}

	/// <summary>
	/// The coroutine re-schedules itself, so refreshes keep running for as long as this object runs
	/// coroutines.
	/// </summary>
	IEnumerator updateIntervalList(float time) {
		yield return new WaitForSeconds(time);
		updateList();
		StartCoroutine(updateIntervalList(6));
	}

	public void resetStartTimer() {
		time = countDownTime;
		stopTimer = false;
	}

	public void enableCanvas () {
		if (!animMulti.GetBool("show_multiplayer_menu")) {
			animPlayerList.SetBool("show_cancel", true);
		}
	}

	public void buttonCancelFindingPlayer() {
		mGameManagerMultiplayer.playButtonAudio();
		animMulti.SetBool("show_multiplayer_menu", true);
		cancelFindingPlayer();
	}

	public void cancelFindingPlayer () {
		animPlayerList.SetBool("show_cancel", false);
		stopTimer = true;
		time = countDownTime;
		for (int i=0; i < mPlayerText.Length;++i) {
			mPlayerText[i].enabled = false;
			mPlayerImage[i].enabled = false;
		}
		PhotonNetwork.LeaveRoom();
	}
	void Update () {
		if (PhotonNetwork.isMasterClient) {
			// The else branch runs on every frame in which the countdown is not active, not only
			// at the moment it reaches zero.
			if (time > 0 && !stopTimer) {
				time -= Time.deltaTime;
				Debug.Log("Time"+time);
			}else {
				stopTimer = true;
				time = countDownTime;
			
				if (PhotonNetwork.playerList.Length>1) {
					ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
			 		hashtable.Add(GameManager.instance.TOTAL_PLAYER_IN_ROOM_KEY, PhotonNetwork.playerList.Length);
				 	PhotonNetwork.room.SetCustomProperties(hashtable);
					// With automaticallySyncScene on, every client in the room loads scene 3.
					PhotonNetwork.LoadLevel(3);
					Debug.Log("Load Level and sync");

					if(PhotonNetwork.room != null) {
						// Closing the room stops random joins from landing in a game that has
						// started.
						PhotonNetwork.room.IsOpen = false;
					}
				}

			}
		}
	}
}
