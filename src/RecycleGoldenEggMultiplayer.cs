using UnityEngine;

public class RecycleGoldenEggMultiplayer : MonoBehaviour {
	private Camera mCamera;
	public RPCGoldenEgg mRPCGoldenEgg;
	// Use this for initialization
	void Start () {
		mCamera = Camera.main;	
	}
	
	// Update is called once per frame
	void Update () {
		// Once an egg falls below the bottom of the screen it is removed; only the host's call
		// actually destroys it.
		if (!isWhiteEggVisible()) {
			mRPCGoldenEgg.DestroyFromNetwork();
		}
	}

	bool isWhiteEggVisible() {
		if(mCamera.WorldToViewportPoint(gameObject.transform.position).y < 0) {
			return false;
		}	
		return true;
	}
}
