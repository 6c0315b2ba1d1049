/*
 * Drives a falling egg that balls break for points. FixedUpdate moves it down every physics step,
 * and OnTriggerEnter2D counts hits from active balls; a break calls showEggBlast and adds score.
 * Once the egg drops below the camera or the game ends, Update deactivates it, calls resetObject
 * and hands it back to the RecyclePool. resetObject picks a new egg type and restores the sprite,
 * hit count and collider before reuse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

public class GoldenEggController : MonoBehaviour {

	public GameObject mEggSplash;
	public GameObject mBirdAnimPrefab, mBirdAnimCrackPrefab;

	private Transform mBirdAnimTransform;
	private SpriteRenderer mRenderer;
	private Rigidbody2D mRigidBody;
	private CircleCollider2D mCollider;

	private LevelManager mLevelManager;
	private AudioManager mAudioManager;
	private RecyclePool mRecyclePool;
	private Camera mCamera;
	private GAFMovieClip mClip;

	private int hitCount;

	public float velocityVertical = 1f; //per sec
	public Sprite eggCrack, eggNormal, eggCrackNormal;
	public int scoreOnBreak = 10;
	public bool isSingleHit;

	private bool isUsedEgg;

	void Start () {
		
		mCamera = Camera.main;

		mRecyclePool = Camera.main.GetComponent<RecyclePool> ();
		mAudioManager = mCamera.GetComponent<AudioManager> ();
		mRenderer = GetComponent<SpriteRenderer> ();
		mCollider = GetComponent<CircleCollider2D> ();
		mRigidBody = GetComponent<Rigidbody2D> ();

		mBirdAnimTransform = GameObject.FindGameObjectWithTag ("bird").GetComponent<Transform> ();


		mLevelManager = Camera.main.GetComponent<LevelManager> ();

		mClip = mEggSplash.GetComponent<GAFMovieClip> ();

		// Single-hit eggs start one hit in, so the first active ball hit reaches 2 and breaks
		// them; cracked eggs need two hits, and the first only swaps in the crack sprite.
		hitCount = isSingleHit ? 1 : 0;

	}
	
	void Update () {

		// The condition reduces to off-screen or game over; either case deactivates, resets and
		// pools the egg.
		if (!isGoldenEggVisible() || (isGoldenEggVisible() && GameManager.instance.mCurrentState==GameManager.GAMESTATE.GAMEOVER)) {
			this.gameObject.SetActive (false);
			resetObject ();
			mRecyclePool.addGoldenEggsToPool (this.gameObject);
			Debug.Log ("Add golden egg to pool gameover");
		}

	}


	void FixedUpdate() {

		// Moves down velocityVertical world units per second; at 1 with a 0.02 s fixed step that
		// is 0.02 units per step.
		mRigidBody.MovePosition(this.transform.position + Vector3.down * velocityVertical * Time.fixedDeltaTime);

	}


	void OnTriggerEnter2D(Collider2D collision) {
		
		// After a break, further contacts are ignored until resetObject clears the flag.
		if (isUsedEgg) {
			return;
		}

		if (collision.gameObject.tag.Equals("ball")) {

			BallController lBallCon = collision.gameObject.GetComponent<BallController> ();
			if (lBallCon.getCurrentState () == BallController.BALL_STATE.ACTIVE) {
				hitCount++;
				if (hitCount == 2) {
					showEggBlast ();

					// Cracked eggs pay 2.5 times scoreOnBreak, truncated to an int: 10 gives 25, 5
					// gives 12.
					mLevelManager.increaseScore (GameManager.EGG_TYPE.GOLDEN_EGG, isSingleHit ? scoreOnBreak : (int)(2.5f * scoreOnBreak), this.transform.position);
				} else if (hitCount == 1) {
					mRenderer.sprite = eggCrack;
				}

				
			}

		}

	}

	public void showEggBlast() {

		// Set first, so triggers arriving while the splash plays are ignored.
		isUsedEgg = true;

		mCollider.enabled = false;
		mRenderer.enabled = false;
		mEggSplash.SetActive (true);
		mAudioManager.playAudioBlastGoldenEgg ();
		mClip.play ();


		if (isSingleHit) {
			// Reuses a pooled bird animation when one is available; otherwise it instantiates the
			// prefab under the object tagged bird.
			GameObject birdAnim = mRecyclePool.getBirdsFromPool ();
			if (birdAnim == null) {
				birdAnim = Instantiate (mBirdAnimPrefab, mBirdAnimTransform, false);
			}
			BirdsFlyController mBirdFlyCon = birdAnim.GetComponent<BirdsFlyController> ();
			mBirdFlyCon.setBirdType (false);

			birdAnim.transform.position = this.transform.position;
		} else {

			GameObject goldCrackBirdAnim = mRecyclePool.getCrackBirdsFromPool();
			if (goldCrackBirdAnim == null) {
				goldCrackBirdAnim = Instantiate (mBirdAnimCrackPrefab, mBirdAnimTransform, false);
			}

			BirdsFlyController mBirdCrackCon = goldCrackBirdAnim.GetComponent<BirdsFlyController> ();
			mBirdCrackCon.setBirdType (true);

			goldCrackBirdAnim.transform.position = this.transform.position;
		}

	}

	private bool isGoldenEggVisible() {
		// Only passing below the bottom edge (viewport y under 0) counts as not visible; the sides
		// and top are not checked.
		return mCamera.WorldToViewportPoint (this.gameObject.transform.position).y < 0f ? false: true;
	}

	public void resetObject() {
		
		// A cracked two-hit egg is chosen only from level showCrackEggAfterLevel on, with chance
		// crackEggProbability on each reset; otherwise the egg is single-hit.
		if(mLevelManager.getCurrentLevel() >= mLevelManager.showCrackEggAfterLevel && UnityEngine.Random.value < mLevelManager.crackEggProbability) {
			isSingleHit = false;
		} else {
			isSingleHit = true;
		}

		// Parks the egg half a viewport height below the bottom of the screen.
		this.gameObject.transform.position = mCamera.ViewportToWorldPoint (new Vector3 (0.5f, -0.5f));
		mRenderer.enabled = true;
		mEggSplash.SetActive (false);
		hitCount = isSingleHit ? 1 : 0;
		mRenderer.sprite = isSingleHit ? eggNormal : eggCrackNormal;

		isUsedEgg = false;
		mCollider.enabled = true;

	}

}
