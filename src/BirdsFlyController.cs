/*
 * Plays a two-phase bird sequence. For durationState1 seconds the first animation object is shown.
 * After that the second one is shown, the chick sound plays once, and the bird rises at speedFly
 * until it is far above the bird camera's view. It then resets and goes back to one of two
 * RecyclePool lists, chosen by setBirdType.
 */
using UnityEngine;

public class BirdsFlyController : MonoBehaviour
{

	enum BIRD_FLY_STATE { STATE1, STATE2 };
	public GameObject mAnimForState1;
	public GameObject mAnimForState2;

	private Camera mBirdCam;
	private BIRD_FLY_STATE mBirdState;

	public float speedFly = 5;
	public float durationState1 = 1;

	private float elapsedTime;

	private RecyclePool mRecyclePool;

	private AudioManager mAudioManager;
	private Camera mCamera;
	private bool isBirdAudioPlayed;

	private bool isCrackBird = false;



	// Use this for initialization
	void Start()
	{
		mBirdCam = GameObject.FindGameObjectWithTag("birdcam").GetComponent<Camera>();
		mCamera = Camera.main;
		mRecyclePool = mCamera.GetComponent<RecyclePool>();
		mAudioManager = mCamera.GetComponent<AudioManager>();



	}

	// Update is called once per frame
	void Update()
	{
		elapsedTime += Time.deltaTime;
		// With durationState1 = 1, the switch happens on the first frame after one second of
		// scaled time. The state stays STATE2 until resetObject runs.
		if (elapsedTime > durationState1)
		{
			mBirdState = BIRD_FLY_STATE.STATE2;
		}

		if (mBirdState == BIRD_FLY_STATE.STATE1)
		{
			mAnimForState1.SetActive(true);
			mAnimForState2.SetActive(false);
		}
		else
		{
			if (mBirdState == BIRD_FLY_STATE.STATE2)
			{
				if (!isBirdAudioPlayed)
				{
					mAudioManager.playChickAudio();
					isBirdAudioPlayed = true;
				}
				mAnimForState1.SetActive(false);
				mAnimForState2.SetActive(true);
				Vector3 screenPoint = mBirdCam.WorldToViewportPoint(gameObject.transform.position);
				// A viewport y of 1 is the top edge, so 1.6 lets the bird fly well past the top
				// before it is recycled.
				if (screenPoint.y < 1.6f)
				{
					gameObject.transform.position = gameObject.transform.position + Vector3.up * speedFly * Time.deltaTime;
				}
				else
				{
					resetObject();
					if(!isCrackBird)
						mRecyclePool.addBirdsToPool(gameObject);
					else
						mRecyclePool.addCrackBirdsToPool(gameObject);
				}
			}
		}
	}

	public void resetObject()
	{
		mBirdState = BIRD_FLY_STATE.STATE1;
		elapsedTime = 0;
		isBirdAudioPlayed = false;
	}

	/// <summary>
	/// Only the timer is cleared here. The state and the audio flag are reset by resetObject, which
	/// runs before pooling.
	/// </summary>
	private void OnEnable()
	{

		elapsedTime = 0;
		Debug.Log("Activate bird");
	}

	public void setBirdType(bool birdType){
		isCrackBird = birdType;
	}
}
