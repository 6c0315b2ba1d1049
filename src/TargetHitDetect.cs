using UnityEngine;

public class TargetHitDetect : MonoBehaviour {
	private bool isTargeting;
	private float time;
	public HitListenerDelegate targetDelegate;
	private bool syncedValue;
	
	private float invalidateIsTargetingAfter = 0.1f;
	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {
		// Targeting expires 0.1 s after the last raycast hit, which clears the marker once the
		// player stops aiming.
		if (Time.time - time> invalidateIsTargetingAfter) {
			isTargeting = false;
			syncValue();
		}
	}


	public void setIsTargeting(bool value) {
		isTargeting = value;
		time = Time.time;
		syncValue();
	}

	public bool getIsTargeting() {
		return isTargeting;
	}

	//Causes listener to call to send RPC to othe limited overhead
	public void syncValue() {
		// Notifies the listener only when the state changes, which keeps RPC traffic low.
		if (isTargeting != syncedValue && targetDelegate != null) {
			targetDelegate.isTargetingObject(isTargeting);
			syncedValue = isTargeting;
		}
	}
}
