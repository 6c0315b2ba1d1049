/*
 * Runs a slingshot for the current ball while the game state is START. Each frame the ball's
 * direction from the band's centre is taken, a mouse or touch drag moves the ball up to stretch
 * away from that centre, and the band and a hint line are redrawn. Releasing beyond
 * minDistanceThrow makes the ball's rigidbody dynamic, pushes it opposite the pull, loads the next
 * ball from the magazine and straightens the band. Start must run first, because it builds the
 * band points and centre that every other method reads, and getNewBall must have loaded a ball
 * before any drag or throw can happen.
 */
using UnityEngine;

public class CataPultController : MonoBehaviour
{
	public GameObject mBallInitialEmpty;
	private GameObject mBall;
	public GameObject mCatapultHolder;

	public SpriteRenderer mCatapultRenderer;
	public HintLineController hintLineController;

	/// <summary>
	/// Longest distance from centre that a drag moves the ball, and the divisor that scales the
	/// hint line.
	/// </summary>
	public float stretch = 1f;
	public float elasticity = 1f;
    /// <summary>
    /// A pull at or below this distance neither moves the ball during a drag nor throws it on
    /// release.
    /// </summary>
    public float minDistanceThrow = 1f;

	private float mRadiusBall;
	private LineRenderer mLineRenderer;
	private Vector3[] mLinePoints;
	/// <summary>
	/// Unit vector from centre towards the ball; the throw force and the hint line use its
	/// negation.
	/// </summary>
	private Vector3 mUnitDirectionThrow;

	private Vector3 centre;
	public bool isDragging;
	/// <summary>
	/// Holds a touch's fingerId, not its index in the current frame's touch list.
	/// </summary>
	private int indexTracking;

	private Rigidbody2D mBallRigidbody;

    public bool isMobileDevice;

    private Camera mCamera;

    private Vector3 mInitialPosBall;

    private MagazineController mMagazine;
    private int ballsThrown;

    private RecyclePool mRecyclePool;
    private AudioManager mAudioManager;
    // Start is called before the first frame update


    void Start()
	{
        mCamera = Camera.main;
        mRecyclePool = mCamera.GetComponent<RecyclePool>();
        mAudioManager = mCamera.GetComponent<AudioManager>();

        mInitialPosBall = mBallInitialEmpty.transform.position;
        mMagazine = this.GetComponent<MagazineController>();
		mLineRenderer = this.GetComponent<LineRenderer> ();
		// Width and height of the catapult sprite's world-space bounds, used to place the band's
		// two anchors near its top corners.
		float mWidth = (mCatapultRenderer.bounds.max - mCatapultRenderer.bounds.min).x;
		float mHeight = (mCatapultRenderer.bounds.max - mCatapultRenderer.bounds.min).y;

		mLinePoints = new Vector3 [3];
		// Left anchor: the sprite's top-left corner moved by fixed offsets, with a small negative
		// z so the band does not share the sprite's depth.
		mLinePoints [0] = mCatapultRenderer.transform.position - Vector3.right * mWidth / 2f + Vector3.up * mHeight / 2f + Vector3.down * 0.47f
            + Vector3.back * 0.001f + Vector3.right * 0.58f;
		mLinePoints [1] = mCatapultRenderer.transform.position  + Vector3.up * mHeight / 2f + Vector3.back * 0.001f + Vector3.down * mRadiusBall;
		mLinePoints [2] = mCatapultRenderer.transform.position + Vector3.right * mWidth / 2f+ Vector3.up * mHeight / 2f + Vector3.back * 0.001f + Vector3.down * 0.47f
          + Vector3.left * 0.55f;
		// Midpoint of the two anchors; for anchors at x -1 and x 1 it is x 0. It is the band's
		// rest point and the origin of every drag distance and direction.
		centre = (mLinePoints [0] + (mLinePoints [2] - mLinePoints [0]) / 2f);
	}

	// Update is called once per frame
	void Update()
    {
        // Outside START no input is read and the band is not redrawn.
        if (GameManager.instance.mCurrentState != GameManager.GAMESTATE.START) return;
        if (mBall != null)
        {
            Vector3 mCurrentBallPos = mBall.transform.position;


            mUnitDirectionThrow = (mCurrentBallPos - centre) / (mCurrentBallPos - centre).magnitude;


            ballDragControl();
            drawCatapult();
        }

        // Checked again because a throw inside ballDragControl replaces mBall with the next ball,
        // which is null once the magazine is empty.
        if (mBall != null)
        {
            mCatapultHolder.transform.position = mBall.transform.position;
        }
    }

