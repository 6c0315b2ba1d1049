/*
 * Plays the mentor bird's clip over one of three frame ranges, chosen at random every few seconds
 * with a sound, and shows its speech text. Update pauses the clip and stops the sound when the
 * range's end frame is reached, and it clears the level-up text after timeMentorText seconds.
 */
using UnityEngine;
using System.Collections;
using GAF.Core;

public class MentorBirdController : MonoBehaviour {

	public enum ANIM_STATE
	{
		STATE_1,
		STATE_2,
		STATE_3
	}
	public Animator mMentorAnimator;
	public AudioManager mAudioManager;
	public TextMesh mMentorText;
	public GAFMovieClip mGafClip;
	uint startFrame;
	uint endFrame;

	bool isShowingLevelText;
	float lastMentorTextTime;

	//In seconds
	public float mMentorTextTime = 4.0f;
	public float mMentorTextChangeTime = 10.0f;

	/// <summary>
	/// Frame bounds of the three ranges: 0 to 42, 43 to 108, and 109 to 168.
	/// </summary>
	uint[] timeFrame = {
		0, 42, 108, 168
	};

	public float minimumAnimationStateChangeInterval = 5.0f;
	public float maximumAnimationStateChangeInterval = 10.0f;

	float time = -1.0f;
	public float timeMentorText = 6.0f;

	// Use this for initialization
	void Start () {
		// Replaces any Inspector value with the main camera's AudioManager, which may be absent,
		// hence the null checks.
		mAudioManager = Camera.main.GetComponent<AudioManager> ();
		StartCoroutine(mentorAnimStateChange());
	}

	// Update is called once per frame
	void Update () {
		if (isShowingLevelText) {
			time += Time.deltaTime;
			if (time > timeMentorText) {
				resetLevelUpTextTriggerer ();
			}
		}
		if (mGafClip.isPlaying ()) {
			if (mGafClip.internalFrameNumber >= endFrame) {
				mGafClip.pause();
				if (mAudioManager != null) {
					mAudioManager.stopDuckSingleAudio ();
				}
			}
		}
	}

	void setStartFrameAndEndFrame(ANIM_STATE state)
	{
		switch (state) {
		case ANIM_STATE.STATE_1:
			{
				startFrame = timeFrame [0];
				endFrame = timeFrame [1];

			}
			break;
		case ANIM_STATE.STATE_2:
			{
				startFrame = timeFrame [1] + 1;
				endFrame = timeFrame [2];

			}
			break;
		case ANIM_STATE.STATE_3:
			{
				startFrame = timeFrame [2] + 1;
				endFrame = timeFrame [3];

			}
			break;

		}
	}
	IEnumerator mentorAnimStateChange()
	{
		showRandomAnimation (Random.value);
		yield return new WaitForSeconds (getRandomFromMinMax (minimumAnimationStateChangeInterval, maximumAnimationStateChangeInterval));
		//recursive call for random effect
		StartCoroutine (mentorAnimStateChange ());
	}

	void showRandomAnimation(float rand)
	{
		// The chances are 30%, 30% and 40%; showLevelUpText passes 0.4 to get STATE_2.
		if (rand < 0.3f) {
			showAnimationFromState (ANIM_STATE.STATE_1);
		} else if (rand >= 0.3f && rand < 0.6f) {
			showAnimationFromState (ANIM_STATE.STATE_2);
		} else {
			showAnimationFromState (ANIM_STATE.STATE_3);
		}
	}
	void showAnimationFromState(ANIM_STATE mState)
	{
		setStartFrameAndEndFrame (mState);
		mGafClip.gotoAndPlay(startFrame);
		if (mAudioManager != null) {
			mAudioManager.playDuckSingleAudio ();
		}
	}

	float getRandomFromMinMax(float min, float max)
	{
		// E.g. min 5, max 10 and a random value of 0.5 give 7.5 seconds.
		return (min + (Random.value * (max - min)));
	}
	public void showMentorText(string text)
	{
		// Skipped while the level-up text shows or within mMentorTextChangeTime of the last text;
		// lastMentorTextTime starts at 0, so texts in the first mMentorTextChangeTime seconds are
		// dropped.
		if (!isShowingLevelText && Time.time - lastMentorTextTime > mMentorTextChangeTime) {
			mMentorText.text = text;
			mMentorAnimator.SetTrigger ("show_text");
			StartCoroutine (hideMentorText ());
			lastMentorTextTime = Time.time;
		}
	}

	public void showLevelUpText(int numBalls, int numEggs)
	{
		mMentorText.text = "You have " + numBalls.ToString() + " shots and \n" + numEggs.ToString() + " eggs to target";
		mMentorAnimator.SetBool ("level_up_text", true);
		isShowingLevelText = true;
		// Restarts the timer that Update uses to clear the level-up text.
		time = 0.0f;

		showRandomAnimation (0.4f);//default animation
	}
	IEnumerator hideMentorText()
	{
		yield return new WaitForSeconds (mMentorTextTime);
		mMentorAnimator.ResetTrigger ("show_text");
	}
	public void resetLevelUpTextTriggerer()
	{
		mMentorAnimator.SetBool ("level_up_text", false);
		isShowingLevelText = false;
	}
}
