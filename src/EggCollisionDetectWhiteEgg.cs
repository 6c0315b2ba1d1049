using UnityEngine;
using Photon;

public class EggCollisionDetectWhiteEgg : PunBehaviour {

	public RPCWhiteEgg mRPCWhiteEgg;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Only a launched ball, in the ACTIVE state, counts as a hit; balls in the magazine are ignored.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag.Equals("ball"))
		{
			BallController mBallController = collision.gameObject.GetComponent<BallController>();

			if (mBallController.getCurrentState () == BallController.BALL_STATE.ACTIVE) {
				mRPCWhiteEgg.sendRPC ();
			}

		}
	}

}