	void resetStringCatapult(){
		// Puts the middle point back on centre, so the band is drawn straight between the anchors.
		mLinePoints[1] = centre + Vector3.back * 1E-06f;
		mLineRenderer.positionCount = mLinePoints.Length;
		mLineRenderer.SetPositions(mLinePoints);
		mLineRenderer.sortingLayerName = "Ball";
		mLineRenderer.sortingOrder = 0;
	}

	void drawCatapult()
	{
        if(mBall != null)
        {
            // Places the band's middle point just past the far side of the ball: ball at (0,-1),
            // centre (0,0), radius 0.25 and band width 0.05 give (0,-1.3), so the band wraps
            // behind the ball.
            mLinePoints[1] = mBall.transform.position + (mRadiusBall + mLineRenderer.startWidth) * mUnitDirectionThrow
           + Vector3.back * 1E-06f;
            mLineRenderer.positionCount = mLinePoints.Length;
            mLineRenderer.SetPositions(mLinePoints);
            mLineRenderer.sortingLayerName = "Ball";
            mLineRenderer.sortingOrder = 0;



            float mStrechedDistance = Vector3.Distance(centre, mBall.transform.position);
            hintLineController.showLine();
            // Hint length is the pull as a fraction of stretch: a pull of 1.5 with stretch 3
            // passes 0.5.
            hintLineController.drawLine(-mUnitDirectionThrow, centre, mStrechedDistance / stretch);

        }
        else
        {
            hintLineController.hideLine();
        }


    }

    /// <summary>
    /// True only when a ball is loaded and pulled past minDistanceThrow; the isDragging flag is not
    /// consulted.
    /// </summary>
    public bool isDraggingCatapult()
    {
        if(mBall != null)
        {
            float mStrechedDistance = Vector3.Distance(centre, mBall.transform.position);
            if (mStrechedDistance > minDistanceThrow)
            {
                return true;
            }
        }
        return false;
    }


    public Vector3 getCentreCatapult()
    {
        return centre;
    }

