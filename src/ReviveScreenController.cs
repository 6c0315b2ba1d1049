/*
 * Runs the revive offer: a 15-second countdown with the game frozen, which can be ended by paying
 * five golden eggs or watching a rewarded video. showReviveScreen registers this object as the ad
 * listener, starts the countdown and sets timeScale to 0, so Update counts with unscaled time. If
 * the countdown runs out while the screen is shown and nothing has paused it, the level manager
 * starts game over. Both revive paths end in reloadLevel, which hides the screen and sets
 * timeScale back to 1, and pauseTimer holds off game over while either is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

public class ReviveScreenController : MonoBehaviour , onAdvertisementResultListner
{

	public Text timerText;
	public Text mGoldenEggCount;

	public Animator mAnimator;

	public GAFMovieClip mEggReductionClip;

	public LevelManager mLevelManager;
	public AudioManager mAudioManager;
	public ButtonController mButtonController;
	public AdvertisementManager mAdvertisementManager;

	float timeTimer;
	float lastTimerTextSetTime = -1f;
	float reviveTimerTime = 15f;
	float animTimer = -1f;
	bool pauseTimer;
	bool watchForAnimationComplete;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Counts in unscaled time because timeScale is 0 while the screen is up. pauseTimer does
		// not stop this count; it only blocks the game-over branch below.
		if (timeTimer > 0f) {
			timeTimer -= Time.unscaledDeltaTime;
			// The text refreshes at most once a second, e.g. with 14.6 s left it shows 00:14.
			if(Time.unscaledTime - lastTimerTextSetTime > 1.0f){
				timerText.text = getTimeStringFromSec(timeTimer);
				lastTimerTextSetTime = Time.unscaledTime;
				Debug.Log("Set timer text");
			}
		}else if(timeTimer <= 0f && mAnimator.GetBool("show_revive") && !pauseTimer){
			hideReviveTimer();
			mLevelManager.startGameOverCoroutine();
			Debug.Log("Gameover revive");
		}

		// animTimer gives the egg-spend clip 0.5 s of unscaled time before the level reloads.
		if (animTimer > 0f) {
			animTimer -= Time.unscaledDeltaTime;
		}else if (animTimer <= 0f && watchForAnimationComplete) {
			watchForAnimationComplete = false;
			eggReduceAnimationStopAndHideScene();
		}
	}

	private void spendGoldenEggsToRevive(int count){
		// The spend is ignored when fewer eggs are held than the price, so the countdown keeps
		// running, or while an earlier spend's clip still plays, so one revive is paid once.
		if (watchForAnimationComplete || PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY) < count) {
			return;
		}
		PlayerPrefs.SetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY,PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY) - count);
		int eggCount = PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY,0);
		// Counts below ten are padded to two digits, e.g. 7 shows EGG: 07 and 12 shows EGG: 12.
		mGoldenEggCount.text = "EGG: " + (eggCount < 10? string.Format("{0:00}",eggCount) : eggCount.ToString());
		mEggReductionClip.gameObject.SetActive(true);
		mEggReductionClip.gotoAndPlay(0);
		mAudioManager.playScoreTextAudio();
		animTimer = 0.5f;
		watchForAnimationComplete = true;
		// The countdown must not end in game over while the paid revive's clip plays.
		pauseTimer = true;
	} 



	private void eggReduceAnimationStopAndHideScene(){
		mAudioManager.stopScoreTextAudio();
		reloadLevel();
		pauseTimer = false;
	}

	public void reloadLevel(){
		mLevelManager.reloadLevel();
		GameManager.instance.mCurrentState = GameManager.GAMESTATE.START;
		hideReviveTimer();
	}

	public void spendGoldenEggButton(){
		spendGoldenEggsToRevive (5);
	}

	/// <summary>
	/// Only pauses here; the revive, or the resume after a failure or skip, comes through the
	/// listener methods below.
	/// </summary>
	public void videoReviveButton(){

		pauseTimer = true;

		mAdvertisementManager.showRewardedVideoAds ();
	}
	
	public void showReviveScreen(){
		mAdvertisementManager.monAdvertisementResultListner = this;
		mEggReductionClip.gameObject.SetActive (false);
		timeTimer = reviveTimerTime;
		mAnimator.SetBool ("show_revive", true);
		int eggCount = PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY,0);
		mGoldenEggCount.text = "EGG: " + (eggCount < 10? string.Format("{0:00}",eggCount) : eggCount.ToString());
		Time.timeScale = 0;
	}

	public void hideReviveTimer(){
		timeTimer = -1f;
		mAnimator.SetBool ("show_revive", false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// More than an hour reads as 00:00. Otherwise whole seconds are split into minutes and
	/// seconds, e.g. 75.9 gives 01:15.
	/// </summary>
	private string getTimeStringFromSec(float sec){
		if (sec > 3600) {
			return "00:00";		
	}
		int min = ((int)sec)/60;
		int rem = ((int)sec)%60;
		return string.Format("{0:00}",min)+":"+string.Format("{0:00}",rem);
}

	#region onAdvertisementResultListner implementation

	public void onAdvertisementFailedToLoad ()
	{
		pauseTimer = false;
		Debug.Log("Failed loading video");
	}

	public void onSuccessfullyShownRewardedVideoAds ()
	{
		Debug.Log("Revive rewarded video");
		reloadLevel();
		pauseTimer = false;
	}

	public void onRewardedVideoSkipped ()
	{
		pauseTimer = false;
		Debug.Log("Skip video");
	}

	#endregion


}
