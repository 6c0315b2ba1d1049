/*
 * Holds the game's sound sources, plays or stops them when other components ask, and applies the
 * stored mute setting. Muting works through the global AudioListener.pause. Start reads it from
 * PlayerPrefs under GameManager's AUDIO_KEY, where 1, the default when nothing is stored, means
 * sound on. Each frame, Update drives the ticking clock sound from the game state and the level
 * timer in mLevelManager.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{

	public AudioSource mCoinAudio;
	public AudioSource mTimerAudio;
	public AudioSource mBlastAudioWhiteEgg;
	public AudioSource mBlastAudioGoldenEgg;
	public AudioSource mBlastAudioFireEgg;
	public AudioSource mBlastAudioCatapult;
	public AudioSource mFireEggFireSound;
	public AudioSource mLevelUpSound;
	public AudioSource mGameOverSound;
	public AudioSource mCatapultPullAudioSource;
	public AudioSource mChickAudioSource;

	public AudioSource mScoreTextAudio;
	public AudioSource mStarAudio;
	public AudioSource mButtonAudio;


	public AudioSource mDuckSingleAudio;
	public AudioSource mDuckGroupAudio;
	public AudioSource mFireworksAudio;

	public LevelManager mLevelManager;

	/// <summary>
	/// Compared against mLevelManager.timerCompletePercent(). The tick starts only once that value
	/// is strictly greater, so with 0.9, a value of 0.91 starts it and 0.9 does not.
	/// </summary>
	public float clockTickStartTimePercent = 0.9f;
	// Use this for initialization
	void Start()
	{
		applyAudioSetting();
	}

	// Update is called once per frame
	void Update()
	{
		// The isPlaying check keeps Play from being called again every frame. In any state other
		// than START, the sound is paused rather than stopped.
		if (!mTimerAudio.isPlaying && GameManager.instance.mCurrentState == GameManager.GAMESTATE.START && mLevelManager.timerCompletePercent() > clockTickStartTimePercent)
		{
			mTimerAudio.Play();
		}
		else if (GameManager.instance.mCurrentState != GameManager.GAMESTATE.START && mTimerAudio.isPlaying)
		{
			mTimerAudio.Pause();
		}
	}

	public void applyAudioSetting()
	{
		// Any stored value other than 1, such as 0, mutes all audio.
		int currentAudioSetting = PlayerPrefs.GetInt(GameManager.instance.AUDIO_KEY, 1);
		if (currentAudioSetting == 1)
		{
			AudioListener.pause = false;
		}
		else
		{
			AudioListener.pause = true;
		}
	}

	#region audio bits
	public void playAudioBlastWhiteEgg()
	{
		mBlastAudioWhiteEgg.Play();
	}

	public void playAudioBlastGoldenEgg()
	{
		mBlastAudioGoldenEgg.Play();
	}

	public void playAudioBlastFireEgg()
	{
		mBlastAudioFireEgg.Play();
	}

	public void playAudioBlastcatapult()
	{
		mBlastAudioCatapult.Play();
	}

	public void playCatapultPullAudio()
	{
		mCatapultPullAudioSource.Play();
	}
	public void playFireSound()
	{
		mFireEggFireSound.Play();
	}

	public void pauseFireSound()
	{
		// Despite its name, this stops the fire sound rather than pausing it.
		mFireEggFireSound.Stop();
	}

	public void playChickAudio()
	{
		mChickAudioSource.Play();
	}

	public void playLevelUpSound()
	{
		mLevelUpSound.Play();
	}

	public void playScoreTextAudio()
	{
		mScoreTextAudio.Play();
	}

	public void stopScoreTextAudio()
	{
		mScoreTextAudio.Stop();
	}
	public void playStarAudio()
	{
		mStarAudio.Play();
	}

	public void playGameOverAudio()
	{
		mGameOverSound.Play();
	}

	public void playButtonAudio()
	{
		mButtonAudio.Play();
	}

	public void playDuckSingleAudio()
	{
		mDuckSingleAudio.Play();
	}

	public void stopDuckSingleAudio()
	{
		mDuckSingleAudio.Stop();
	}

	public void playDuckGroupAudio()
	{
		mDuckGroupAudio.Play();
	}

	public void stopDuckGroupAudio()
	{
		mDuckGroupAudio.Stop();
	}

	public void playFireWorksAudio()
	{
		mFireworksAudio.Play();
	}

	public void stopFireWorksAudio()
	{
		mFireworksAudio.Stop();
	}

	public void playCoinAudio()
	{
		mCoinAudio.Play();
	}
	#endregion
}
