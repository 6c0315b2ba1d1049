using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

	public GameObject gameManager;

	// Use this for initialization
	void Awake () {
		// Only one GameManager is made; when a scene loads again, the existing instance is kept.
		if (GameManager.instance == null)
			Instantiate (gameManager);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
