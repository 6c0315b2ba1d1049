/*
 * Runs the game-over screen. showGameoverAnimation fills the result texts, picks a frame range on
 * two number clips from the digit counts of the score and the stored highscore, and fires star and
 * highscore animator triggers. Update then loops those ranges, with score audio, for
 * mTextAnimationTime seconds of unscaled time, after which it hides the clips and reveals the
 * texts. As the ads listener, a completed rewarded video adds five golden eggs to the shown and
 * stored counts.
 */
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

public class GameoverAnimationController : MonoBehaviour, onAdvertisementResultListner
{

    public GAFMovieClip mScoreClip;
    public GAFMovieClip mHighScoreClip;


    public Text mScoreVal;
    public Text mHighScoreVal;
    public Text mGoldenEggCountVal;
    public Text mHighestLevelVal;

    public Image mStar1;
    public Image mStar2;
    public Image mStar3;

    public Animator mAnimator;
    /// <summary>
    /// Frame boundaries of the digit clips: 0 to 10 for up to two digits, 11 to 20 for three, up to
    /// 41 to 50 for six.
    /// </summary>
    private uint[] clipArray = new uint[] { 10, 20, 30, 40, 50 };
    private uint clipStartFrame;
    private uint clipEndFrame = 10u;

    private uint clipStartFrameHighScore;
    private uint clipEndFrameHighScore = 10u;

    public float mTextAnimationTime = 2f; 
    /// <summary>
    /// Seconds since the screen was shown, reset to 0 by showGameoverAnimation and
    /// resetScreenGameOver.
    /// </summary>
    private float startTime;

    public AudioManager mAudioManager;

    public int goldenEggCountShowing;

    public AdvertisementManager mAdvertisementManager;

    void Start()
    {
        mAdvertisementManager.monAdvertisementResultListner = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the animation running when the time scale is zero.
        startTime += Time.unscaledDeltaTime;
        if (startTime < mTextAnimationTime)
        {
            // Jumping back on reaching the end frame keeps each clip cycling inside its chosen
            // range.
            if (mScoreClip.internalFrameNumber >= clipEndFrame)
            {
                mScoreClip.gotoAndPlay(clipStartFrame);
            }
            if (mHighScoreClip.internalFrameNumber >= clipEndFrameHighScore)
            {
                mHighScoreClip.gotoAndPlay(clipStartFrameHighScore);
            }
            // Restarts the score sound whenever it stops, only while the state is GAMEOVER.
            if (!mAudioManager.mScoreTextAudio.isPlaying && GameManager.instance.mCurrentState == GameManager.GAMESTATE.GAMEOVER)
            {
                mAudioManager.playScoreTextAudio();
            }
        }
        else if (mScoreVal.enabled == false)
        {
            // Runs once when time is up, since the texts enabled here stop this branch from
            // matching again.
            mScoreClip.pause();
            mScoreClip.gameObject.SetActive(false);
            mHighScoreClip.pause();
            mHighScoreClip.gameObject.SetActive(false);
            mScoreVal.enabled = true;
            mHighScoreVal.enabled = true;

            mAudioManager.stopScoreTextAudio();
        }

    }

    public void showGameoverAnimation(int score, int goldenEggCount, float percentStar, bool isNewHighscore, int level)
    {
        mAdvertisementManager.monAdvertisementResultListner = this;

        // Stored highscore, 0 if unset; it sets both the shown value and the highscore clip's
        // frame range.
        int oldHighscore = PlayerPrefs.GetInt(GameManager.instance.HIGHSCORE_KEY, 0);

        getClipStartEndFrame(score);
        getClipStartEndFrameHighScore(oldHighscore);
        
        mScoreClip.gameObject.SetActive(true);
        mHighScoreClip.gameObject.SetActive(true);
        mScoreClip.gotoAndPlay(clipStartFrame);
        mHighScoreClip.gotoAndPlay(clipStartFrameHighScore);
        mScoreVal.enabled = false;
        mHighScoreVal.enabled = false;
        // The {0:00} format pads single digits: 7 shows as 07.
        mHighScoreVal.text = oldHighscore < 10 ? string.Format("{0:00}", oldHighscore) : oldHighscore.ToString(); ;
        mScoreVal.text = score < 10 ? string.Format("{0:00}", score) : score.ToString();
        mGoldenEggCountVal.text = goldenEggCount < 10 ? string.Format("{0:00}", goldenEggCount) : goldenEggCount.ToString();
        mHighestLevelVal.text = level < 10 ? string.Format("{0:00}", level) : level.ToString();
        goldenEggCountShowing = goldenEggCount;
        startTime = 0f;
        // Star count from the fraction: 0.25 gives one star, 0.45 two, 0.6 or more three.
        if (percentStar < 0.3f)
        {
            // Clearing the trigger first drops any pending one before setting it again.
            mAnimator.ResetTrigger("show_star_1");
            mAnimator.SetTrigger("show_star_1");
        }
        else if (percentStar >= 0.3f && percentStar < 0.6f)
        {

            mAnimator.ResetTrigger("show_star_2");
            mAnimator.SetTrigger("show_star_2");
        }
        else
        {
            mAnimator.ResetTrigger("show_star_3");
            mAnimator.SetTrigger("show_star_3");
        }

        if (isNewHighscore)
        {
            mAnimator.ResetTrigger("show_highscore");
            mAnimator.SetTrigger("show_highscore");
        }
    }

