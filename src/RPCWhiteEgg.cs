/*
 * The white-egg twin of RPCGoldenEgg. It mirrors aim changes to the other clients as a coloured
 * target circle, plays the blast on the other clients through sendRPC, and lets only the master
 * client destroy the networked egg.
 */
using UnityEngine;
using System.Collections;

public class RPCWhiteEgg : Photon.PunBehaviour, HitListenerDelegate {
	public WhiteEggController mWhiteEggController;
	public TargetHitDetect mTargetHitDetect;
	private bool syncedValue;
	public float hitCheckInterval = 1f;
	public Sprite[] mPlayerTargetImageSprites;
	public SpriteRenderer targetCircle;
	// Use this for initialization
	void Start () {
		mTargetHitDetect.targetDelegate = this;
	}
	
	// Update is called once per frame
	void Update () {}

	public void sendRPC() {
		// The string must match the [PunRPC] method name exactly; the aim RPC here is named
		// setHitLabel, not setHitText.
		photonView.RPC("blastEgg", PhotonTargets.Others, null);
	}

	[PunRPC] 
	void blastEgg() {
		mWhiteEggController.showEggBlast();
	}

	[PunRPC] 
	void setHitLabel(int index) {
		Debug.Log("RPC "+index);
		// An index of -1 hides the circle; any other value is wrapped onto the four sprites.
		if (index == -1) {
			targetCircle.gameObject.SetActive(false);
		}else {
			targetCircle.sprite = mPlayerTargetImageSprites[index%4];
			targetCircle.gameObject.SetActive(true);
		}
		
	}

	public void isTargetingObject(bool isTargeting) {
		// The RPC goes out only when the state differs from the value last sent.
		if (mTargetHitDetect!= null && isTargeting != syncedValue) {
			int textValue = -1;
			if (PhotonNetwork.room != null) {
				ExitGames.Client.Photon.Hashtable prop = PhotonNetwork.room.CustomProperties;
				if (prop!=null) {
					if (prop.ContainsKey(PhotonNetwork.player.ID+"_c")) {
						 textValue = (int) prop[PhotonNetwork.player.ID+"_c"];
					}
				}
			}
			// When the player is aiming but has no "_c" colour entry, this sends -1, which hides
			// the circle on the other clients.
			photonView.RPC("setHitLabel", PhotonTargets.Others, (isTargeting ? textValue : -1));
			syncedValue = isTargeting;
			Debug.Log("Call RPC");
		}
	}

	public void DestroyFromNetwork() {
		// PhotonNetwork.Destroy removes the egg for every client, and only the master client calls
		// it.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy(photonView);
			Debug.Log("Destroy photon view");
		}
		
	}
}
