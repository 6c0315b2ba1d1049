/*
 * Deactivates its own GameObject whenever the game is in the START state.
 */
using UnityEngine;

public class HideEgg : MonoBehaviour {

	
	void Start () {
	}
	
	void Update () {

		if (this.gameObject.activeInHierarchy && GameManager.instance.mCurrentState == GameManager.GAMESTATE.START) {
			this.gameObject.SetActive (false);
		}
		
	}
}
