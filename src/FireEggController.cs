using UnityEngine;

public class FireEggController : MonoBehaviour {
  public float speed = 1f;
  private SpriteRenderer mRenderer;
  private Camera mCamera;
  private Rigidbody2D mRigidBody;
  public GameObject mainParticleSystem;
  public ParticleSystem mParticleSplash;
  /// <summary>
  /// World position the egg homes in on each frame until it has blasted.
  /// </summary>
  public Vector3 fireBallTargetPosition;

  /// <summary>
  /// Set by showEggBlast and cleared by resetObject; while true, the egg stops homing and ignores
  /// further trigger hits.
  /// </summary>
  public bool isUsedEgg;

  private RecyclePool mRecyclePool;
    private AudioManager mAudioManager;

    // Use this for initialization
    void Start() {
    mRigidBody = GetComponent<Rigidbody2D>();
    mRenderer = GetComponent<SpriteRenderer>();
    mCamera = Camera.main;
    mRecyclePool = mCamera.GetComponent<RecyclePool>();
    mAudioManager = mCamera.GetComponent<AudioManager>();
    }

    // Update is called once per frame
    void Update() {
    if(!isUsedEgg){
      float step = speed * Time.deltaTime;
      // MoveTowards moves at most step units without overshooting the target; with speed 1 and a
      // 0.02 s frame, that is 0.02 units.
      mRigidBody.MovePosition (Vector3.MoveTowards(transform.position, fireBallTargetPosition, step));
    }

    // The condition comes down to: recycle when the egg is below the screen or the game is over.
    if(!isBurningEggVisible() || (isBurningEggVisible() && GameManager.instance.mCurrentState == GameManager.GAMESTATE.GAMEOVER)){
      gameObject.SetActive(false);
      resetObject();
      // The egg is deactivated and reset before it is handed back to the pool.
      mRecyclePool.addBurningEggsToPool(gameObject);
      Debug.Log("Add fire ball to pool gameover");
    }
    }

    void OnTriggerEnter2D(Collider2D collision){
      if(isUsedEgg){
        return;
      }

      if(collision.gameObject.tag.Equals("ball")){
        BallController ballController = collision.gameObject.GetComponent<BallController>();
        // Only a ball in the ACTIVE state sets off the blast.
        if(ballController.getCurrentState() == BallController.BALL_STATE.ACTIVE){
          showEggBlast();
        }        
      }  
      
    }

    public void showEggBlast(){
      isUsedEgg = true;
      // Dynamic hands the body to the physics engine, since homing stops once isUsedEgg is set.
      mRigidBody.bodyType = RigidbodyType2D.Dynamic;
      mRenderer.enabled = false;
      mParticleSplash.gameObject.SetActive(true);
      mParticleSplash.Play();
      mAudioManager.playAudioBlastFireEgg();
      mAudioManager.pauseFireSound();

      mainParticleSystem.SetActive(false);
    }

    private bool isBurningEggVisible() {
     // Viewport y below 0 means below the camera's bottom edge, so an egg above the top still
     // counts as visible.
     if(mCamera.WorldToViewportPoint(gameObject.transform.position).y < 0){
      return false;
     }
     return true;
    }

    public void resetObject() {
      mAudioManager.pauseFireSound();
      mRigidBody.velocity = Vector3.zero;
      mRigidBody.bodyType = RigidbodyType2D.Kinematic;
      // Parks the egg half a screen height below the view.
      this.gameObject.transform.position = mCamera.ViewportToWorldPoint(new Vector3(0.5f,-0.5f));
      mRenderer.enabled = true;
      mParticleSplash.gameObject.SetActive(false);
      mParticleSplash.Stop();
      mainParticleSystem.SetActive(true);
      isUsedEgg = false;
    }
}
