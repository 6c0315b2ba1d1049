/*
 * Keeps the row of ammo balls shown at the bottom right of the screen and hands them out one at a
 * time to be fired. resetBalls lays out up to seven balls, each taken from the RecyclePool or made
 * from a random prefab, with the next ball to fire at the left end. getBallFromMagazine removes
 * that ball, tops the row up from the right while more balls remain than fit, and sets the RELOAD
 * state. FixedUpdate then slides the new left ball into place and drags the rest along behind it.
 * Balls beyond seven are shown as a +N count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MagazineController : MonoBehaviour {

	int maxBallCount = 7;
	/// <summary>
	/// Counts balls not yet fired, including those beyond the visible row; resetBalls reads
	/// maxBallCount, so setTotalBallCount has to come first to size the row.
	/// </summary>
	int ballRemaining = 7;
	int maxBallToShow = 7;
	public float distanceBetweenBalls = 0.1f;
	public float ballShiftTime = 0.5f;

	public GameObject mMagazineBackground;

	public Text mAdditionalAmmoCountText;
	public Image mAdditionalAmmoCountBG;
	public Transform mBallTransform;
	public GameObject mBallPrefab1;
	public GameObject mBallPrefab2;
	public GameObject mBallPrefab3;
	public GameObject mBallPrefab4;
	public GameObject mBallPrefab5;
	public GameObject mBallPrefab6;
	public GameObject mBallPrefab7;
	public GameObject mBallBackground;

	Camera mCamera;
	float mWidth;
	float mHeight;
	float leftXCoordinateWorldSpace;
	float topYCoordinateWorldSpace;

	/// <summary>
	/// -1 marks the width as not yet measured; resetBalls measures it once from the first ball's
	/// sprite bounds.
	/// </summary>
	float mBallWidth = -1.0f;
	float rightMargin = 0.35f;
	float bottomMargin = 0.7f;

	ArrayList mBallArray;

	enum STATE_MAG
	{
		STATIC,
		RELOAD
	}
	/// <summary>
	/// Leftmost slot, where the ball to fire next is slid during RELOAD.
	/// </summary>
	Vector3 lastBallPosition;
	float ballShiftElapsedTime;

	STATE_MAG mCurrentState;
	bool hasSetBackgroundCircles;
	RecyclePool mRecyclePool;

	// Use this for initialization
	void Start () {
		mRecyclePool = Camera.main.GetComponent<RecyclePool> ();
		mCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
		// World size of the camera view, from the distances between viewport corners.
		mWidth = (mCamera.ViewportToWorldPoint (new Vector3(1.0f,1.0f,0.0f)) - mCamera.ViewportToWorldPoint (new Vector3(0.0f,1.0f,0.0f))).x;
		mHeight = (mCamera.ViewportToWorldPoint (new Vector3(1.0f,1.0f,0.0f)) - mCamera.ViewportToWorldPoint (new Vector3(1.0f,0.0f,0.0f))).y;
		leftXCoordinateWorldSpace = mCamera.ViewportToWorldPoint (new Vector3 (0.0f, 1.0f, 0.0f)).x;
		topYCoordinateWorldSpace = mCamera.ViewportToWorldPoint (new Vector3 (0.0f, 1.0f, 0.0f)).y;

		mBallArray = new ArrayList ();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.instance.mCurrentState == GameManager.GAMESTATE.START && isFirstTime) {
			isFirstTime = false;
			setAnmmoText ();
		}
	}
	bool isFirstTime = true;

	void FixedUpdate()
	{
		if (mCurrentState == STATE_MAG.RELOAD) {
			
			if (mBallArray.Count > 0) {
				ballShiftElapsedTime += Time.fixedDeltaTime;
				// t passes 1 just after ballShiftTime seconds, which ends the reload.
				float t = (ballShiftElapsedTime / ballShiftTime);


				for (int i = mBallArray.Count - 1; i >= 0; i--) {
					GameObject tempBall = ((GameObject)mBallArray [i]);
					if (i == mBallArray.Count - 1) {
						// Lerps from the ball's current position rather than its start, so each
						// step covers a share of the remaining distance and the move slows as the
						// ball nears the slot.
						Vector3 velocity = Vector3.Lerp (tempBall.transform.position, lastBallPosition, t);
						tempBall.transform.position = velocity;
						if (t > 1) {
							ballShiftElapsedTime = 0.0f;
							mCurrentState = STATE_MAG.STATIC;
						}
					} else {
						// Every other ball sits one ball width plus the gap to the right of its
						// left neighbour, so the row follows the lead ball; this also places a
						// ball that was just added at index 0.
						tempBall.transform.position = ((GameObject)mBallArray [i + 1]).transform.position
						+ (distanceBetweenBalls + mBallWidth) * Vector3.right;
					}
				}
			} else {
				Debug.Log ("No ball in magazine");
			}
		}
	}

	public void resetBalls()
	{
		isFirstTime = true;
		destroyPreviousBalls ();
		mBallArray.Clear ();
		for (int i = 0; i < Mathf.Min(maxBallCount, maxBallToShow); i++) {
			GameObject tempBall = mRecyclePool.getBallFromPool ();
			if (tempBall == null) {
				tempBall = getBallInstance ();
			}
			if (mBallWidth == -1.0f) {
				SpriteRenderer mSpriteRenderer = tempBall.GetComponent<SpriteRenderer> ();
				mBallWidth = (mSpriteRenderer.bounds.max - mSpriteRenderer.bounds.min).x;
			}

			// Index 0 is rightmost; with a ball width of 0.5 and a gap of 0.1, ball 2 sits 1.2
			// left of ball 0.
			float xPos = leftXCoordinateWorldSpace + mWidth - i * mBallWidth - i * distanceBetweenBalls - rightMargin;
			float yPos = topYCoordinateWorldSpace - mHeight + bottomMargin;

			tempBall.transform.position = new Vector3 (xPos, yPos, 0.0f);
			// Background circles are made only on the first reset, and the magazine background is
			// put 0.5 left of the last, leftmost circle.
			if (!hasSetBackgroundCircles) {
				GameObject bg = Instantiate (mBallBackground, mBallTransform, false);
				bg.transform.position = new Vector3 (xPos, yPos, 0.0f);

				if (i == Mathf.Min (maxBallCount, maxBallToShow) - 1) {
					mMagazineBackground.transform.position = bg.transform.position + Vector3.left * 0.5f;
					Debug.Log (bg.transform.position);
				}
			}

			mBallArray.Add (tempBall);
		}
		if (mBallArray.Count > 0) {
			// The last element is the leftmost ball, so its position becomes the reload target.
			lastBallPosition = ((GameObject)mBallArray [mBallArray.Count - 1]).transform.position;
		}
		hasSetBackgroundCircles = true;
	}
	void destroyPreviousBalls()
	{
		for(int i=0; i<mBallArray.Count; i++) {
			GameObject mBallTemp = (GameObject)mBallArray[i];
			mRecyclePool.addBallsToPool (mBallTemp);
		}
	}
	GameObject getBallInstance()
	{
		float rand = Random.value;
		// The first six prefabs each come up 15% of the time and the seventh 10%.
		if (rand < 0.15f) {
			GameObject tempBall = Instantiate (mBallPrefab1, mBallTransform, false);
			return tempBall;
		} else if (rand >= 0.15f && rand < 0.3f) {
			GameObject tempBall = Instantiate (mBallPrefab2, mBallTransform, false);
			return tempBall;
		} else if (rand >= 0.3f && rand < 0.45f) {
			GameObject tempBall =	Instantiate (mBallPrefab3, mBallTransform, false);
			return tempBall;

		} else if (rand >= 0.45f && rand < 0.6f) {
			GameObject tempBall = Instantiate (mBallPrefab4, mBallTransform, false);
			return tempBall;
		} else if (rand >= 0.6f && rand < 0.75f) {
			GameObject tempBall = Instantiate (mBallPrefab5, mBallTransform, false);
			return tempBall;

		} else if (rand >= 0.75f && rand < 0.9f) {
			GameObject tempBall = Instantiate (mBallPrefab6, mBallTransform, false);
			return tempBall;

		} else  {
			GameObject tempBall = Instantiate (mBallPrefab7, mBallTransform, false);
			return tempBall;
		}
	
	}

	public GameObject getBallFromMagazine()
	{
		if (mBallArray.Count > 0) {
			GameObject tempBall = (GameObject)mBallArray [mBallArray.Count - 1];
			mBallArray.RemoveAt (mBallArray.Count - 1);

			ballRemaining = ballRemaining - 1;
			// Refills from the right while more balls remain than the row shows. With 10 in total,
			// each of the first three shots adds a ball; from the fourth shot on the row shrinks,
			// so its count matches ballRemaining.
			if (ballRemaining >= maxBallToShow) {
				addNewBallAtPos0 ();
			}
			setAnmmoText ();
			mCurrentState = STATE_MAG.RELOAD;
			return tempBall;
		} else {
			Debug.LogWarning ("No ball in magazine");
			return null;
		}
	}
	void addNewBallAtPos0()
	{
		GameObject tempBall = mRecyclePool.getBallFromPool ();
		if (tempBall == null) {
			tempBall = getBallInstance ();
		}
		mBallArray.Insert (0, tempBall);

		// With two or fewer balls the new ball keeps its pooled position until FixedUpdate places
		// it.
		if (mBallArray.Count  > 2 )
		{
			GameObject mPrevBallTemp = (GameObject) mBallArray [1];
			tempBall.transform.position = mPrevBallTemp.transform.position
			+ Vector3.right * distanceBetweenBalls + Vector3.right * mBallWidth;
		} 
	}
	public void setTotalBallCount(int mCount)
	{
		maxBallCount = mCount;
		ballRemaining = mCount;
	}
	void setAnmmoText()
	{
		// Shows the extra count only in the START state, e.g. 10 remaining gives +3; because a
		// call before START hides the text, Update calls this again once START begins.
		if (ballRemaining > maxBallToShow && GameManager.instance.mCurrentState == GameManager.GAMESTATE.START) {
				mAdditionalAmmoCountText.enabled = true;
				mAdditionalAmmoCountBG.enabled = true;
				mAdditionalAmmoCountText.text = "+" + (ballRemaining - maxBallToShow);
			}
		
		else {

			mAdditionalAmmoCountText.enabled = false;
			mAdditionalAmmoCountBG.enabled = false;
		}
	
	}
}
