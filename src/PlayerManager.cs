/*
 * Every scoreUpdateInterval seconds, copies the local LevelManager score into the Photon player's
 * score when it has changed. This keeps other clients informed without sending traffic every
 * frame. The coroutine restarts itself after each check.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : Photon.PunBehaviour {
	private LevelManager mLevelManager;
	private int scoreLastSynced;
	public float scoreUpdateInterval = 2f;

	private void Start() {
		mLevelManager = Camera.main.GetComponent<LevelManager>();
		StartCoroutine(updateScore());
	}

	private void Update() {
	}

	IEnumerator updateScore() {
		yield return new WaitForSeconds(scoreUpdateInterval);
		if (mLevelManager.getScore()!=scoreLastSynced) {
			PhotonNetwork.player.SetScore(mLevelManager.getScore());
			scoreLastSynced = mLevelManager.getScore();
			Debug.Log("Sync Score");
		}
		StartCoroutine(updateScore());
	}
}
