/*
 * On first run, stores a guest name of "G_" plus a random number and a random player ID in
 * PlayerPrefs. After that, it always sets the Photon nickname from the stored name.
 */
using UnityEngine;

public class PlayerName : MonoBehaviour {
	string playerNamePrefKey = "PlayerName";
	
	void Start () {
		if (!PlayerPrefs.HasKey(playerNamePrefKey)) {
			SetPlayerName("G_"+getRandomNumber(99999, 10000));
		}
		if (!PlayerPrefs.HasKey(GameManager.instance.MULTIPLAYER_PLAYER_ID_KEY)) {
			SetPlayerID(getRandomNumber(1,99).ToString());
		}
		PhotonNetwork.playerName = PlayerPrefs.GetString(playerNamePrefKey);
	}

	void SetPlayerID(string value) {
	    PlayerPrefs.SetString(GameManager.instance.MULTIPLAYER_PLAYER_ID_KEY, value);
	}

	void SetPlayerName(string value) {
	    PlayerPrefs.SetString(playerNamePrefKey, value);
	}

	/// <summary>
	/// Note the order of the arguments: max, then min. The call (99999, 10000) yields 10000 to
	/// 99998, and 99999 only when Random.value is exactly 1.
	/// </summary>
	int getRandomNumber(int max, int min) {
		return min + (int)((max-min)*(Random.value)); 
	}
}
