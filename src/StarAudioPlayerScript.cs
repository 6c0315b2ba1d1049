/*
 * Passes a star-sound request to the assigned AudioManager and logs it.
 */
using UnityEngine;

public class StarAudioPlayerScript : MonoBehaviour
{
	public AudioManager mAudioManager;

	public void playStarAudio(){
		mAudioManager.playStarAudio ();
		Debug.Log("play star sound");
	}
}
