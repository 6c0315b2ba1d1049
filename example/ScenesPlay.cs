// The example host's game scene (1, and 3 for versus) with its prefabs.
using GAF.Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The game scene: scene 1 for one player, scene 3 for the versus match.</summary>
	static void Play(bool multi)
	{
		// Loader comes first, as in every scene.
		Loader();
		// Looked up once and shared by every egg prefab. Show filters on the same layer name to
		// find eggs.
		int eggLayer = LayerMask.NameToLayer("egg");

		// The MainCamera tag is what makes Camera.main, used by Host, resolve to this camera.
		Camera main = Cam("Main Camera", null, "MainCamera");
		GameObject cam = main.gameObject;
		// The main camera object carries the pool, the audio manager, the level and the drop
		// controller. Versus adds its drop controller to level.gameObject, which is this same
		// object.
		RecyclePool pool = cam.AddComponent<RecyclePool>();
		pool.isMultiplayer = multi;
		AudioManager audio = cam.AddComponent<AudioManager>();
		Transform sounds = Obj("Audio").transform;
		// Each sound is its own named AudioSource, so Show's audio line tells exactly which sounds
		// are playing.
		audio.mCoinAudio = Sound("Coin", sounds);
		audio.mTimerAudio = Sound("ClockTick", sounds);
		audio.mBlastAudioWhiteEgg = Sound("WhiteEggBlast", sounds);
		audio.mBlastAudioGoldenEgg = Sound("GoldenEggBlast", sounds);
		audio.mBlastAudioFireEgg = Sound("FireEggBlast", sounds);
		audio.mBlastAudioCatapult = Sound("CatapultBlast", sounds);
		audio.mFireEggFireSound = Sound("Fire", sounds);
		audio.mLevelUpSound = Sound("LevelUp", sounds);
		audio.mGameOverSound = Sound("GameOver", sounds);
		audio.mCatapultPullAudioSource = Sound("CatapultPull", sounds);
		audio.mChickAudioSource = Sound("Chick", sounds);
		audio.mScoreTextAudio = Sound("ScoreCount", sounds);
		audio.mStarAudio = Sound("Star", sounds);
		audio.mButtonAudio = Sound("Button", sounds);
		audio.mDuckSingleAudio = Sound("Duck", sounds);
		audio.mDuckGroupAudio = Sound("Ducks", sounds);
		audio.mFireworksAudio = Sound("Fireworks", sounds);
		PauseAudioManager pauseAudio = sounds.gameObject.AddComponent<PauseAudioManager>();
		// The snapshots are plain objects that carry only a name.
		pauseAudio.paused = new AudioMixerSnapshot { name = "Paused" };
		pauseAudio.un_paused = new AudioMixerSnapshot { name = "Unpaused" };

		// The layer cameras that come down at the start.
		StartAnimCameraController rig = Obj("CameraRig", null, 0, 10).AddComponent<StartAnimCameraController>();
		// The rig object starts at y 10, but every camera below gets its world position from Cam,
		// at (0, 0, -10).
		rig.isMultiPlayer = multi;
		rig.mAudioManager = audio;
		rig.mBackgroundCamera = Cam("BackgroundCamera", null);
		rig.mForegroundCamera = Cam("ForegroundCamera", null);
		rig.mCloudCamera = Cam("CloudCamera", null);
		rig.mEggCamera = Cam("EggCamera", null);
		rig.mGrassCamera = Cam("GrassCamera", null);
		// This is the only camera built with the "birdcam" tag. The others are Untagged.
		rig.mBirdCamera = Cam("BirdCamera", null, "birdcam");
		rig.mCatapultCamera = Cam("CatapultCamera", null);
		// The egg camera's controller is given the egg camera itself.
		rig.mEggCamera.gameObject.AddComponent<CameraRenderingController>().mEggCamera = rig.mEggCamera;
		rig.mIntroTextMovieClip = Clip("IntroText", null, 90);
		rig.mBirdIncomingMovieClip = Clip("BirdsIncoming", null, 60);
		BirdHorizontalMovement incoming = rig.mBirdIncomingMovieClip.gameObject.AddComponent<BirdHorizontalMovement>();
		incoming.transform.position = new Vector3(0, 3, 0);
		incoming.speed = 2;

		// Scene life: the scrolling hills, the embers and the eggs in the nest.
		for (int i = 0; i < 2; i++) {
			// The tiles stand at x 0 and x 20, each 20 wide. An mWidth of 20 matches that spacing,
			// so the two tiles meet edge to edge.
			GameObject hills = Obj("Hills" + (i + 1), null, i * 20, 0);
			Drawn(hills, 20, 10);
			hills.AddComponent<BackgroundParallaxMotion>().speed = 0.5f;
			RecycleBackground tile = hills.AddComponent<RecycleBackground>();
			tile.mWidth = 20;
			tile.mainCamera = rig.mBackgroundCamera;
			tile.cycleAfterCount = 2;
		}
		FireParticleMotionController embers = Obj("Embers", null, -6, -4).AddComponent<FireParticleMotionController>();
		embers.directionMotionInitial = new Vector3(1, 1, 0);
		embers.initialvelocityX = 0.2f;
		embers.initialvelocityY = 0.2f;
		embers.deaccelerationY = 0.01f;
		for (int i = 0; i < 3; i++) {
			// The three nest eggs stand at x -1, 0 and 1, at y 4.
			GameObject nestEgg = Obj("NestEgg" + (i + 1), null, -1 + i, 4);
			Drawn(nestEgg, 0.8f, 1);
			nestEgg.AddComponent<HideEgg>();
		}
		Obj("Birds").tag = "bird";

		// The HUD and the screens.
		Transform ui = Obj("Canvas").transform;
		ui.gameObject.AddComponent<Canvas>();
		// These HUD pieces are built once and then handed to either the single-player screens or
		// Versus, depending on the scene.
		Text scoreText = Label("Score", ui);
		Image scoreBg = Picture("ScoreBg", ui);
		Image hudBg = Picture("HudBg", ui);
		Image timeBar = Picture("TimeBar", ui);
		Text eggsLeft = Label("EggsLeft", ui);
		Text ballsLeft = Label("BallsLeft", ui);
		Button pauseButton = Obj("PauseButton", ui).AddComponent<Button>();

		MentorBirdController mentor = Obj("Mentor", null, 0, -1.5f).AddComponent<MentorBirdController>();
		mentor.mMentorAnimator = mentor.gameObject.AddComponent<Animator>();
		mentor.mAudioManager = audio;
		// The mentor text sits at (1, 1) relative to the mentor, which stands at (0, -1.5).
		mentor.mMentorText = Obj("MentorText", mentor.transform, 1, 1).AddComponent<TextMesh>();
		mentor.mGafClip = Clip("MentorBird", mentor.transform, 170);
		mentor.gameObject.AddComponent<MentorBirdPositionAdjust>().mGrassCamera = rig.mGrassCamera;

		LeaderBoardManager leaderBoard = Obj("LeaderBoard").AddComponent<LeaderBoardManager>();
		AdvertisementManager ads = Obj("Ads").AddComponent<AdvertisementManager>();

		// The catapult, with its magazine, string, hint line and aim ray.
		GameObject catapult = Obj("Catapult", null, 0, -3.5f);
		SpriteRenderer catapultSprite = Drawn(catapult, 2, 2);
		MagazineController magazine = catapult.AddComponent<MagazineController>();
		CataPultController catapultController = catapult.AddComponent<CataPultController>();
		// Both the catapult and its HintLine child carry a LineRenderer. Show lists each one under
		// its own object name once it is enabled and has a width and points.
		catapult.AddComponent<LineRenderer>();
		catapult.AddComponent<RaycastCatapult>();
		catapult.AddComponent<CircleCollider2D>().radius = 0.8f;
		// A local y of 0.45 puts the ball rest at world (0, -3.05).
		catapultController.mBallInitialEmpty = Obj("BallRest", catapult.transform, 0, 0.45f);
		catapultController.mCatapultHolder = Obj("Pouch", catapult.transform);
		Drawn(catapultController.mCatapultHolder, 0.4f, 0.3f);
		catapultController.mCatapultRenderer = catapultSprite;
		GameObject hint = Obj("HintLine", catapult.transform);
		hint.AddComponent<LineRenderer>();
		catapultController.hintLineController = hint.AddComponent<HintLineController>();
		catapultController.stretch = 1.5f;
		catapultController.elasticity = 500;
		catapultController.minDistanceThrow = 0.3f;
		// This is the --touch flag, passed through Register.
		catapultController.isMobileDevice = touchInput;
		magazine.mMagazineBackground = Obj("MagazineBg", null);
		magazine.mAdditionalAmmoCountText = Label("MoreShots", ui);
		magazine.mAdditionalAmmoCountBG = Picture("MoreShotsBg", ui);
		magazine.mBallTransform = Obj("Balls").transform;
		// Seven separate ball prefabs, one for each field, numbered 1 to 7.
		magazine.mBallPrefab1 = Ball(1);
		magazine.mBallPrefab2 = Ball(2);
		magazine.mBallPrefab3 = Ball(3);
		magazine.mBallPrefab4 = Ball(4);
		magazine.mBallPrefab5 = Ball(5);
		magazine.mBallPrefab6 = Ball(6);
		magazine.mBallPrefab7 = Ball(7);
		GameObject slot = new GameObject("BallSlot");
		Drawn(slot, 0.7f, 0.7f);
		magazine.mBallBackground = Engine.Prefab(slot);

		// The level, after the pool, the magazine and the catapult.
		LevelManager level = cam.AddComponent<LevelManager>();
		level.isMultiPlayer = multi;
		audio.mLevelManager = level;
		rig.mLevelManager = level;
		level.mScoreText = scoreText;
		level.mEggRemainingText = eggsLeft;
		level.mBallRemainingText = ballsLeft;
		level.mScoreBg = scoreBg;
		level.mBgFull = hudBg;
		level.timeProgressbarImage = timeBar;
		// The score bubble is turned into a prefab. Its TextMesh is linked to its controller
		// before the copy is made.
		GameObject scoreBubble = new GameObject("ScoreText");
		ScoreTextController bubble = scoreBubble.AddComponent<ScoreTextController>();
		bubble.mTextMesh = scoreBubble.AddComponent<TextMesh>();
		level.mScoreTextPrefab = Engine.Prefab(scoreBubble);
		level.mScoreTextTransform = Obj("ScoreTexts").transform;
		level.mMagazineController = magazine;
		level.mCataPultController = catapultController;
		level.mRecyclePool = pool;
		level.mMentorBirdController = mentor;
		level.mLeaderBoardManager = leaderBoard;
		PopupTextController popup = Obj("Popup", ui).AddComponent<PopupTextController>();
		popup.animPopup = popup.gameObject.AddComponent<Animator>();
		level.mPopupTextController = popup;

		Transform eggs = Obj("Eggs").transform;
		// Only scene 1 gets the single-player drop controller and its screens. Scene 3 gets the
		// network egg prefabs and the versus screens instead.
		if (!multi) {
			EggDropController drop = cam.AddComponent<EggDropController>();
			drop.mEggTransform = eggs;
			drop.mWhiteEggPrefab = WhiteEgg(eggLayer, false);
			drop.mGoldenEggPrefab = GoldenEgg(eggLayer, false);
			// The catapult's position is copied as a value now, so the fire egg aims at (0, -3.5).
			drop.mBurningEggPrefab = FireEgg(eggLayer, catapult.transform.position);
			SinglePlayerScreens(ui, level, audio, ads, pauseButton, eggsLeft, ballsLeft, timeBar);
		} else {
			Versus(ui, level, audio, eggLayer, pauseButton, timeBar, rig);
		}

		// The burn controller is added after either branch, so both scenes get it, and the level
		// is linked to it.
		CatapultBurnController burn = catapult.AddComponent<CatapultBurnController>();
		burn.mCatapultController = catapultController;
		burn.mMaterialCatapult = new Material { name = "Catapult" };
		burn.mSmokeParticle = Obj("Smoke", catapult.transform).AddComponent<ParticleSystem>();
		level.mCatapultBurnController = burn;
	}

	static void SinglePlayerScreens(Transform ui, LevelManager level, AudioManager audio, AdvertisementManager ads, Button pauseButton, Text eggsLeft, Text ballsLeft, Image timeBar)
	{
		// The pause button, the egg and ball counts and the time bar are the HUD objects built in
		// Play, so these controllers write into the same objects as the level.
		ButtonController buttons = Obj("Buttons", ui).AddComponent<ButtonController>();
		level.mButtonController = buttons;
		buttons.mAudioManager = audio;
		buttons.mPauseMenuCanvas = Obj("PauseMenu", ui).AddComponent<Canvas>();
		buttons.mPauseMenuCanvas.gameObject.AddComponent<Animator>();
		buttons.mPause = pauseButton;
		buttons.mRemainingImage = Picture("EggIcon", ui);
		buttons.mRemainingText = eggsLeft;
		buttons.mRemainingBallText = ballsLeft;
		buttons.progressBarPower = timeBar;

		GameoverAnimationController gameOver = Obj("GameOverScreen", ui).AddComponent<GameoverAnimationController>();
		Transform g = gameOver.transform;
		buttons.mGameoverAnimationController = gameOver;
		// One Animator serves as both the buttons' animGameOver and the game-over screen's own
		// animator.
		buttons.animGameOver = gameOver.mAnimator = gameOver.gameObject.AddComponent<Animator>();
		gameOver.mScoreClip = Clip("ScoreCount", g, 51);
		gameOver.mHighScoreClip = Clip("HighScoreCount", g, 51);
		// The buttons and the game-over screen share the same score and high-score labels.
		buttons.mGameOverScore = gameOver.mScoreVal = Label("GameOverScore", g);
		buttons.mGameOverHighScore = gameOver.mHighScoreVal = Label("GameOverHighScore", g);
		gameOver.mGoldenEggCountVal = Label("GameOverGoldenEggs", g);
		gameOver.mHighestLevelVal = Label("GameOverLevel", g);
		gameOver.mStar1 = Picture("Star1", g);
		gameOver.mStar2 = Picture("Star2", g);
		gameOver.mStar3 = Picture("Star3", g);
		gameOver.mAudioManager = audio;
		gameOver.mAdvertisementManager = ads;
		Obj("Stars", g).AddComponent<StarAudioPlayerScript>().mAudioManager = audio;

		LevelUpAnimationController levelUp = Obj("LevelUpScreen", ui).AddComponent<LevelUpAnimationController>();
		Transform l = levelUp.transform;
		buttons.mLevelUpAnimationController = levelUp;
		levelUp.mAnimator = levelUp.gameObject.AddComponent<Animator>();
		levelUp.mScoreClip = Clip("LevelScoreCount", l, 51);
		levelUp.mTimeClip = Clip("TimeBonusCount", l, 51);
		levelUp.mTotalClip = Clip("TotalCount", l, 51);
		levelUp.mLevelText = Label("LevelNumber", l);
		levelUp.mScoreVal = Label("LevelScore", l);
		levelUp.mTimeBonusVal = Label("TimeBonus", l);
		levelUp.mTotalScoreVal = Label("LevelTotal", l);
		levelUp.mGoldenEggCountVal = Label("LevelGoldenEggs", l);
		levelUp.mAudioManager = audio;
		levelUp.mAdvertisementManager = ads;

		ReviveScreenController revive = Obj("ReviveScreen", ui).AddComponent<ReviveScreenController>();
		level.mReviveScreenController = revive;
		revive.timerText = Label("ReviveTimer", revive.transform);
		revive.mGoldenEggCount = Label("ReviveEggs", revive.transform);
		revive.mAnimator = revive.gameObject.AddComponent<Animator>();
		// The revive screen is the only screen here that gets references to the level and the
		// buttons.
		revive.mEggReductionClip = Clip("EggReduction", revive.transform, 15);
		revive.mLevelManager = level;
		revive.mAudioManager = audio;
		revive.mButtonController = buttons;
		revive.mAdvertisementManager = ads;
	}

	static GameObject Ball(int n)
	{
		var ball = new GameObject("Ball" + n);
		ball.tag = "ball";
		Drawn(ball, 0.6f, 0.6f);
		Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
		// A kinematic body with gravity scale 0 is not pulled by gravity. The collider radius of
		// 0.3 is half the 0.6 sprite.
		body.bodyType = RigidbodyType2D.Kinematic;
		body.gravityScale = 0;
		ball.AddComponent<CircleCollider2D>().radius = 0.3f;
		ball.AddComponent<TrailRenderer>();
		ball.AddComponent<BallController>();
		return Engine.Prefab(ball);
	}

	/// <summary>An egg's common parts: the holder, the egg child on layer "egg", its splash.</summary>
	static GameObject Egg(string holderName, string eggName, int eggLayer, out GameObject splash)
	{
		// The egg is returned, not the holder. Callers make the prefab from egg.transform.parent
		// so that the holder, with its network parts, becomes the prefab root.
		var holder = new GameObject(holderName);
		GameObject egg = Obj(eggName, holder.transform);
		egg.layer = eggLayer;
		Drawn(egg, 0.8f, 1);
		egg.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		// A radius of 0.4 is half the egg sprite's 0.8 width.
		egg.AddComponent<CircleCollider2D>().radius = 0.4f;
		egg.AddComponent<TargetHitDetect>();
		// The splash starts inactive, with a 20-frame clip.
		splash = Obj("Splash", egg.transform, 0, 0, false);
		splash.AddComponent<GAFMovieClip>().totalFrames = 20;
		return egg;
	}

	static GameObject WhiteEgg(int eggLayer, bool multi)
	{
		// The holder's name depends on multi, so the single and network prefabs get different
		// names. Versus registers the network ones under those names.
		GameObject egg = Egg(multi ? "NetworkWhiteEgg" : "WhiteEgg", "egg01", eggLayer, out GameObject splash);
		WhiteEggController white = egg.AddComponent<WhiteEggController>();
		white.mEggSplash = splash;
		if (multi) {
			// The RPC component sits on the holder and is given references to the controller and
			// hit detector on the egg child.
			RPCWhiteEgg rpc = NetworkEgg<RPCWhiteEgg>(egg);
			rpc.mWhiteEggController = white;
			rpc.mTargetHitDetect = egg.GetComponent<TargetHitDetect>();
			rpc.mPlayerTargetImageSprites = markers;
			rpc.targetCircle = TargetCircle(egg);
			egg.AddComponent<EggCollisionDetectWhiteEgg>().mRPCWhiteEgg = rpc;
			egg.AddComponent<RecycleWhiteEggMultiplayer>().mRPCWhiteEgg = rpc;
		}
		return Engine.Prefab(egg.transform.parent.gameObject);
	}

	static GameObject GoldenEgg(int eggLayer, bool multi)
	{
		GameObject egg = Egg(multi ? "NetworkGoldenEgg" : "GoldenEgg", "goldenegg01", eggLayer, out GameObject splash);
		GoldenEggController golden = egg.AddComponent<GoldenEggController>();
		golden.mEggSplash = splash;
		golden.isSingleHit = true;
		// The normal sprite is the one Drawn created, named goldenegg01. The two cracked sprites
		// are separate objects with their own names.
		golden.eggNormal = egg.GetComponent<SpriteRenderer>().sprite;
		golden.eggCrack = new Sprite("goldenegg_cracked", 0.8f, 1);
		golden.eggCrackNormal = new Sprite("goldenegg_crack", 0.8f, 1);
		// Each call builds two new bird prefabs, so the single and network golden eggs do not
		// share them.
		golden.mBirdAnimPrefab = Bird("BirdFly");
		golden.mBirdAnimCrackPrefab = Bird("CrackBirdFly");
		if (multi) {
			RPCGoldenEgg rpc = NetworkEgg<RPCGoldenEgg>(egg);
			rpc.mGoldenEggController = golden;
			rpc.mTargetHitDetect = egg.GetComponent<TargetHitDetect>();
			rpc.mPlayerTargetImageSprites = markers;
			rpc.targetCircle = TargetCircle(egg);
			egg.AddComponent<EggCollisionDetectGoldenEgg>().mRPCGoldenEgg = rpc;
			egg.AddComponent<RecycleGoldenEggMultiplayer>().mRPCGoldenEgg = rpc;
		}
		return Engine.Prefab(egg.transform.parent.gameObject);
	}

	static GameObject Bird(string name)
	{
		var bird = new GameObject(name);
		BirdsFlyController fly = bird.AddComponent<BirdsFlyController>();
		fly.mAnimForState1 = Obj("Hatch", bird.transform);
		// Hatch starts active and Fly starts inactive.
		fly.mAnimForState2 = Obj("Fly", bird.transform, 0, 0, false);
		return Engine.Prefab(bird);
	}

	static GameObject FireEgg(int eggLayer, Vector3 target)
	{
		// The fire egg has no holder and is a single object tagged fire_egg. It is on the egg
		// layer, so Show lists it like the other eggs.
		var egg = new GameObject("FireEgg");
		egg.tag = "fire_egg";
		egg.layer = eggLayer;
		Drawn(egg, 0.8f, 1);
		egg.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		egg.AddComponent<CircleCollider2D>().radius = 0.4f;
		egg.AddComponent<TargetHitDetect>();
		FireEggController fire = egg.AddComponent<FireEggController>();
		fire.fireBallTargetPosition = target;
		fire.mainParticleSystem = Obj("Flames", egg.transform);
		fire.mainParticleSystem.AddComponent<ParticleSystem>();
		fire.mParticleSplash = Obj("Burst", egg.transform, 0, 0, false).AddComponent<ParticleSystem>();
		return Engine.Prefab(egg);
	}
}
