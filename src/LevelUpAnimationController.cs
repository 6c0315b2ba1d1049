/*
 * Plays the level-up summary. Three GAF number clips loop over frame ranges picked by each value's
 * digit count for mTextAnimationTime seconds, and a counting sound plays while the game is paused.
 * After that, the clips are hidden and the real score, time bonus and total texts appear.
 * showLevelUp sets the ranges and texts and starts the animator, while resetScreen and hideLevelUp
 * hide the texts and reactivate the clips.
 */
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpAnimationController : MonoBehaviour {

	public GAFMovieClip mScoreClip;
	public GAFMovieClip mTimeClip;
	public GAFMovieClip mTotalClip;
	public Text mLevelText;
	public Text mScoreVal;
	public Text mTimeBonusVal;
	public Text mTotalScoreVal;
	public Text mGoldenEggCountVal;
	/// <summary>
	/// Loop start frames set by showLevelUp from each value's digit count.
	/// </summary>
	private uint clipStartScoreFrame;
	private uint clipStartTimeBonusFrame;
	private uint clipStartTotalFrame;

	public Animator mAnimator;
	private float startTime;
	public float mTextAnimationTime = 2.0f;

	public AudioManager mAudioManager;
	public AdvertisementManager mAdvertisementManager;
	//Frame ranges of the number animation, one per digit count
	private uint[] clipArray = new uint[] { 10,20,30,40,50 };
	/// <summary>
	/// Loop end frames; they default to the first range, 0..10.
	/// </summary>
	private uint clipEndScoreFrame = 10;
	private uint clipEndTimeBonusFrame = 10;
	private uint clipEndTotalFrame = 10;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time keeps the count running even if Time.timeScale is zero during the pause.
		startTime += Time.unscaledDeltaTime;
		if (startTime < mTextAnimationTime) {
			if (mScoreClip.internalFrameNumber >= clipEndScoreFrame) {
				mScoreClip.gotoAndPlay (clipStartScoreFrame);
			}
			if (mTimeClip.internalFrameNumber >= clipEndTimeBonusFrame) {
				mTimeClip.gotoAndPlay (clipStartTimeBonusFrame);
			}
			if (mTotalClip.internalFrameNumber >= clipEndTotalFrame) {
				mTotalClip.gotoAndPlay(clipStartTotalFrame);
			}
			if (!mAudioManager.mScoreTextAudio.isPlaying && GameManager.instance.mCurrentState == GameManager.GAMESTATE.PAUSE) {
				mAudioManager.playScoreTextAudio ();
			}
		} else if (!mScoreVal.enabled) {
			mScoreClip.pause ();
			mScoreClip.gameObject.SetActive(false);
			mTimeClip.pause ();
			mTimeClip.gameObject.SetActive(false);
			mTotalClip.pause ();
			mTotalClip.gameObject.SetActive(false);
			mScoreVal.enabled = true;
			mTimeBonusVal.enabled = true;
			mTotalScoreVal.enabled = true;
			mAudioManager.stopScoreTextAudio ();
		}
	}

	public void resetScreen(){
		mScoreVal.enabled = false;
		mTimeBonusVal.enabled = false;
		mTotalScoreVal.enabled = false;
		startTime = 0;
		mScoreClip.gameObject.SetActive(true);
		mTimeClip.gameObject.SetActive(true);
		mTotalClip.gameObject.SetActive(true);
	}
	public void showLevelUp(int score,int goldenEggCount,float percentStar,int level,int timeBonus){
		uint[] startEndScore = getClipStartEndFrame (score);
		clipStartScoreFrame = startEndScore [0];
		clipEndScoreFrame = startEndScore [1];
		uint[] startEndTime = getClipStartEndFrame (timeBonus);
		clipStartTimeBonusFrame = startEndTime [0];
		clipEndTimeBonusFrame = startEndTime [1];
		uint[] startEndTotal = getClipStartEndFrame (score+timeBonus);
		clipStartTotalFrame = startEndTotal [0];
		clipEndTotalFrame = startEndTotal [1];
		mScoreClip.gameObject.SetActive(true);
		mTimeClip.gameObject.SetActive(true);
		mTotalClip.gameObject.SetActive(true);
		mScoreClip.gotoAndPlay (clipStartScoreFrame);
		mTimeClip.gotoAndPlay (clipStartTimeBonusFrame);
		mTotalClip.gotoAndPlay (clipStartTotalFrame);
		mScoreVal.enabled = false;
		mTimeBonusVal.enabled = false;
		mTotalScoreVal.enabled = false;
		mScoreVal.text = score.ToString ();
		mTimeBonusVal.text = timeBonus.ToString ();
		mTotalScoreVal.text = (score + timeBonus).ToString ();
		// Values below 10 are padded to two digits; for example, 7 shows as "07".
		mGoldenEggCountVal.text = (goldenEggCount)<10?string.Format("{0:00}",goldenEggCount):goldenEggCount.ToString ();
		mLevelText.text = level<10?	string.Format("{0:00}",level):level.ToString();
		startTime = 0;
		mAnimator.SetFloat ("star_perct", percentStar);
		mAnimator.SetBool ("show_level_up", true);
		mAdvertisementManager.showStaticInsterstial ();
	}

	public void hideLevelUp(){
		resetScreen ();
		mAnimator.SetBool ("show_level_up", false);
	}

	/// <summary>
	/// Each digit count has its own frame range. For example, 250 has 3 digits, so it loops over
	/// frames 11..20, and 12345 loops over 31..40. A count outside 2 to 6, such as a single digit,
	/// keeps 0..10.
	/// </summary>
	private uint[] getClipStartEndFrame(int number){
		uint start = 0;
		uint end = 10;
		int numDigits = numberOfDigits (number);
		if (numDigits == 2) {
			start = 0;
			end = clipArray [0];
		} else if (numDigits == 3) {
			start = clipArray[0]+1;
			end = clipArray [1];
		} else if (numDigits == 4) {
			start = clipArray[1]+1;
			end = clipArray [2];
		} else if (numDigits == 5) {
			start = clipArray[2]+1;
			end = clipArray [3];
		} else if (numDigits == 6) {
			start = clipArray[3]+1;
			end = clipArray [4];
		}
		return new uint[]{ start, end };
	}

	private int numberOfDigits(int number){
		// Floor of log10 plus one gives the digit count; for example, 1000 gives 3+1 = 4 and 999
		// gives 2.99+1, floored to 3.
		return (int)Mathf.Floor(Mathf.Log10(number) + 1);
	}

	public void pauseAudio(){
		mAudioManager.mScoreTextAudio.Stop ();
	}
}
