using UnityEngine;

/// <summary>
/// Scrolls left each frame by unscaled time, so the background keeps moving while the game is
/// paused.
/// </summary>
public class BackgroundParallaxMotion : MonoBehaviour
{

	public float speed;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		transform.position = transform.position + Vector3.left * speed * Time.unscaledDeltaTime;
	}

}
