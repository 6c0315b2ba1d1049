/*
 * Makes a floating score label rise at speed units per second while its alpha falls by blendRate
 * per second. Once the label is fully transparent, it is hidden, made opaque white again and
 * handed back to the RecyclePool on the main camera. With both rates at 1, a label starting opaque
 * rises one unit over one second.
 */
using UnityEngine;

public class ScoreTextController : MonoBehaviour
{
	public TextMesh mTextMesh;

	private RecyclePool mRecyclePool;
	private Camera mCamera;
	public float speed = 1f;
	public float blendRate = 1f;
	// Use this for initialization
	void Start ()
	{
		mCamera = Camera.main;
		mRecyclePool = mCamera.GetComponent<RecyclePool>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mTextMesh.color.a > 0) {
			this.transform.position += Vector3.up*Time.deltaTime*speed;
			// Alpha is clamped at 0, so the check below catches the end of the fade.
			mTextMesh.color = new Color(mTextMesh.color.r,mTextMesh.color.g,mTextMesh.color.b,Mathf.Max(0,mTextMesh.color.a - Time.deltaTime*blendRate));
		}

		if (!isTextVisible()) {
			this.gameObject.SetActive(false);
			resetScoreText();
			mRecyclePool.addScoreTextToPool(this.gameObject);
		}
	}

	private bool isTextVisible(){
		if (mTextMesh.color.a <= 0) {
			return false;
		}
		return true;
	}

	public void resetScoreText(){
		mTextMesh.color = new Color(1,1,1,1);
	}

	public TextMesh getTextMesh(){
		return mTextMesh;
	}
}
