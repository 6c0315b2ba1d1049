using UnityEngine;

public class RecycleBackground : MonoBehaviour {

	public float mWidth;
	public Camera mainCamera;
	public int cycleAfterCount = 1;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		// Once the tile is fully left of the camera, it jumps forward by width times
		// cycleAfterCount, for example 2 tiles of width 10 means 20 units.
		if (transform.position.x + mWidth < mainCamera.transform.position.x) {
			transform.position += (Vector3.right) * mWidth *cycleAfterCount;
		}
	}
}