    public void resetScreenGameOver()
    {
        mScoreVal.enabled = false;
        mHighScoreVal.enabled = false;
        startTime = 0f;

        mScoreClip.gameObject.SetActive(true);
        mHighScoreClip.gameObject.SetActive(true);

        pauseAudio();
    }

    public void addExtraEggsButton()
    {
        // The result arrives later through the listener methods below.
        mAdvertisementManager.showRewardedVideoAds();
    }

    void addExtraEgg(int extraCount)
    {
        goldenEggCountShowing += extraCount;
        mGoldenEggCountVal.text = goldenEggCountShowing < 10 ? string.Format("{0:00}", goldenEggCountShowing) : goldenEggCountShowing.ToString();
        // Adds the reward to the stored count of available golden eggs, starting from 0 if unset.
        PlayerPrefs.SetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY,
                PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, 0) + extraCount);
    }

    int numberOfDigits(int number)
    {
        // Digit count of a positive number: 345 gives floor(2.54 + 1) = 3. Zero counts as one
        // digit, as Log10 of 0 is negative infinity.
        return (int)Mathf.Floor(Mathf.Log10(Mathf.Max(number, 1)) + 1);
    }

    void getClipStartEndFrameHighScore(int number)
    {
        int noDigits = numberOfDigits(number);
        // Numbers of 1 digit show padded to two, so they use the two-digit range; more than 6
        // digits leave the previous frame range as it was.
        if (noDigits <= 2)
        {
            clipStartFrameHighScore = 0;
            clipEndFrameHighScore = clipArray[0];
        }
        else if (noDigits == 3)
        {
            clipStartFrameHighScore = clipArray[0] + 1;
            clipEndFrameHighScore = clipArray[1];
        }
        else if (noDigits == 4)
        {
            clipStartFrameHighScore = clipArray[1] + 1;
            clipEndFrameHighScore = clipArray[2];
        }
        else if (noDigits == 5)
        {
            clipStartFrameHighScore = clipArray[2] + 1;
            clipEndFrameHighScore = clipArray[3];
        }
        else if (noDigits == 6)
        {
            clipStartFrameHighScore = clipArray[3] + 1;
            clipEndFrameHighScore = clipArray[4];
        }
    }

    void getClipStartEndFrame(int number)
    {
        // Score 345 has three digits and selects frames 11 to 20; above six digits the previous
        // range stays.
        int noDigits = numberOfDigits(number);
        if (noDigits <= 2)
        {
            clipStartFrame = 0;
            clipEndFrame = clipArray[0];
        }
        else if (noDigits == 3)
        {
            clipStartFrame = clipArray[0] + 1;
            clipEndFrame = clipArray[1];
        }
        else if (noDigits == 4)
        {
            clipStartFrame = clipArray[1] + 1;
            clipEndFrame = clipArray[2];
        }
        else if (noDigits == 5)
        {
            clipStartFrame = clipArray[2] + 1;
            clipEndFrame = clipArray[3];
        }
        else if (noDigits == 6)
        {
            clipStartFrame = clipArray[3] + 1;
            clipEndFrame = clipArray[4];
        }
    }

    void pauseAudio()
    {
        mAudioManager.mScoreTextAudio.Stop();
    }

    public void onAdvertisementFailedToLoad()
    {
    }

    public void onSuccessfullyShownRewardedVideoAds()
    {
        // A completed rewarded video grants five golden eggs.
        addExtraEgg(5);

        Debug.Log("Add extra egg");
    }

    public void onRewardedVideoSkipped()
    {
    }
}
