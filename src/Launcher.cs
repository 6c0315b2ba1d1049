/*
 * Runs the lobby connection flow. It shows a status text, waits two seconds and then connects, or
 * shows the multiplayer menu if already connected. Joining needs at least 10 stored golden eggs;
 * otherwise a popup is shown. A failed random join creates a room and starts the lobby countdown.
 * Each player joining a room gets a colour index through room custom properties, and a lost
 * connection restarts the connect coroutine.
 */
using UnityEngine;
using System.Collections;

public class Launcher : Photon.PunBehaviour {
	public SceneManagerMultiplayer mSceneManager;
	private PlayerListCanvasController mPlayerListController;
	public GameManagerMultiplayer mGameManagerMultiplayer;
	public string _gameVersion = "1";
	public byte maxPlayerPerRoom = 4;

	private void Awake () {
		// automaticallySyncScene lets the master's PhotonNetwork.LoadLevel in
		// PlayerListCanvasController move every client to the game scene.
		PhotonNetwork.autoJoinLobby = false;
		PhotonNetwork.automaticallySyncScene = true;
	}

	private void Start() {
		mPlayerListController = GetComponent<PlayerListCanvasController>();

		mSceneManager.mProgressText.enabled = true;
		mSceneManager.mProgressText.text = "Connecting to server...";
	
		StartCoroutine(Connect());
	}

	IEnumerator Connect() {
	//Wait for 2 seconds
		yield return new WaitForSeconds(2f);
		// ConnectUsingSettings is asynchronous; the menu appears later in OnConnectedToMaster.
		if (!PhotonNetwork.connected) {
			PhotonNetwork.ConnectUsingSettings(_gameVersion);
		}else {
			mSceneManager.mProgressText.enabled = false;
			mSceneManager.showMultiplayerMenu();
		}
	}
	
	public void buttonJoinRandomRoom() {
		mGameManagerMultiplayer.playButtonAudio();
		// The check only decides between the coin animation, which joins a room after one second,
		// and the popup; it does not change the stored count here.
		if (PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, 0) >= 10) {
			mSceneManager.showCoinAnimation();
		}else {
			mSceneManager.showPopup();
		}
	}

	public void JoinRandomRoom() {
		if (PhotonNetwork.connected) {
			PhotonNetwork.JoinRandomRoom();
			mSceneManager.mProgressText.enabled = false;
			mSceneManager.hideMultiplayerMenu();
			mPlayerListController.enableCanvas();
		}
	}

	public override void OnConnectedToMaster () {
		mSceneManager.mProgressText.enabled = false;
		mSceneManager.showMultiplayerMenu();
		// This leaves any room and hides the player list, so a reconnect or a return to the master
		// server starts from the menu.
		mPlayerListController.cancelFindingPlayer();
		Debug.Log("Connected to master");
	}

	public override void OnPhotonRandomJoinFailed (object[] codeAndMsg) {
		Debug.Log("Failed joining random room");
		RoomOptions roomOps = new RoomOptions(); 
		// The cap of 4 matches the four name and image slots in PlayerListCanvasController.
		roomOps.MaxPlayers = maxPlayerPerRoom; 
		// A null name lets the server pick one. The creator becomes master client and runs the
		// start countdown that resetStartTimer begins.
		PhotonNetwork.CreateRoom(null,roomOps,null);
		mPlayerListController.resetStartTimer();
	}

	public override void OnJoinedRoom() {
		Debug.Log("Random room joined, Person count");
		
		if (PhotonNetwork.room != null) {
			ExitGames.Client.Photon.Hashtable prop = PhotonNetwork.room.CustomProperties;
			// The key "<playerID>_c" holds this player's colour index. The counter property holds
			// the last index handed out. The first player gets 0, and each later one gets
			// counter+1: with a counter of 2, the player gets 3 and the counter becomes 3.
			if (!prop.ContainsKey(PhotonNetwork.player.ID+"_c")) {
				ExitGames.Client.Photon.Hashtable roomProp = new ExitGames.Client.Photon.Hashtable();
				if (!prop.ContainsKey(GameManager.instance.COLOR_INDEX_ROOM_PROPERTIES)) {
					roomProp.Add(GameManager.instance.COLOR_INDEX_ROOM_PROPERTIES, 0);
					roomProp.Add(PhotonNetwork.player.ID+"_c", 0);
				}else {
					int temp = (int)prop[GameManager.instance.COLOR_INDEX_ROOM_PROPERTIES];
					++temp;
					roomProp.Add(GameManager.instance.COLOR_INDEX_ROOM_PROPERTIES, temp);
					roomProp.Add(PhotonNetwork.player.ID+"_c", temp);
				}
				PhotonNetwork.room.SetCustomProperties(roomProp);
			}
		}
	}

	public override void OnLeftRoom() {
		Debug.Log("Left room");
		mSceneManager.showMultiplayerMenu();
	}

	public override void OnDisconnectedFromPhoton() {
		// Connect waits two seconds before calling ConnectUsingSettings, which spaces out
		// reconnect attempts.
		if (!PhotonNetwork.connected) {
			mSceneManager.mProgressText.enabled = true;
			mSceneManager.mProgressText.text = "Network error reconnecting...";
			mPlayerListController.cancelFindingPlayer();
			mSceneManager.hideMultiplayerMenu();
			StartCoroutine(Connect());
		}
		Debug.Log("Disconnected from photon");
	}
	
}
