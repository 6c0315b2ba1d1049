using UnityEngine;

/// <summary>
/// Switches the egg camera off while timeScale is 0 and back on at 1; the flag keeps it from
/// toggling every frame.
/// </summary>
public class CameraRenderingController : MonoBehaviour
{
	public Camera mEggCamera;
	private bool cameraShowing = true;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Time.timeScale == 0 && cameraShowing)
		{
			mEggCamera.enabled = false;
			cameraShowing = false;
		}
		else
		{
			if (Time.timeScale == 1 && !cameraShowing)
			{
				mEggCamera.enabled = true;
				cameraShowing = true;
			}
		}
	}
}
