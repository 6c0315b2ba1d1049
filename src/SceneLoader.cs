/*
 * Handles menu buttons: it loads scenes by build index (0 from showMenu, 1 from startGame, 2 from
 * startMultiplayer), shows the info screen and toggles audio on or off through a PlayerPrefs
 * value. The stored audio value defaults to 1 when unset. applyAudioSetting maps it to
 * AudioListener.pause, and Start applies that together with the matching button sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
	public Image mButtonAudio;
	public Sprite mAudioActive;
	public Sprite mAudioDeActive;
	public Animator mAnimatorInfo;
	public InfoScreenController mInfoScreenController;
	public AudioSource mButtonAudioSource;


	// Use this for initialization
	void Start ()
	{
		applyAudioSetting();
		applyAudioButtonImage ();
	}

	public void startGame(){
		playButtonAudio ();
		SceneManager.LoadScene (1);
	}

	public void startMultiplayer(){
		playButtonAudio ();
		SceneManager.LoadScene (2);
	}

	public void showMenu(){
		SceneManager.LoadScene (0);
	}

	public void showInfoScreen(){
		playButtonAudio ();
		// The texts are filled first so they are set before the panel is shown.
		mInfoScreenController.setInfoTexts ();
		mAnimatorInfo.SetBool ("show_info_screen", true);
	}

	public void hideInfoScreen(){
		playButtonAudio ();
		mAnimatorInfo.SetBool ("show_info_screen", false);
	}

	public void applyAudioButtonImage(){
		if (PlayerPrefs.GetInt (GameManager.instance.AUDIO_KEY,1) == 1) {
			mButtonAudio.sprite = mAudioActive;
		} else {
			mButtonAudio.sprite = mAudioDeActive;
		}
	}

	/// <summary>
	/// Flips between 1 and 0; any stored value other than 0 is switched to 0.
	/// </summary>
	public void toggleAudio(){
		playButtonAudio ();
		if (PlayerPrefs.GetInt (GameManager.instance.AUDIO_KEY,1) == 0) {
			PlayerPrefs.SetInt (GameManager.instance.AUDIO_KEY,1);
			mButtonAudio.sprite = mAudioActive;
		}else{
			PlayerPrefs.SetInt (GameManager.instance.AUDIO_KEY,0);
			mButtonAudio.sprite = mAudioDeActive;
		}
		applyAudioSetting ();
	}

	public void playButtonAudio(){
		mButtonAudioSource.Play ();
	}

	public void applyAudioSetting(){
		int audioSet = PlayerPrefs.GetInt (GameManager.instance.AUDIO_KEY,1);
		if(audioSet == 1){
			AudioListener.pause = false;
		}else{
			AudioListener.pause = true;
		}
	}

	public void rateButtonClicled(){
		Application.OpenURL("market://details?id=com.lanvinor.eggchick");
	}
}
