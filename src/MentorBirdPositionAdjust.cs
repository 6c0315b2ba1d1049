/*
 * Puts the bird's local x at the grass camera's left view edge, keeping y and z.
 */
using UnityEngine;

public class MentorBirdPositionAdjust : MonoBehaviour {

	public Camera mGrassCamera;
	// Use this for initialization
	void Start () {
		Vector3 v = mGrassCamera.ViewportToWorldPoint (Vector3.zero);
		transform.localPosition = new Vector3 (v.x, transform.position.y, transform.position.z);
	}
}
