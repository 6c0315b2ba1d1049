/*
 * Shows the in-game score list and the game-over ranking for the Photon room. Both views first
 * sort the room's players by score into mPlayerArray, then fill fixed rows of text and images. A
 * seat that the room property still counts but that has no connected player now is shown as
 * Offline. The in-game list refreshes through a self-restarting coroutine, started when Update
 * sees the START state. The game-over ranking is filled once by updateGameOverList, which
 * ButtonControllerMultiplayer.showGameOver calls before it freezes time, and a local player in
 * first place also gets win and reward counters raised in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GAF;
using GAF.Core;
using Photon;

public class CanvasManagerMultiplayer : MonoBehaviour {

	public GameObject mPlayerListCanvas;
	/// <summary>
	/// Animator on mPlayerListCanvas, fetched in Start; its show_scorelist bool slides the list in
	/// and out.
	/// </summary>
	Animator anim;
	/// <summary>
	/// Set by showPlayerList and cleared by hidePlayerList; Update reopens the list whenever this
	/// is false during the START state.
	/// </summary>
	bool isShowingPlayerList;

	public Text[] mPlayerText;
	public Text[] mPlayerTextScoreGameOver;
	public Text[] mPlayerTextGameOver;
	public Image[] mPlayerImageGameover;
	public Image[] mPlayerDividerGameOver;
	public Image[] mPlayerImage;
	public Sprite[] mPlayerImageSprite;
	public GameObject mBackgroundPlayerList;
	public GameObject mWinner;
	public GAFMovieClip mWinnerCoinClip;
	public GameObject mGameOverObject;
	public GameObject mWinnerCup;
	public AudioManager mAudioManager;
	/// <summary>
	/// Players in descending score order; it is null until sortArrayAccordingToScore first runs, so
	/// both fill methods must come after a sort.
	/// </summary>
	PhotonPlayer[] mPlayerArray;
	public ParticleSystem mlevelUpParticleSystem;
	float scoreUpdateInterval = 1.0f;
	// Use this for initialization
	void Start () {
		anim = mPlayerListCanvas.GetComponent<Animator> ();
	}
		
	public void showPlayerList()
	{
		anim.SetBool ("show_scorelist", true);
		isShowingPlayerList = true;
		if (PhotonNetwork.room != null) {
			int currentPlayer = PhotonNetwork.room.PlayerCount;
			if (PhotonNetwork.room.MaxPlayers != 0) {
				// Stretches the background height to the share of seats taken, e.g. 3 players in a
				// 4-seat room give a y scale of 0.75; the zero check keeps 1.0 from being divided
				// by a MaxPlayers of 0.
				mBackgroundPlayerList.transform.localScale = new Vector3 (1.0f, (1.0f / PhotonNetwork.room.MaxPlayers ) * currentPlayer, 1.0f);
			}
		}
		// updateScore restarts itself, so from here on the rows keep refreshing every
		// scoreUpdateInterval.
		StartCoroutine (updateScore ());
	}
	public void hidePlayerList()
	{
		anim.SetBool ("show_scorelist", false);
		isShowingPlayerList = false;
	}
	// Update is called once per frame
	void Update () {
		if (!isShowingPlayerList && GameManager.instance.mCurrentState == GameManager.GAMESTATE.START) {
			showPlayerList ();
		}
	}
	public void updateScoreTextPlayer()
	{
	
		ExitGames.Client.Photon.Hashtable mProperties = null;
			//If in photon room
		if (PhotonNetwork.room != null) {
			mProperties = PhotonNetwork.room.CustomProperties;
		}
		int mCountOfPlayerInRoom = PhotonNetwork.playerList.Length;

		if (mProperties != null && mProperties.ContainsKey (GameManager.instance.TOTAL_PLAYER_IN_ROOM_KEY)) {
			// The room property can record more players than are connected now, e.g. 4 stored and
			// 3 connected give 4 rows, the fourth shown as Offline.
			mCountOfPlayerInRoom = Mathf.Max (mCountOfPlayerInRoom, (int)mProperties [GameManager.instance.TOTAL_PLAYER_IN_ROOM_KEY]);
		}

		for (int i = 0; i < mPlayerText.Length; i++) {
			if (mPlayerArray.Length > i) {
				mPlayerText [i].enabled = true;
				mPlayerImage [i].enabled = true;
				// The local player is shown as You, matched by nickname, and scores under 10 get a
				// leading zero, e.g. 7 becomes 07.
				mPlayerText [i].text = 
					(PhotonNetwork.player.NickName.Equals (mPlayerArray [i].NickName)?"You":mPlayerArray [i].NickName) + "  " +
					(mPlayerArray [i].GetScore() < 10 ? string.Format ("{0:00}", mPlayerArray [i].GetScore()) : mPlayerArray [i].GetScore().ToString());

				if (mProperties != null) {
					if (mProperties.ContainsKey (mPlayerArray [i].ID + "_c")) {
						int keyValue = (int)mProperties [mPlayerArray [i].ID + "_c"];
						// The player's ID plus _c room property picks one of four sprites, e.g. a
						// value of 6 selects index 2; without the key the row keeps its previous
						// sprite.
						mPlayerImage [i].sprite = mPlayerImageSprite [keyValue % 4];	
					}
				}

			} else if (i >= PhotonNetwork.playerList.Length && i < mCountOfPlayerInRoom) {
				mPlayerText [i].enabled = true;
				mPlayerText [i].text = "Offline 00";
				mPlayerImage [i].enabled = true;
			} else
			{
				mPlayerText [i].enabled = false;
				mPlayerImage [i].enabled = false;
			}
		}

	}

	public void updateScoreTextGameOver()
	{
		ExitGames.Client.Photon.Hashtable mProperties = null;
		//If in photon room
		if (PhotonNetwork.room != null) {
			mProperties = PhotonNetwork.room.CustomProperties;
		}
		int mCountOfPlayerInRoom = PhotonNetwork.playerList.Length;

		if (mProperties != null && mProperties.ContainsKey (GameManager.instance.TOTAL_PLAYER_IN_ROOM_KEY)) {
			mCountOfPlayerInRoom = Mathf.Max (mCountOfPlayerInRoom, (int)mProperties [GameManager.instance.TOTAL_PLAYER_IN_ROOM_KEY]);
		}
		if (mPlayerArray.Length > 0) {
			// Only the player the sort puts first counts as the winner, and this is matched by
			// nickname, not by ID.
			if (mPlayerArray [0].NickName.Equals (PhotonNetwork.player.NickName)) {
				// Each run of this branch adds one to the stored win count and 30 to the stored
				// golden egg count.
				PlayerPrefs.SetInt (GameManager.instance.GROUP_PLAY_WIN_KEY, PlayerPrefs.GetInt (GameManager.instance.GROUP_PLAY_WIN_KEY, 0) + 1);
				showWinnerImage ();
				showFireworks ();
				hideGameOverImage ();
				hideWinnerCup ();
				showWinnerCoinAnim ();
				PlayerPrefs.SetInt (GameManager.instance.GOLDENEGG_AVAILABLE_KEY, PlayerPrefs.GetInt (GameManager.instance.GOLDENEGG_AVAILABLE_KEY, 0) + 30);
			} else {
				hideWinnerImage ();
				hideFireWorks ();
				//game over
				showGameOverImage();
				showWinnerCup ();
				mWinnerCoinClip.gameObject.SetActive (false);
			}
		}
		// Each row is one of three cases: a ranked player, an Offline seat with score 00, or a
		// hidden row.
		for (int i = 0; i < mPlayerTextGameOver.Length; i++) {
			if (mPlayerArray.Length > i) {
				mPlayerTextGameOver [i].enabled = true;
				mPlayerTextScoreGameOver [i].enabled = true;
				mPlayerTextGameOver [i].text = 
					(PhotonNetwork.player.NickName.Equals (mPlayerArray[i].NickName)?"You":mPlayerArray [i].NickName);
				mPlayerTextScoreGameOver [i].text = 
					(mPlayerArray [i].GetScore() < 10 ? string.Format ("{0:00}", mPlayerArray [i].GetScore()) : mPlayerArray [i].GetScore().ToString());
				mPlayerDividerGameOver [i].enabled = true;

				if (mProperties != null) {
					if (mProperties.ContainsKey (mPlayerArray [i].ID + "_c")) {
						int keyValue = (int)mProperties [mPlayerArray [i].ID + "_c"];
						// The avatar is enabled only when the _c key exists; without it the image
						// keeps whatever state it had.
						mPlayerImageGameover [i].enabled = true;
						mPlayerImageGameover [i].sprite = mPlayerImageSprite [keyValue % 4];	
					}
				}
					
			} else if (i >= PhotonNetwork.playerList.Length && i < mCountOfPlayerInRoom) {
				mPlayerTextGameOver [i].enabled = true;
				mPlayerTextGameOver [i].text = "Offline";
				mPlayerDividerGameOver [i].enabled = true;
				mPlayerImageGameover [i].enabled = false;
				mPlayerTextScoreGameOver [i].enabled = true;
				mPlayerTextScoreGameOver [i].text = "00";

			} else {
				mPlayerTextGameOver [i].enabled = false;
				mPlayerDividerGameOver [i].enabled = false;
				mPlayerImageGameover [i].enabled = false;
				mPlayerTextScoreGameOver [i].enabled = false;
			}
		}
	}
	void showWinnerCoinAnim()
	{
		mWinnerCoinClip.gameObject.SetActive (true);
		mAudioManager.playCoinAudio ();
	}
	void hideWinnerCoinAnim()
	{
		mWinnerCoinClip.gameObject.SetActive (false);
	}

	public void showGameOverImage()
	{
		mGameOverObject.SetActive (true);
	}
	public void hideGameOverImage()
	{
		mGameOverObject.SetActive (false);
	}

	public void hideWinnerCup()
	{
		mWinnerCup.SetActive (false);
	}
	public void showWinnerCup()
	{
		mWinnerCup.SetActive (true);
	}
	public void showWinnerImage()
	{
		mWinner.SetActive (true);
		mAudioManager.playLevelUpSound ();
	}
	void showFireworks()
	{
		// Reactivates the object that hideFireWorks switches off, before playing it again.
		if (!mlevelUpParticleSystem.gameObject.activeInHierarchy) {
			mlevelUpParticleSystem.gameObject.SetActive (true);
		}
		mlevelUpParticleSystem.Play ();
		mAudioManager.playFireWorksAudio();
	}
	void hideFireWorks()
	{
		mlevelUpParticleSystem.gameObject.SetActive (false);
		if (mlevelUpParticleSystem.isPlaying) {
			mlevelUpParticleSystem.Stop ();
		}
		if (mAudioManager.mFireworksAudio.isPlaying) {
			mAudioManager.stopFireWorksAudio ();
		}
	}

	public void hideWinnerImage()
	{
		mWinner.SetActive (false);
		mAudioManager.playGameOverAudio ();
	}

	IEnumerator updateScore()
	{
		sortArrayAccordingToScore ();
		updateScoreTextPlayer ();
		// WaitForSeconds uses scaled time, so once showGameOver sets timeScale to 0 this loop
		// waits until time runs again.
		yield return new WaitForSeconds (scoreUpdateInterval);
		StartCoroutine (updateScore ());
	}
	void sortArrayAccordingToScore()
	{
		// Selection sort, highest score first: scores 3, 9, 5 become 9, 3, 5 after the first pass
		// and 9, 5, 3 after the second.
		mPlayerArray = PhotonNetwork.playerList;
		//Selection sort
		for (int i = 0; i < mPlayerArray.Length - 1; i++) {
			int maxIndex = i;
			for (int j = i + 1; j < mPlayerArray.Length; j++) {
				if (mPlayerArray [j].GetScore () > mPlayerArray [maxIndex].GetScore ()) {
					maxIndex = j;
				}
			}
			//Swap 
			PhotonPlayer temp = mPlayerArray [maxIndex];
			mPlayerArray [maxIndex] = mPlayerArray [i];
			mPlayerArray [i] = temp;
		}
	}
	/// <summary>
	/// Sorts first because updateScoreTextGameOver reads mPlayerArray.
	/// </summary>
	public void updateGameOverList()
	{
		sortArrayAccordingToScore ();
		updateScoreTextGameOver ();
	}
}
