/*
 * Spawns eggs above the top of the camera view at timed intervals while the game state is START.
 * Each drop picks a random side of the previous egg's x, falls back to the other side when there
 * is no room, and keeps at least distanceBetweenEggs from the previous x and marginSideScreen from
 * the screen edges. The egg kind comes from a one-shot burning flag, otherwise white or golden at
 * random, taken from the recycle pool or instantiated when the pool returns null.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class EggDropController : MonoBehaviour {

    public GameObject mGoldenEggPrefab;
    public GameObject mWhiteEggPrefab;
    public GameObject mBurningEggPrefab;
    public Transform mEggTransform;

    private float elapsedTime;

    /// <summary>
    /// Seconds between drops, not a rate; setSpeed replaces it, so a larger value drops eggs less
    /// often.
    /// </summary>
    private float eggDropFrequency = 3f;
    private float lastEggDropTime;

    public float distanceBetweenEggs = 1f;
    public float marginSideScreen = 0.2f;
    /// <summary>
    /// The value -1 marks that the view edge and spawn height are not yet read; both are filled on
    /// the first START frame.
    /// </summary>
    private float leftXCoordinateWorldSpace = -1f;

    private float yPosEgg = -1f;
    /// <summary>
    /// x of the previous egg, starting at 0; each side choice is made relative to it.
    /// </summary>
    private float xPosLatEgg;

    private Camera mCamera;
    private float mWidth;

    private RecyclePool mRecyclePool;

    private bool doDropBurningEgg; 

    private AudioManager mAudioManager;
	void Start(){
        mRecyclePool = Camera.main.GetComponent<RecyclePool>();

        mCamera = this.GetComponent<Camera> ();
        mAudioManager = mCamera.GetComponent<AudioManager>();


        // World-space width of the view, measured along its top edge.
        mWidth = (mCamera.ViewportToWorldPoint (new Vector3 (1f, 1f, 0f)) - mCamera.ViewportToWorldPoint (new Vector3 (0f, 1f, 0f))).x;

        // Only logs; the game continues with the configured distance.
        if(distanceBetweenEggs > mWidth / 2f)
        {
            Debug.LogError("distance can not be greater than " + mWidth / 2f);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        // elapsedTime advances only in START, so the drop timer is frozen in every other state.
        if (GameManager.instance.mCurrentState == GameManager.GAMESTATE.START)
        {
            elapsedTime = elapsedTime + Time.deltaTime;
        }
		
		if(GameManager.instance.mCurrentState == GameManager.GAMESTATE.START) {
            if(yPosEgg == -1f) {
                // Viewport y of 1.01 lies just above the top edge, so eggs appear off-screen.
                yPosEgg = mCamera.ViewportToWorldPoint(new Vector3 (1f, 1.01f, 0f)).y;
            }

            if (leftXCoordinateWorldSpace == -1f) {
                leftXCoordinateWorldSpace = mCamera.ViewportToWorldPoint(new Vector3 (0f, 1f, 0f)).x;
            }
        }

        // With elapsedTime 7.2, lastEggDropTime 4.0 and a 3-second interval, 3.2 exceeds 3 and an
        // egg drops.
        if(elapsedTime - lastEggDropTime > eggDropFrequency)
        {
            float mRandomNimber = UnityEngine.Random.value;
            if(mRandomNimber > 0.5f) {
                // Left is used only with room for the gap: left edge -3, margin 0.2 and distance 1
                // allow it only if the previous x exceeds -1.8.
                if(xPosLatEgg > leftXCoordinateWorldSpace + marginSideScreen + distanceBetweenEggs) {
                    dropEggFromLeft();
                }
                else{
                    
                    dropEggFromRight();
                }
            } 
            else
            {
                // Right is used only if the previous x plus margin and gap stays below the right
                // edge, left edge plus width.
                if(xPosLatEgg + marginSideScreen + distanceBetweenEggs < leftXCoordinateWorldSpace +  mWidth) {

                    dropEggFromRight();
                } else {
                    
                    dropEggFromLeft();
                }
            }
            GameObject mEgg = getEggInstance();
            mEgg.transform.position = new Vector3(xPosLatEgg, yPosEgg, 0f);
            lastEggDropTime = elapsedTime;
        }

    }

    void dropEggFromLeft()
    {
        float mMinXInLeft = leftXCoordinateWorldSpace + marginSideScreen;
        float mMaxXInLeft = xPosLatEgg - distanceBetweenEggs;
        // Uniform pick in [min, max]: left edge -3, margin 0.2, previous x 1 and distance 1 give a
        // range from -2.8 to 0.
        xPosLatEgg = mMinXInLeft + (mMaxXInLeft - mMinXInLeft) * UnityEngine.Random.value;
    }

    void dropEggFromRight()
    {
        float mMinXInRight = xPosLatEgg + distanceBetweenEggs;
        float mMaxXInRight = leftXCoordinateWorldSpace + mWidth - marginSideScreen;
        // Range runs from the previous x plus the gap up to the right edge minus the margin.
        xPosLatEgg = mMinXInRight + (mMaxXInRight - mMinXInRight) * UnityEngine.Random.value;
    }

    GameObject getEggInstance()
    {
        float mRandomNumber = UnityEngine.Random.value;

        // The burning flag is cleared on this drop, and the fire sound plays whether the egg comes
        // from the pool or is instantiated.
        if (doDropBurningEgg)
        {
            GameObject mEggInstance = mRecyclePool.getBurningEggsFromPool();

            mAudioManager.playFireSound();


            doDropBurningEgg = false;
            if (mEggInstance == null)
            {
                // New eggs are parented under mEggTransform; Update then sets their world
                // position.
                return Instantiate(mBurningEggPrefab, mEggTransform, false);
            }
            return mEggInstance;
        }
        else
        {
            // Values above 0.3 give a white egg, about 70 percent of drops; the rest are golden.
            if (mRandomNumber > 0.3f)
            {
                GameObject mEggInstance = mRecyclePool.getWhiteEggsFromPool();
                if (mEggInstance == null)
                {
                    return Instantiate(mWhiteEggPrefab, mEggTransform, false);
                }
                return mEggInstance;
            }
            else
            {
                GameObject mEggInstance = mRecyclePool.getGoldenEggsFromPool();
                if (mEggInstance == null)
                {
                    return Instantiate(mGoldenEggPrefab, mEggTransform, false);
                }
                return mEggInstance;
            }
        }
    }

    public void setSpeed(float speed)
    {
        eggDropFrequency = speed;
    }

    /// <summary>
    /// Affects only the next drop; several calls before it still produce one burning egg.
    /// </summary>
    public void dropBurningEgg()
    {
        doDropBurningEgg = true;
    }

}
