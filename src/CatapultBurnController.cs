/*
 * Burns the catapult when an unused fire egg enters its trigger. Three coroutines start together:
 * one steps the material's _Progress from 1 toward 0, one starts smoke halfway through timeToBurn,
 * and one calls LevelManager.showGameOver one second after the burn ends. resetCatapult restores
 * the material and shows the catapult line and ball again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatapultBurnController : MonoBehaviour
{

	public CataPultController mCatapultController;
	public Material mMaterialCatapult;
	public ParticleSystem mSmokeParticle;

	public float timeToBurn = 0.5f;

	private float t;

	private LevelManager mLevelManager;
	private AudioManager mAudioManager;
	private Camera mCamera;

	private bool hasPlayedBlastAudio;



	// Use this for initialization
	void Start()
	{
		// The reset touches only the material and the catapult controller, so it can run before
		// the camera lookups.
		resetCatapult();
		mCamera = Camera.main;
		mLevelManager = mCamera.GetComponent<LevelManager>();
		mAudioManager = mCamera.GetComponent<AudioManager>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag.Equals("fire_egg"))
		{
			FireEggController mEgg = collision.gameObject.GetComponent<FireEggController>();
			if (!mEgg.isUsedEgg)
			{
				StartCoroutine(burnCatapult());
				StartCoroutine(emitSmoke(timeToBurn / 2));
				StartCoroutine(showGameOver(timeToBurn + 1));
			}
		}
	}

	public void resetCatapult()
	{
		hasPlayedBlastAudio = false;
		mMaterialCatapult.SetFloat("_Progress", 1);
		t = 0;
		mCatapultController.showLineCatapult();
		mCatapultController.showBall();
	}

	IEnumerator emitSmoke(float time)
	{
		yield return new WaitForSeconds(time);
		mSmokeParticle.Play();
	}

	IEnumerator showGameOver(float time)
	{
		yield return new WaitForSeconds(time);
		mLevelManager.showGameOver();
	}

	IEnumerator burnCatapult()
	{
		yield return new WaitForSeconds(0.1f);
		// The flag is set on the first step, so the blast plays once per burn until resetCatapult
		// clears it.
		if (!hasPlayedBlastAudio)
		{
			mAudioManager.playAudioBlastFireEgg();
			mAudioManager.pauseFireSound();
			hasPlayedBlastAudio = true;
		}
		t += 0.1f;
		// With timeToBurn 0.5, steps of 0.1 give progress 0.8, 0.6, 0.4, 0.2 and about 0.
		// Mathf.Max keeps a final overshooting step from going below 0.
		float progress = 1 - t / timeToBurn;
		mMaterialCatapult.SetFloat("_Progress", Mathf.Max(0, progress));
		mCatapultController.hideLineCatapult();
		mCatapultController.hideBall();
		if (t <= timeToBurn)
		{
			// Each step starts a new coroutine that waits another 0.1 s, rather than looping
			// inside this one.
			StartCoroutine(burnCatapult());
		}
	}


}
