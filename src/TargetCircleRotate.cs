using UnityEngine;

public class TargetCircleRotate : MonoBehaviour {

	public float speedRotate = 1f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Vector3.back gives clockwise rotation, at speedRotate degrees per second.
		gameObject.transform.Rotate(Vector3.back*Time.deltaTime*speedRotate);
	}
}