    /// <summary>
    /// Negated so callers get the launch direction, not the pull direction.
    /// </summary>
    public Vector3 getUnitDirectionThrow()
    {
        return -mUnitDirectionThrow;
    }
    void ballDragControl ()
	{
        if (isMobileDevice)
        {
            // A drag starts only on a touch that begins inside the catapult sprite; that touch's
            // fingerId is then followed until it ends or is cancelled.
            if (!isDragging)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        // The Vector2 conversion drops z, so the bounds test is made at z 0.
                        Vector2 mInput = mCamera.ScreenToWorldPoint(Input.GetTouch(i).position);
                        if (mCatapultRenderer.bounds.Contains(mInput))
                        {
                            isDragging = true;
                            indexTracking = Input.GetTouch(i).fingerId;
                            break;
                        }
                    }
                }
            }
            else
            {

                for (int i = 0; i < Input.touchCount; i++)
                {
                    // The fingerId stays with its finger when other touches are added or removed,
                    // while the touch's index in this frame does not.
                    if (indexTracking == Input.GetTouch(i).fingerId)
                    {

                        // A cancelled touch ends the drag without a throw.
                        if (Input.GetTouch(i).phase == TouchPhase.Canceled)
                        {
                            isDragging = false;
                        }

                        if (Input.GetTouch(i).phase == TouchPhase.Ended)
                        {
                            if (isDragging)
                            {
                                // Lifting the tracked finger throws; throwBall still ignores pulls
                                // not beyond minDistanceThrow.
                                throwBall();

                            }
                            isDragging = false;
                        }


                        if (Input.GetTouch(i).phase == TouchPhase.Moved)
                        {
                            isDragging = true;
                            Vector2 mMouseInput = mCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                            Vector3 mUnitDirection = ((Vector3)mMouseInput - centre) / (((Vector3)mMouseInput - centre).magnitude);


                            // Clamps the pull: a finger 5 units from centre with stretch 3 puts
                            // the ball 3 units out along the same direction.
                            float mDistance = Mathf.Min(Vector3.Distance(centre, mMouseInput), stretch);
                            if (mDistance > minDistanceThrow)
                                mBallRigidbody.MovePosition((Vector2)(centre + mDistance * mUnitDirection));


                        }


                    }

                }
            }





        }
        else
        {


            // A press starts a drag only when it lands inside the catapult sprite's bounds.
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 mMouseInput = mCamera.ScreenToWorldPoint(Input.mousePosition);
                if (mCatapultRenderer.bounds.Contains(mMouseInput))
                {
                    isDragging = true;
                }
            }

            // Every release calls throwBall, whether or not a drag began; throwBall itself only
            // fires for a long enough pull.
            if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                throwBall();
            }

            if (isDragging && !isMobileDevice)
            {
                Vector2 mMouseInput = mCamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 mUnitDirection = ((Vector3)mMouseInput - centre) / (((Vector3)mMouseInput - centre).magnitude);


                float mDistance = Mathf.Min(Vector3.Distance(centre, mMouseInput), stretch);
                if (mDistance > minDistanceThrow)
                    mBallRigidbody.MovePosition((Vector2)(centre + mDistance * mUnitDirection));



            }

        }
    }


    void throwBall()
    {

        // Pull length at release decides both whether to throw and how hard.
        float mDistance = Vector3.Distance(centre, mBall.transform.position);

        

        if (mDistance > minDistanceThrow)
        {

            
            BallController mBallController = mBall.GetComponent<BallController>();           
            mBallController.setCurrentState(BallController.BALL_STATE.ACTIVE);

            // Switching to dynamic hands the ball to the physics engine so the force below moves
            // it.
            mBallRigidbody.bodyType = RigidbodyType2D.Dynamic;



            // Force points away from the pull and grows with its length: a pull of 2 with
            // elasticity 300 gives a force of 600.
            mBallRigidbody.AddForce(-mUnitDirectionThrow * mDistance * elasticity);
            // After this mBall refers to the next ball; the thrown one keeps flying and is no
            // longer tracked here.
            getNewBall();

            resetStringCatapult();
            increaseBallsThrown();

            mAudioManager.playCatapultPullAudio();

        }
    }

    /// <summary>
    /// When the magazine is empty mBall becomes null and the radius and rigidbody of the previous
    /// ball are left in place.
    /// </summary>
    public void getNewBall()
    {
        mBall = mMagazine.getBallFromMagazine();
        if(mBall == null)
        {
            return;
        }
        // Halves the scale only when it is exactly 1, so a ball already halved is not shrunk
        // again.
        if (mBall.transform.localScale.x == 1f)
        {
            mBall.transform.localScale = mBall.transform.localScale * 0.5f;
        }
        mBall.transform.position = mInitialPosBall;
        // Radius is half the sprite's world-space width, measured after any scaling above.
        mRadiusBall = (mBall.GetComponent<SpriteRenderer>().bounds.max - mBall.GetComponent<SpriteRenderer>().bounds.min).x * 0.5f;
        mBallRigidbody = mBall.GetComponent<Rigidbody2D>();
    }

    public void destroyCurrentBall()
    {
        if (mBall != null)
        {
            // mBall still refers to the pooled ball until getNewBall replaces it.
            mRecyclePool.addBallsToPool(mBall);
        }
    }

    void increaseBallsThrown()
    {
        ballsThrown++;
    }

    public int getTotalBallsThrown()
    {
        return ballsThrown;
    }

    void resetBallsThrown()
    {
        ballsThrown = 0;
    }

    /// <summary>
    /// Pools the current ball first, then loads a fresh one, so the ball being held is always
    /// replaced.
    /// </summary>
    public void resetCatapult()
    {
        destroyCurrentBall();
        getNewBall();
        resetBallsThrown();
        isDragging = false;
    }

    public void resetBallPositionCatapult()
    {
        // No rigidbody exists until getNewBall has loaded a ball.
        if (mBallRigidbody != null)
        {
            mBallRigidbody.MovePosition(mInitialPosBall);
        }

        mCatapultHolder.transform.position = mInitialPosBall;
        resetStringCatapult();


    }

    public void hideLineCatapult()
    {
        // A zero width multiplier hides the band without changing its points; showLineCatapult
        // sets it back to 0.05.
        mLineRenderer.widthMultiplier = 0;
    }
    public void showLineCatapult()
    {
        mLineRenderer.widthMultiplier = 0.05f;
    }

    public void hideBall()
    {
        // Needs a loaded ball; mBall is null once the magazine runs out.
        mBall.SetActive(false);
        mCatapultHolder.SetActive(false);
    }

    public void showBall()
    {
        mBall.SetActive(true);
        mCatapultHolder.SetActive(true);
    }
}
