/*
 * Drives one pooled ball. While the game is in START and the body is dynamic, it shows a trail,
 * and once the ball leaves the main camera's view it resets the ball and returns it to
 * RecyclePool. While active, it counts egg hits by object name and adds up their points. On
 * recycling, it asks LevelManager for a bubble when more than one egg was hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallController : MonoBehaviour
{

	private Rigidbody2D mRigidBody;
	private TrailRenderer mTrailRenderer;
	public enum BALL_STATE { ACTIVE, INACTIVE }
	public BALL_STATE mCurrentState = BALL_STATE.INACTIVE;
	private Camera mCamera;
	private RecyclePool mRecyclePool;

	private int hitCount = 0;
	private int score = 0;

	private LevelManager mLevelManager;

	// Use this for initialization
	void Start()
	{
		mCamera = Camera.main;
		mRecyclePool = mCamera.GetComponent<RecyclePool>();
		mLevelManager = mCamera.GetComponent<LevelManager>();
		mRigidBody = GetComponent<Rigidbody2D>();
		mTrailRenderer = GetComponent<TrailRenderer>();
		// The trail stays hidden until the body becomes dynamic.
		mTrailRenderer.widthMultiplier = 0;

	}

	// Update is called once per frame
	void Update()
	{
		if (GameManager.instance.mCurrentState != GameManager.GAMESTATE.START)
		{
			return;
		}
		if (mRigidBody.bodyType == RigidbodyType2D.Dynamic)
		{
			mTrailRenderer.widthMultiplier = 0.2f;

			Vector3 pos = mCamera.WorldToViewportPoint(gameObject.transform.position);
			// Viewport coordinates run from 0 to 1 inside the view, so a value such as x = 1.05
			// past the right edge recycles the ball.
			if (pos.x < 0 || pos.x > 1 || pos.y < 0 || pos.y > 1)
			{
				recycleBall();
			}
		}
		else
		{
			mTrailRenderer.widthMultiplier = 0;
		}
	}



	private void recycleBall()
	{
		// For example, two white eggs and one golden egg give hitCount 3 and score 14, which shows
		// a bubble; a single hit shows none.
		if(hitCount > 1 ){
			mLevelManager.displayMultipleHitTextBubble(score, hitCount);
		}
		hitCount =0;
		score = 0;
		gameObject.SetActive(false);
		mTrailRenderer.widthMultiplier = 0;
		gameObject.transform.localScale = Vector3.one;
		// The body is made kinematic with zeroed velocities, so Update no longer treats the pooled
		// ball as in flight.
		mRigidBody.bodyType = RigidbodyType2D.Kinematic;
		mRigidBody.velocity = Vector2.zero;
		mRigidBody.angularVelocity = 0;

		mLevelManager.incrementBallUsed();
		mRecyclePool.addBallsToPool(gameObject);
	}

	public BALL_STATE getCurrentState()
	{
		return mCurrentState;
	}

	public void setCurrentState(BALL_STATE mState)
	{
		mCurrentState = mState;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// mCurrentState changes only through setCurrentState, so hits count only after a caller
		// marks the ball ACTIVE.
		if (mCurrentState == BALL_STATE.INACTIVE)
		{
			return;
		}

		if (collision.gameObject.name.Equals("egg01")){
			hitCount++;
			score += 2;
		}else if(collision.gameObject.name.Equals("goldenegg01")){
			hitCount++;
			score += 10;
		}
	}
}
