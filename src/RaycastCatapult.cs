/*
 * While the catapult is being dragged, casts a 2D ray from its centre along the throw direction
 * against the "egg" layer. It marks the first egg hit as targeted, and TargetHitDetect forwards
 * that state to the other players. Calls repeated each frame keep the target marked.
 */
using UnityEngine;

public class RaycastCatapult : MonoBehaviour {

	private CataPultController mCatapultController;
	private float rayLength;

	private LayerMask mLayerMask;
	// Use this for initialization
	void Start () {
		mCatapultController = GetComponent<CataPultController>();
		Camera camera = Camera.main;
		// The larger of the view's height and width, so the ray reaches across the whole screen in
		// any direction.
		rayLength = Mathf.Max((2f*camera.orthographicSize),
		                      (2f*camera.orthographicSize*camera.aspect));
		mLayerMask = new LayerMask();
		// A bit mask holding only the "egg" layer, so other colliders never block or satisfy the
		// ray.
		mLayerMask.value = (1<<LayerMask.NameToLayer("egg"));
		
	}
	
	// Update is called once per frame
	void Update () {
		if (mCatapultController.isDraggingCatapult()) {
			RaycastHit2D mHit = Physics2D.Raycast(mCatapultController.getCentreCatapult(), 
				mCatapultController.getUnitDirectionThrow(), rayLength, 
				mLayerMask.value, Mathf.NegativeInfinity, Mathf.Infinity);
			if (mHit.collider != null) {
				Debug.DrawRay(mCatapultController.getCentreCatapult(),
				              mCatapultController.getUnitDirectionThrow()*mHit.distance,
				              Color.red);
				TargetHitDetect mTargetHitDetect = mHit.collider.gameObject.GetComponent<TargetHitDetect>();
				// Every collider on the egg layer must carry TargetHitDetect; otherwise
				// GetComponent returns null. Setting true also refreshes its timestamp, which
				// expires 0.1 s after the last hit.
				mTargetHitDetect.setIsTargeting(true);
			}
			Debug.Log("hint"+mCatapultController.isDraggingCatapult());
		}
	}
}
