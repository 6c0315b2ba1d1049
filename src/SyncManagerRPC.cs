/*
 * The master client calls sendGameOverRPC, which sends gameOverRPC to the other clients. The same
 * UI steps then run locally, because PhotonTargets.Others leaves out the sender.
 */
using UnityEngine;

public class SyncManagerRPC : Photon.PunBehaviour {
	public ButtonControllerMultiplayer mButtonControllerMultiplayer;
	public void sendGameOverRPC() {
		photonView.RPC("gameOverRPC", PhotonTargets.Others, null);
		mButtonControllerMultiplayer.hideScoreHudLayer();
		mButtonControllerMultiplayer.showGameOver();
		mButtonControllerMultiplayer.mCanvasManagerMultiplayer.hidePlayerList();
		Debug.Log("RPC Gameover Master Client");
	}

	[PunRPC]
	void gameOverRPC() {
		mButtonControllerMultiplayer.hideScoreHudLayer();
		mButtonControllerMultiplayer.showGameOver();
		mButtonControllerMultiplayer.mCanvasManagerMultiplayer.hidePlayerList();
		Debug.Log("RPC Gameover Sub Client");
	}
}
