/*
 * Coordinates game phases across players through a "game_state" player custom property.
 * gameStarted publishes the local state and polls every 0.1 s until all players reach
 * START_ANIM_COMPLETE, or until the player is alone. It then switches to START and raises the flag
 * that EggDropControllerMultiplayer reads. On the master client, checkGameOverForEveryPlayer polls
 * until every player is GAMEOVER, then clears the flag and broadcasts game over through
 * SyncManagerRPC.
 */
using UnityEngine;
using System.Collections;

public class RoomManagerMultiplayer : Photon.PunBehaviour {
	public SyncManagerRPC mSyncManagerRPC;

	private bool doDropEggs;

	public void gameStarted() {
		// Dropping stays off until the start check succeeds.
		doDropEggs = false;
		if (PhotonNetwork.room != null) {
		// Set This Player's Game status
			setPlayerState();
		}
		StartCoroutine(checkCompleteStartAnimation());
	}

	public void gameOverMultiplayer() {
		if (PhotonNetwork.room != null) {
		// Set This Player's Game status
			setPlayerState();
		}
	}

	public void checkGameOverForEveryPlayer() {
		if (PhotonNetwork.isMasterClient) {//allow only host to sync gameover
			StartCoroutine(checkGameOver());
		}
	}

	void setPlayerState() {
		ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
		// The enum is stored by name, and the checks below compare strings.
		hashtable.Add("game_state", GameManager.instance.mCurrentState.ToString());
		PhotonNetwork.SetPlayerCustomProperties(hashtable);
	}

	bool hasAllPlayerCompletedStartAnimation() {
		bool result = false;
		// With fewer than two players this returns false; checkCompleteStartAnimation handles the
		// solo case with its own Length < 2 test.
		if (PhotonNetwork.playerList.Length < 2) {
			return false;
		}
		for (int i=0; i < PhotonNetwork.playerList.Length; ++i) {
			if (PhotonNetwork.playerList[i].CustomProperties.ContainsKey("game_state")) {
				// The first player seeds the result and each later one ANDs into it, and a missing
				// property forces false. States [complete, playing] give true, then false.
				if (i==0) {
					result = PhotonNetwork.playerList[i].CustomProperties["game_state"].ToString().Equals(GameManager.GAMESTATE.START_ANIM_COMPLETE.ToString());
				}
				result = result && PhotonNetwork.playerList[i].CustomProperties["game_state"].ToString().Equals(GameManager.GAMESTATE.START_ANIM_COMPLETE.ToString());
				Debug.Log("State "+(PhotonNetwork.playerList[i].CustomProperties["game_state"].ToString().Equals(GameManager.GAMESTATE.START_ANIM_COMPLETE.ToString())));
			}else {
				result = false;
			}
		}
		return result;
	}

	bool hasAllPlayerGameOver() {
		bool result = false;
		// An empty player list leaves the result false.
		for (int i=0; i < PhotonNetwork.playerList.Length; ++i) {
			if (PhotonNetwork.playerList[i].CustomProperties.ContainsKey("game_state")) {
				if (i==0) {
					result = PhotonNetwork.playerList[i].CustomProperties["game_state"].ToString().Equals(GameManager.GAMESTATE.GAMEOVER.ToString());
				}
				result = result && PhotonNetwork.playerList[i].CustomProperties["game_state"].ToString().Equals(GameManager.GAMESTATE.GAMEOVER.ToString());
			}else {
				result = false;
			}
		}
		return result;
	}

	IEnumerator checkCompleteStartAnimation () {

		yield return new WaitForSeconds(0.1f);
		// If the local state is not START_ANIM_COMPLETE at this tick, the coroutine ends without
		// rescheduling, so the polling stops.
		if (GameManager.instance.mCurrentState == GameManager.GAMESTATE.START_ANIM_COMPLETE) {
			if(hasAllPlayerCompletedStartAnimation() || PhotonNetwork.playerList.Length < 2) {
			//Everyone has completed start gameAnimation
			GameManager.instance.mCurrentState = GameManager.GAMESTATE.START;
			//start Dropping eggs
			doDropEggs = true;
			}else {
			//check again	
			StartCoroutine(checkCompleteStartAnimation());	
			}
		}
	}

	IEnumerator checkGameOver () {
		yield return new WaitForSeconds(0.1f);
		// Polling repeats every 0.1 s with no limit until every player reports GAMEOVER.
		if (hasAllPlayerGameOver()) {
		//Everyone is game over, stop dropping eggs
			doDropEggs = false;
			mSyncManagerRPC.sendGameOverRPC();
		}else {
		//check again	
			StartCoroutine(checkGameOver());	
		}
	}

	public bool dropEggs() {
		return doDropEggs;
	}

}
