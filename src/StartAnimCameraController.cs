/*
 * Drives the opening sequence: all seven layer cameras start raised to this object's height, wait
 * while the incoming-bird audio and clip play, then glide down together to their starting height.
 * Game state marks the phases: BIRD_INCOMING until eggDropStartTime runs out, DROP_EGG during the
 * descent, then START in single player or START_ANIM_COMPLETE in multiplayer. The first
 * single-player run also shows an intro text clip once, recorded in PlayerPrefs, and adds its
 * duration to the wait.
 */
using UnityEngine;
using GAF.Core;

public class StartAnimCameraController : MonoBehaviour
{

	public float eggDropStartTime = 5f;
	public float cameraDownTime = 2f;
	private Vector3 initialCameraPos;
	private Vector3 finalCameraPos;
	public AnimationCurve mCameraVelocity;
	public AudioManager mAudioManager;
	public Camera mBackgroundCamera;
	public Camera mForegroundCamera;
	public Camera mCloudCamera;
	public Camera mEggCamera;
	public Camera mGrassCamera;
	public Camera mBirdCamera;
	public Camera mCatapultCamera;

	float tDown;

	public LevelManager mLevelManager;
	public RoomManagerMultiplayer mRoomManagerMultiplayer;
	public bool isMultiPlayer;

	float textAnimationDuration;
	public GAFMovieClip mIntroTextMovieClip;
	public GAFMovieClip mBirdIncomingMovieClip;
	float lastVolumeUpdate;
	// Use this for initialization
	void Start ()
	{
		GameManager.instance.mCurrentState = GameManager.GAMESTATE.BIRD_INCOMING;
		initialCameraPos = mGrassCamera.transform.position;
		// Only y changes, e.g. a grass camera at y 0 and this object at y 10 give a final position
		// 10 units up, with x and z kept.
		finalCameraPos = initialCameraPos + Vector3.up * (this.transform.position.y - initialCameraPos.y);

		mForegroundCamera.transform.position = finalCameraPos;
		mBackgroundCamera.transform.position = finalCameraPos;
		mCloudCamera.transform.position = finalCameraPos;
		mEggCamera.transform.position = finalCameraPos;
		mGrassCamera.transform.position = finalCameraPos;
		mBirdCamera.transform.position = finalCameraPos;
		mCatapultCamera.transform.position = finalCameraPos;

		// The intro plays only when no intro value has been stored and the scene is not
		// multiplayer; storing one here keeps later runs on the bird clip.
		if (PlayerPrefs.GetString(GameManager.instance.INTRO_TEXT_KEY,string.Empty).Equals(string.Empty)
		    && !isMultiPlayer) {
			mIntroTextMovieClip.gameObject.SetActive(true);
			mBirdIncomingMovieClip.gameObject.SetActive(false);
			eggDropStartTime += mIntroTextMovieClip.duration();
			textAnimationDuration = mIntroTextMovieClip.duration();
			PlayerPrefs.SetString( GameManager.instance.INTRO_TEXT_KEY,"intro_shown");
		}else{
			mIntroTextMovieClip.gameObject.SetActive(false);
			mBirdIncomingMovieClip.gameObject.SetActive(true);
			textAnimationDuration = 0f;
		}

		// Keyframes built this way have flat tangents, so the curve eases from 0 to 1 over
		// cameraDownTime; with 2 s, tDown 1 gives 0.5 and puts the cameras halfway down.
		mCameraVelocity = new AnimationCurve(new Keyframe(0,0),new Keyframe(cameraDownTime, 1));
		mCameraVelocity.postWrapMode = WrapMode.Once;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both counters fall in every state using scaled time, but they are only read during
		// BIRD_INCOMING.
		eggDropStartTime -= Time.deltaTime;
		textAnimationDuration -= Time.deltaTime;
		if(GameManager.instance.mCurrentState == GameManager.GAMESTATE.BIRD_INCOMING){
			if(!mAudioManager.mDuckGroupAudio.isPlaying){
				mAudioManager.playDuckGroupAudio();
			}
			if(eggDropStartTime < 0){
				GameManager.instance.mCurrentState = GameManager.GAMESTATE.DROP_EGG;
			}
			if(textAnimationDuration < 0 && mIntroTextMovieClip.gameObject.activeInHierarchy){
				mIntroTextMovieClip.gameObject.SetActive(false);
				mBirdIncomingMovieClip.gameObject.SetActive(true);
			}
		}else if (GameManager.instance.mCurrentState == GameManager.GAMESTATE.DROP_EGG) {

			tDown += Time.deltaTime;
			Vector3 pos = Vector3.zero;
			pos = Vector3.Lerp(finalCameraPos,initialCameraPos,getDistanceFromTime(tDown));
			mForegroundCamera.transform.position = pos;
			mBackgroundCamera.transform.position = pos;
			mCloudCamera.transform.position = pos;
			mEggCamera.transform.position = pos;
			mGrassCamera.transform.position = pos;
			mBirdCamera.transform.position = pos;
			mCatapultCamera.transform.position = pos;
			// Runs when the descent reaches the start height: tDown is reset, and the level
			// manager (plus the room manager in multiplayer) is told the game has started.
			if(getDistanceFromTime(tDown) >= 1){
				if(mAudioManager.mDuckGroupAudio.isPlaying){
					mAudioManager.stopDuckGroupAudio();
				}
				if(!isMultiPlayer)
				GameManager.instance.mCurrentState = GameManager.GAMESTATE.START;
				else
				GameManager.instance.mCurrentState = GameManager.GAMESTATE.START_ANIM_COMPLETE;
				tDown = 0;
				mLevelManager.gameStarted();
				if(isMultiPlayer){
					mRoomManagerMultiplayer.gameStarted();
				}
			}
		}
	}

	public float getDistanceFromTime(float time){
		return mCameraVelocity.Evaluate(time);
	}
}
