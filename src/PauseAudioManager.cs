/*
 * Watches Time.timeScale every frame and moves the audio mixer to the paused or unpaused snapshot
 * over 0.05 s. isPaused makes each transition fire once per change, and timeScale values other
 * than 0 or 1 leave the state unchanged.
 */
using UnityEngine;

public class PauseAudioManager : MonoBehaviour {
	bool isPaused;
	public UnityEngine.Audio.AudioMixerSnapshot paused;
	public UnityEngine.Audio.AudioMixerSnapshot un_paused;
	
	void Start () {}

	void Update () {
		if (Time.timeScale == 0 && !isPaused) {
			//Initiate the audio paused effect
			paused.TransitionTo(0.05f);
			isPaused = true;
			Debug.Log("Pause audio Snapshot Playing");
		}else if (Time.timeScale==1 && isPaused) {
			un_paused.TransitionTo(0.05f);
			isPaused = false;
			Debug.Log("UnPause audio Snapshot Playing");
		}
	}
}
