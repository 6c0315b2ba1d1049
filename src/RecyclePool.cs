/*
 * Keeps reusable egg, ball, bird, cracked-bird and score-text objects in separate lists so they
 * can be handed out again instead of created anew. Each add method parks an object in its list.
 * Each get method takes the most recently added one, reactivates it and removes it from the list,
 * returning null when the list is empty. When isMultiplayer is set the add methods destroy the
 * object instead, so with the flag set from the start every get returns null. The lists are
 * created in Start, so pooling calls depend on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecyclePool : MonoBehaviour
{

	private List<GameObject> mWhiteEggList;
	private List<GameObject> mGoldenEggList;
	private List<GameObject> mBurningEggList;
	private List<GameObject> mBallList;
	private List<GameObject> mBirdList;
	private List<GameObject> mBirdCrackList;
	private List<GameObject> mScoreTextList;

	/// <summary>
	/// Set per scene; when true, returned objects are destroyed rather than kept.
	/// </summary>
	public bool isMultiplayer = false;
	// Use this for initialization
	void Start ()
	{
		mWhiteEggList = new List<GameObject>();
		mGoldenEggList = new List<GameObject>();
		mBallList = new List<GameObject>();
		mBirdList = new List<GameObject>();
		mScoreTextList = new List<GameObject>();
		mBurningEggList = new List<GameObject>();
		mBirdCrackList = new List<GameObject>();
	}

	/// <summary>
	/// In multiplayer the egg's parent is destroyed, taking the egg with it. In single player only
	/// the egg itself is stored, and its active state is left as the caller set it, since nothing
	/// here deactivates it.
	/// </summary>
	public void addWhiteEggsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject.transform.parent.gameObject);
		}else{
			mWhiteEggList.Add (mObject);	
		}
	}

	/// <summary>
	/// Takes from the end of the list, so the egg parked last is handed out first. It comes back
	/// active but keeps the position it had when parked.
	/// </summary>
	public GameObject  getWhiteEggsFromPool(){
		Debug.Log ("Whiet"+mWhiteEggList.Count);
		if (mWhiteEggList.Count > 0) {
			GameObject mObject = mWhiteEggList[mWhiteEggList.Count-1];
			mObject.SetActive(true);
			mWhiteEggList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	/// <summary>
	/// Unlike white and golden eggs, in multiplayer the burning egg itself is destroyed, not its
	/// parent.
	/// </summary>
	public void addBurningEggsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject);
		}else{
			mBurningEggList.Add (mObject);	
		}
	}

	public GameObject  getBurningEggsFromPool(){
		Debug.Log ("Burning"+mBurningEggList.Count);
		if (mBurningEggList.Count > 0) {
			GameObject mObject = mBurningEggList[mBurningEggList.Count-1];
			mObject.SetActive(true);
			mBurningEggList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	public void addGoldenEggsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject.transform.parent.gameObject);
		}else{
			mGoldenEggList.Add (mObject);	
		}
	}

	public GameObject  getGoldenEggsFromPool(){
		Debug.Log ("Golden"+mGoldenEggList.Count);
		if (mGoldenEggList.Count > 0) {
			GameObject mObject = mGoldenEggList[mGoldenEggList.Count-1];
			mObject.SetActive(true);
			mGoldenEggList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	public void addBallsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject);
		}else{
		// Parking the ball as INACTIVE lets a reused ball skip hit checks that require the ACTIVE
		// state until it is fired again.
		mObject.SetActive (false);
		BallController mBallController = mObject.GetComponent<BallController> ();
		mBallController.mCurrentState = BallController.BALL_STATE.INACTIVE;
		mBallList.Add (mObject);
		}
	}
	
	/// <summary>
	/// Scale is the only property reset on the way out; the BallController state stays INACTIVE as
	/// set on the way in until the caller fires it.
	/// </summary>
	public GameObject  getBallFromPool(){
		Debug.Log ("Ball"+mBallList.Count);
		if (mBallList.Count > 0) {
			GameObject mObject = mBallList[mBallList.Count-1];
			mObject.transform.localScale = Vector3.one;
			mObject.SetActive(true);
			mBallList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	/// <summary>
	/// Birds and cracked birds are deactivated here on the way in, unlike the egg and score-text
	/// adders, which leave that to the caller.
	/// </summary>
	public void addBirdsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject);
		}else{
			mObject.SetActive (false);
			mBirdList.Add (mObject);
		}
	}


	public void addCrackBirdsToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject);
		}else{
			mObject.SetActive (false);
			mBirdCrackList.Add (mObject);
		}
	}
	
	public GameObject  getBirdsFromPool(){
		Debug.Log ("Birds"+mBirdList.Count);
		if (mBirdList.Count > 0) {
			GameObject mObject = mBirdList[mBirdList.Count-1];
			mObject.SetActive(true);
			mBirdList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	/// <summary>
	/// Same last-in, first-out take as getBirdsFromPool, but from the separate cracked-bird list,
	/// so the two kinds never mix.
	/// </summary>
	public GameObject  getCrackBirdsFromPool(){
		Debug.Log ("Birds"+mBirdCrackList.Count);
		if (mBirdCrackList.Count > 0) {
			GameObject mObject = mBirdCrackList[mBirdCrackList.Count-1];
			mObject.SetActive(true);
			mBirdCrackList.Remove(mObject);
			return mObject;
		}
		return null;
	}

	/// <summary>
	/// Score text is stored as given; ScoreTextController deactivates it and resets its colour
	/// before calling this.
	/// </summary>
	public void addScoreTextToPool(GameObject mObject){
		if (isMultiplayer) {
			Destroy(mObject);
		}else{
		mScoreTextList.Add(mObject);
		}
	}
	
	public GameObject  getScoreTextFromPool(){
		Debug.Log ("Score text"+mScoreTextList.Count);
		if (mScoreTextList.Count > 0) {
			GameObject mObject = mScoreTextList[mScoreTextList.Count-1];
			mObject.SetActive(true);
			mScoreTextList.Remove(mObject);
			return mObject;
		}
		return null;
	}
}
