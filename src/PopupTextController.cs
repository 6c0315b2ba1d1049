using UnityEngine;
using UnityEngine.UI;

public class PopupTextController : MonoBehaviour {
	public Animator animPopup;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void showGameOverBall() {
		// Resetting first keeps an earlier unconsumed trigger from firing the animation twice.
		animPopup.ResetTrigger("show_gameover_ball");
		animPopup.SetTrigger("show_gameover_ball");
	}

	public void showGameOverPower() {
		animPopup.ResetTrigger("show_gameover_power");
		animPopup.SetTrigger("show_gameover_power");
	}
}
