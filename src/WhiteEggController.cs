/*
 * Moves a white egg straight down at velocityVertical units per second and breaks it when an
 * ACTIVE ball touches it, scoring scoreOnBreak through the LevelManager. The egg goes back to the
 * RecyclePool on the main camera once it falls below the bottom of the view or the game is over.
 * Before that, resetObject parks the egg and restores its renderer, collider and splash.
 */
using UnityEngine;
using GAF.Core;

public class WhiteEggController : MonoBehaviour
{
	public GameObject mEggSplash;

	private bool isUsedEgg;
	private SpriteRenderer mRenderer;
	private CircleCollider2D mCollider;
	private LevelManager mLevelManager;
	private AudioManager mAudioManager;
	private RecyclePool mRecyclePool;
	private Rigidbody2D mRigidBody;

	private Camera mCamera;
	private GAFMovieClip mClip;
	public int scoreOnBreak = 1;
	public float velocityVertical = 1;
	// Use this for initialization
	void Start ()
	{
		mCamera = Camera.main;
		mRecyclePool = mCamera.GetComponent<RecyclePool>();
		mAudioManager = mCamera.GetComponent<AudioManager>(); 
		mRenderer = this.GetComponent<SpriteRenderer>();
		mCollider = this.GetComponent<CircleCollider2D>();
		mLevelManager = mCamera.GetComponent<LevelManager>();
		mRigidBody = this.GetComponent<Rigidbody2D>();
		mClip = mEggSplash.GetComponent<GAFMovieClip>();
	}

	void FixedUpdate(){
		mRigidBody.MovePosition(this.transform.position + Vector3.down*velocityVertical*Time.fixedDeltaTime);
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (!isWhiteEggVisible() || ( isWhiteEggVisible() && GameManager.instance.mCurrentState == GameManager.GAMESTATE.GAMEOVER )) {
			this.gameObject.SetActive(false);
			resetObject();
			mRecyclePool.addWhiteEggsToPool (this.gameObject);
			Debug.Log("Add white egg to pool gameover");
		}		
	}

	void OnTriggerEnter2D(Collider2D collision){
		// isUsedEgg, together with the disabled collider, keeps a second ball from scoring the
		// same egg.
		if (isUsedEgg) {
			return;		
	}
		if (collision.gameObject.tag.Equals ("ball")) {
			BallController mBallController = collision.gameObject.GetComponent<BallController> ();
			if (mBallController.getCurrentState () == BallController.BALL_STATE.ACTIVE) {
				showEggBlast ();
				mLevelManager.increaseScore(GameManager.EGG_TYPE.WHITE_EGG,scoreOnBreak,this.transform.position);
			}
			
		}
	}

	public void showEggBlast(){
		isUsedEgg = true;
		mCollider.enabled = false;
		mRenderer.enabled = false;
		mEggSplash.SetActive (true);
		mAudioManager.playAudioBlastWhiteEgg();
		mClip.play();
	}

	private bool isWhiteEggVisible(){
		// Only the bottom edge counts; an egg above the view is still treated as visible.
		if (mCamera.WorldToViewportPoint (gameObject.transform.position).y < 0) {
			return false;
		}
		return true;
	}

	public void resetObject(){
		// The parking spot at viewport y -0.5 is itself below the view. After reuse the egg must
		// be placed in view before its next Update, or it is recycled again at once.
		this.gameObject.transform.position = mCamera.ViewportToWorldPoint(new Vector3(0.5f, -0.5f));
		mRenderer.enabled = true;
		mEggSplash.SetActive(false);
		isUsedEgg = false;
		mCollider.enabled = true;
	}

}
