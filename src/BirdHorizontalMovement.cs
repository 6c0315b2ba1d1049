using UnityEngine;

/// <summary>
/// Starts timeTakenToIncoming seconds of travel left of x = 0, keeping its own height, then moves
/// right.
/// </summary>
public class BirdHorizontalMovement : MonoBehaviour
{

	public float speed = 5;

	public float timeTakenToIncoming = 1;
	// Use this for initialization
	void Start()
	{
		// With speed 5 and timeTakenToIncoming 1 the bird starts at x = -5 and reaches x = 0 after
		// one second.
		gameObject.transform.position = Vector3.zero + Vector3.up * gameObject.transform.position.y + Vector3.left * (timeTakenToIncoming*speed);
	}

	// Update is called once per frame
	void Update()
	{
		gameObject.transform.position = gameObject.transform.position + Time.deltaTime * speed * Vector3.right;
	}
}
