/*
 * Spawns networked eggs from the master client while RoomManagerMultiplayer.dropEggs() is true. A
 * spawn clock advances only during dropping, and once it passes eggDropFrequency seconds one egg
 * is instantiated above the top of the view. Each new egg's x is drawn from the band to the left
 * or to the right of the previous egg's x. That keeps it at least distanceBetweenEggs from the
 * last egg and marginSideScreen from the screen edge. About 30% of eggs are golden.
 */
using UnityEngine;

public class EggDropControllerMultiplayer : Photon.PunBehaviour {
	public GameObject mGoldenEggPrefab;
	public GameObject mWhiteEggPrefab;
	public RoomManagerMultiplayer mRoomManagerMultiplayer;

	private float eggDropFrequency = 3.0f; 
	public float distanceBetweenEggs = 1f;
	public float marginSideScreen = 3f;

	private float elapsedTime;
	private float lastEggDropTime;
	private float leftXCoordinateWorldSpace = -1f;
	private float xPosLatEgg;
	private float yPosEgg = -1f;

	private Camera mCamera;
    private float mWidth;
        	
	private void Start() {
		mCamera = GetComponent<Camera>();
		// World-space width of the view, measured along the top edge between viewport x 0 and x 1;
		// dropEggFromRight uses it to find the right edge.
		mWidth = mCamera.ViewportToWorldPoint(new Vector3(1,1,0)).x 
			- mCamera.ViewportToWorldPoint(new Vector3(0,1,0)).x;
		// This only logs, and Start carries on with the given value.
		if (distanceBetweenEggs > mWidth/2) {
			Debug.LogError("distance can not be greater than "+mWidth/2);
		}
	}
	
	void Update () {
		// Only the master client spawns eggs, so each egg exists once and is replicated to the
		// other clients.
		if (!PhotonNetwork.isMasterClient) {
			return ;
		}
		if (mRoomManagerMultiplayer.dropEggs()) {
			// The clock advances only while dropping is enabled, so time spent before the start or
			// after game over does not count toward the next drop.
			elapsedTime += Time.deltaTime;
			Debug.Log("Dropping Egg");
		}

		if (mRoomManagerMultiplayer.dropEggs()) {
			// -1 marks "not yet computed". Viewport y 1.2 places eggs 20% of the view height above
			// the top edge, so they enter from off screen.
			if (yPosEgg == -1) {
				//get World Space Y position
				yPosEgg = mCamera.ViewportToWorldPoint(new Vector3(1,1.2f,0)).y;
			}

			if (leftXCoordinateWorldSpace == -1) {
				//get World Space left most position
	 	   		leftXCoordinateWorldSpace = mCamera.ViewportToWorldPoint(new Vector3(0,1,0)).x;
			}
		}

	// check it needs to drop another egg
		if (elapsedTime - lastEggDropTime > eggDropFrequency) {
			// The coin flip picks a preferred side, and the inner checks switch to the other side
			// when the preferred band has no room.
			float value = Random.value;
			
			if (value > 0.5f) {
				// Example: left edge -5, margin 3, distance 1, last x 0. Then 0 > -1, so the left
				// band [-2, -1] is used.
				if (xPosLatEgg > leftXCoordinateWorldSpace + marginSideScreen + distanceBetweenEggs) {
					dropEggFromLeft();
				}else {
					dropEggFromRight();
				}
			}else {
				if (xPosLatEgg + marginSideScreen +distanceBetweenEggs < leftXCoordinateWorldSpace + mWidth) {
					dropEggFromRight();
				}else {
					dropEggFromLeft();
				}
			}
			
			//instantiate
			string mInstanceName = getEggInstanceName();

			Vector3 dropPos = new Vector3(xPosLatEgg, yPosEgg, 0f);
			// PUN looks up the prefab by this name, so both prefabs must be loadable by name;
			// group 0 is the default.
			PhotonNetwork.Instantiate(mInstanceName, dropPos, Quaternion.identity, 0);
		
			lastEggDropTime = elapsedTime;
		}
		
	}

	void dropEggFromLeft() {
		float min = leftXCoordinateWorldSpace + marginSideScreen;
		float max = xPosLatEgg - distanceBetweenEggs;
		// Linear interpolation gives a uniform x in [min, max], where max is the last egg's x
		// minus the spacing.
		xPosLatEgg = min + (max-min)*(Random.value); 
	}

	void dropEggFromRight() {
		float min = xPosLatEgg + distanceBetweenEggs;
		float max = leftXCoordinateWorldSpace + mWidth - marginSideScreen;
		xPosLatEgg = min + (max-min)*(Random.value); 
	}

	string getEggInstanceName() {
		float value = Random.value;
		// Random.value above 0.3 gives a white egg, so about 70% are white and 30% golden.
		if (value > 0.3f) {
			return mWhiteEggPrefab.name;
		}else {
			return mGoldenEggPrefab.name;
		}
	}

	public int getRandomInt(int min, int max) {
		// The cast truncates, so results run from min up to max-1, and reach max only when
		// Random.value is exactly 1.
		return min + (int)((max-min)*(Random.value)); 
	}

	public void setSpeed(float speed) {
		// The value is the interval in seconds between drops, so a larger value drops eggs more
		// slowly.
		eggDropFrequency = speed;
	}	
}
