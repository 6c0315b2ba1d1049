/*
 * Runs the rounds of a game in which balls are thrown at falling eggs. It builds each level's
 * settings from a difficulty curve, passes them to the magazine, catapult and egg-drop
 * controllers, keeps the score and a per-frame countdown, and decides when a level is won or the
 * game is over. Update runs the timer and checks these end conditions only while GameManager's
 * state is START. showLevelUp and showGameOver switch that state first, so each end screen starts
 * once. Multiplayer uses one fixed level and also ends when fewer than two Photon players remain.
 * Totals, best results and golden egg balances are kept in PlayerPrefs and sent to leaderboards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour{

	/// <summary>
	/// Rebuilt in Start as a curve from 0 at level 0 to 1 at maxDifficultyLevel, so any Inspector
	/// value is replaced. Every difficulty-based lerp below reads it through
	/// getDifficultyFromLevel.
	/// </summary>
	public AnimationCurve mDifficultyLevel;

	public Text mScoreText;
	public Text mEggRemainingText;
	public Text mBallRemainingText;
	public Image mScoreBg;
	public Image mBgFull;
	public Image timeProgressbarImage;

	public GameObject mScoreTextPrefab;
	public Transform mScoreTextTransform;

	public MagazineController mMagazineController;
	public CataPultController mCataPultController;
	/// <summary>
	/// Only the controller that matches isMultiPlayer is fetched in Start, and the other stays
	/// null, so every call on them is guarded by isMultiPlayer.
	/// </summary>
	private EggDropController mEggDropController;
	private EggDropControllerMultiplayer mEggDropControllerMultiplayer;
	public ButtonController mButtonController;
	public ButtonControllerMultiplayer mButtonControllerMultiplayer;
	public CatapultBurnController mCatapultBurnController;

	public RecyclePool mRecyclePool;
	public PopupTextController mPopupTextController;
	public MentorBirdController mMentorBirdController;
	public RoomManagerMultiplayer mRoomManagerMultiplayer;
	public ReviveScreenController mReviveScreenController;
	public LeaderBoardManager mLeaderBoardManager;

	/// <summary>
	/// score is the whole run's total, and levelScore restarts at each level; the HUD shows them as
	/// "level/total".
	/// </summary>
	private int score;
	private int levelScore;
	private int eggHit;
	/// <summary>
	/// goldenEggCount spans the run, while levelGoldenEggCount restarts each level and is what
	/// saveHighScore adds to the stored balances.
	/// </summary>
	private int goldenEggCount;
	private int levelGoldenEggCount;
	private int whiteEggCount;
	private LevelObject mLevelObject;

	public float gameStartDelay = 1.0f;

	private float timeCurrent;
	private float timeLeft;
	private float timeTotalSec;
	public  bool isMultiPlayer;

	public int timeBonusMultiplier = 10;
	public int maxDifficultyLevel = 100;
	public int showBurningEggAfterLevel = 1;
	public int maximumBurningEggInALevel = 5;
	public int minimumBurningEggInALevel = 1;
	public int showCrackEggAfterLevel = 10;
	public float crackEggProbability = 0.1f;

	/// <summary>
	/// Time.time of the last progress bar redraw; showTimer uses it to redraw at most every half
	/// second.
	/// </summary>
	private float lastPowerUpdate;

	private int currentLevel = 1;

	private float goldenEggFallingProbability = 0.3f;
	private float whiteEggFallingProbability = 0.7f;

	/// <summary>
	/// Bounds for the random base level length in seconds, before the grace time that
	/// loadLevelObject adds.
	/// </summary>
	private float minimumLevelTime = 40;
	private float maximumLevelTime = 70;
	private int ballGraceEachLevel = 15;

	private float minimumEggFallingSpeed = 0.5f;
	private float maximumEggFallingSpeed = 2.0f;

	private int maximumEggtoBreakInLevel=100;
	private int minimumEggtoBreakInLevel=50;

	private int ballUsedInLevel;
	private int reviveShownTimes = 0;

	//All the text that pops up when egg is hit
	private string[] hitTexts= new string[] {
			"Excellent!","Great shot!","You're a master!","Perfect!"
		};

	private void Start() {


		mDifficultyLevel = new AnimationCurve(
		new Keyframe(0, 0),
		new Keyframe(maxDifficultyLevel, 1));

		// Clamp keeps levels past maxDifficultyLevel at difficulty 1 instead of wrapping.
		mDifficultyLevel.postWrapMode = WrapMode.Clamp; 

		if (isMultiPlayer) {
			mEggDropControllerMultiplayer = GetComponent<EggDropControllerMultiplayer> ();
		} else {
			mEggDropController = GetComponent<EggDropController> ();
		}
		// resetGame must run after the egg-drop controller is fetched, because setLevelData calls
		// setSpeed on it.
		resetGame ();
		gameStartDelay = 1.0f;
		timeProgressbarImage.enabled = false;
		// The burning egg loop only runs in single player, since it calls mEggDropController,
		// which is null in multiplayer.
		if(!isMultiPlayer)
			StartCoroutine (dropBurningEgg ());
	}

	/// <summary>
	/// Adds to both the run and level totals, then refreshes the score text and, in single player,
	/// the eggs-left and balls-left counters.
	/// </summary>
	void increamentDisplayScore(int increamentBy){
		score += increamentBy;
		levelScore += increamentBy;
		mScoreText.text = levelScore.ToString () + "/" + score.ToString ();
		if (!isMultiPlayer) {
			mEggRemainingText.text = (mLevelObject.numEggs - eggHit).ToString ();
			mBallRemainingText.text = (mLevelObject.numberOfBalls - mCataPultController.getTotalBallsThrown ()).ToString ();
		}
	}

	public int getScore(){
		return score;
	}

	public void resetGame(){

		if (!isMultiPlayer) {
			PlayerPrefs.SetInt (GameManager.instance.TOTAL_PLAY_KEY, PlayerPrefs.GetInt (GameManager.instance.TOTAL_PLAY_KEY, 0) + 1);
		} else {
			PlayerPrefs.SetInt (GameManager.instance.GROUP_PLAY_KEY, PlayerPrefs.GetInt (GameManager.instance.GROUP_PLAY_KEY, 0) + 1);
			// The 10-egg entry fee, paid by every player when its match starts.
			PlayerPrefs.SetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY)-10);
		}

		currentLevel = 1;
		gameStartDelay = 0;

		// currentLevel is set to 1 first because loadLevelObject reads the difficulty for it, and
		// setLevelData reads the mLevelObject that loadLevelObject builds.
		loadLevelObject ();
		setLevelData ();
		score = 0;
		levelScore = 0;
		eggHit = 0;
		goldenEggCount = 0;
		levelGoldenEggCount = 0;
		whiteEggCount = 0;
		reviveShownTimes = 0;

		mScoreText.text = levelScore.ToString () + "/" + score.ToString ();
		if (!isMultiPlayer) {
			mEggRemainingText.text = (mLevelObject.numEggs - eggHit).ToString ();
			mBallRemainingText.text = (mLevelObject.numberOfBalls - mCataPultController.getTotalBallsThrown ()).ToString ();
		}
		timeCurrent = 0;
		timeLeft = 0;
		if(!isMultiPlayer)
			mMentorBirdController.showLevelUpText (mLevelObject.numberOfBalls, mLevelObject.numEggs);
	}

	/// <summary>
	/// Per-level count, reset in setLevelData; checkLevelComplete ends the game once it equals the
	/// level's numberOfBalls.
	/// </summary>
	public void incrementBallUsed(){
		ballUsedInLevel++;
	}

	private void setLevelData(){
		mMagazineController.setTotalBallCount (mLevelObject.numberOfBalls);
		mMagazineController.resetBalls ();
		mCataPultController.resetCatapult ();
		ballUsedInLevel = 0;
		if (!isMultiPlayer) {
			mCatapultBurnController.resetCatapult ();
		}
		if (!isMultiPlayer) {
			mEggDropController.setSpeed (mLevelObject.eggFallingSpeed);
		} else {
			mEggDropControllerMultiplayer.setSpeed (mLevelObject.eggFallingSpeed);
		}
		setTotalTime (mLevelObject.time);
	}

	/// <summary>
	/// The score parameter hides the score field, so the amount added is the value passed in.
	/// eggHit rises for every egg type, but only white and golden eggs add points and a score
	/// bubble. Golden eggs always show praise text, and other eggs show it half the time.
	/// </summary>
	public void increaseScore(GameManager.EGG_TYPE mEggType,int score, Vector3 position){

		if (mEggType == GameManager.EGG_TYPE.GOLDEN_EGG) {
			mMentorBirdController.showMentorText (hitTexts [Random.Range (0, hitTexts.Length)]);

		} 
		else if (Random.value > 0.5f) {
			// Eggs Hit text
			mMentorBirdController.showMentorText (hitTexts [Random.Range (0, hitTexts.Length)]);
		}

		// EGG text
		eggHit++;
		if (mEggType == GameManager.EGG_TYPE.WHITE_EGG) {
			increamentDisplayScore (score);
			displayEggScoreTextBubble (score, position);
			whiteEggCount++;
		} else if (mEggType == GameManager.EGG_TYPE.GOLDEN_EGG) {
			increamentDisplayScore (score);
			displayEggScoreTextBubble (score, position);
			goldenEggCount++;
			levelGoldenEggCount++;
		}
	}

	/// <summary>
	/// Takes a bubble from the pool or creates one under mScoreTextTransform, then rewrites its
	/// text only when it differs from the new "+score".
	/// </summary>
	void displayEggScoreTextBubble(int score,Vector3 position){
		GameObject scoreTextObj = mRecyclePool.getScoreTextFromPool ();
		if (scoreTextObj == null) {
			scoreTextObj = Instantiate (mScoreTextPrefab, mScoreTextTransform, false) as GameObject;
		}

		scoreTextObj.transform.position = position;
		ScoreTextController scoreTextController = scoreTextObj.GetComponent<ScoreTextController> ();
		if (!scoreTextController.getTextMesh ().text.Equals ("+" + score.ToString ())) {
			scoreTextController.getTextMesh ().text = "+" + score.ToString ();
		}
	}

	public void displayMultipleHitTextBubble(int score,int hitCount){
		GameObject scoreTextObj = mRecyclePool.getScoreTextFromPool ();
		if (scoreTextObj == null) {
			scoreTextObj = Instantiate (mScoreTextPrefab, mScoreTextTransform, false) as GameObject;
		}
		// Combo bubbles always appear at (-1.5, -3, 0) rather than at an egg.
		scoreTextObj.transform.position = (Vector3.zero + Vector3.left *1.5f + Vector3.down * 3.0f);
		ScoreTextController scoreTextController = scoreTextObj.GetComponent<ScoreTextController> ();
		scoreTextController.getTextMesh().color = new Color (0.45f, 50.0f / 255.0f, 59.0f/ 255.0f,1.0f);
		scoreTextController.getTextMesh ().text = "COMBO x" + hitCount.ToString ();
		// The score is multiplied by the hit count, so a combo of 3 at 10 points adds 30; eggHit
		// does not rise, as each egg was counted when it burst.
		increamentDisplayScore (score * hitCount);
	}

	/// <summary>
	/// Lerps from 2.0 down to 0.5 as difficulty goes from 0 to 1. loadLevelObject uses the result
	/// as seconds per egg, dividing the level time by it.
	/// </summary>
	private float getEggFallingSpeed(){
		float difficultyLevel = getDifficultyFromLevel (currentLevel);
		return Mathf.Lerp (maximumEggFallingSpeed, minimumEggFallingSpeed, difficultyLevel);
	}

	/// <summary>
	/// Truncated lerp from 50 eggs at difficulty 0 to 100 at difficulty 1.
	/// </summary>
	private int getTotalEggToBreak(){
		float difficultyLevel = getDifficultyFromLevel(currentLevel);
		return (int)Mathf.Lerp (minimumEggtoBreakInLevel, maximumEggtoBreakInLevel, difficultyLevel);
	}

	/// <summary>
	/// Adds spare balls to the egg count, from a share of 0.6 plus grace down to 0.1. For example,
	/// 20 eggs with grace 0.3 at difficulty 0 gives 0.9*20+20 = 38 balls, and 20 eggs at difficulty
	/// 1 gives 22.
	/// </summary>
	private int getTotalBalls(int totalEgg, float grace){
		return (int)((Mathf.Lerp (0.6f+grace, 0.1f, getDifficultyFromLevel(currentLevel)) * totalEgg) + totalEgg);
	}

	/// <summary>
	/// Uniform random length from 40 up to 70 seconds.
	/// </summary>
	private float totalLevelTime(){
		return minimumLevelTime + Random.value * (maximumLevelTime - minimumLevelTime);
	}

	private void loadLevelObject(){
		if (isMultiPlayer) {
			// Every multiplayer match uses 200 seconds, 10 eggs, 70 balls and a speed of 3.0.
			LevelObject mLevelObjectMultiplayer = new LevelObject ("VS", 200, 10, 70, 3.0f, "", GameManager.LEVEL_MODE.MULTIPLAYER);
			this.mLevelObject = mLevelObjectMultiplayer;
			return;
		}

		// Levels 1 and 2 get 0.3 of grace, which slows the eggs and adds balls and time.
		float grace = (currentLevel < 3) ? 0.3f : 0;

		float eggFallingSpeed = (getEggFallingSpeed()+grace);
		float timeCurrentTotal = totalLevelTime ();
		// For example, at level 1 the difficulty is near 0, so the speed is about 2.3. A random
		// time of 46 seconds then gives 20 eggs and about 0.8*46 = 36.8 seconds of grace, so the
		// level lasts about 82.8 seconds and has 38 balls.
		float numEggsTotal = timeCurrentTotal / eggFallingSpeed;
		float graceTime = Mathf.Lerp(0.5f+grace,0, getDifficultyFromLevel(currentLevel)) * timeCurrentTotal;

		LevelObject mLevelObject = new LevelObject ("SINGLE PLAYER", timeCurrentTotal+graceTime, (int)numEggsTotal, getTotalBalls((int)numEggsTotal,grace), eggFallingSpeed, "", GameManager.LEVEL_MODE.DONTMISS);
		this.mLevelObject = mLevelObject;
	}

	/// <summary>
	/// Sets the countdown length that Update and dropBurningEgg read. It can differ from
	/// mLevelObject.time once burning eggs extend it.
	/// </summary>
	public void setTotalTime(float tm){
		timeTotalSec = tm;
	}

	private void Update() {
		if(GameManager.instance.mCurrentState == GameManager.GAMESTATE.START){
			timeCurrent += Time.deltaTime;
			// timeLeft can go below zero, and checkLevelComplete treats zero or less as time up.
			timeLeft = timeTotalSec - timeCurrent;

			showTimer ();

			// The HUD is switched on only once per START phase, when the score text is found
			// disabled.
			if (!mScoreText.enabled) {	//Showing HUD layer
				mScoreText.enabled = true;
				mScoreBg.enabled = true;
				mBgFull.enabled = true;
				if (!isMultiPlayer) {
					mButtonController.showScoreHudLayer ();
				} else {
					mButtonControllerMultiplayer.showScoreHudLayer ();
				}
			}

			checkLevelComplete();
			// Level-up applies only to single player; multiplayer ends only through
			// checkLevelComplete.
			if(!isMultiPlayer)
				checkForLevelUp ();

			updateBallRemainingText ();

		}
		else{	//Hiding Score HUD layer 
			mScoreText.enabled = false;
			mScoreBg.enabled = false;
			mBgFull.enabled = false;
			if (!isMultiPlayer) {
				mButtonController.hideScoreHudLayer ();
			} else {
				mButtonControllerMultiplayer.hideScoreHudLayer ();
			}
		}
	}

	/// <summary>
	/// The PAUSE check stops a second level-up screen from starting while one is showing.
	/// </summary>
	public void showLevelUp(){
		if (GameManager.instance.mCurrentState != GameManager.GAMESTATE.PAUSE) {
			GameManager.instance.mCurrentState = GameManager.GAMESTATE.PAUSE;
			StartCoroutine (showLevelUpScreen ());
		}
	}

	/// <summary>
	/// Rebuilds the current level with a new random time while keeping the run's score and golden
	/// egg total; incrementLevel does the same after moving up one level.
	/// </summary>
	public void reloadLevel(){
		levelScore = 0;
		levelGoldenEggCount = 0;
		loadLevelObject ();
		setLevelData ();
		timeCurrent = 0;
		timeLeft = 0;

		eggHit = 0;
		mScoreText.text = levelScore.ToString () + "/" + score.ToString ();
		if (!isMultiPlayer) {
			mEggRemainingText.text = (mLevelObject.numEggs - eggHit).ToString ();
			mBallRemainingText.text = (mLevelObject.numberOfBalls-mCataPultController.getTotalBallsThrown()).ToString ();
		}
		if(!isMultiPlayer)
			mMentorBirdController.showLevelUpText (mLevelObject.numberOfBalls, mLevelObject.numEggs);
	}

	public void incrementLevel(){
		currentLevel++;
		levelScore = 0;
		levelGoldenEggCount = 0;
		loadLevelObject ();
		setLevelData ();
		timeCurrent = 0;
		timeLeft = 0;

		eggHit = 0;
		mScoreText.text = levelScore.ToString () + "/" + score.ToString ();
		if (!isMultiPlayer) {
			mEggRemainingText.text = (mLevelObject.numEggs - eggHit).ToString ();
			mBallRemainingText.text = (mLevelObject.numberOfBalls - mCataPultController.getTotalBallsThrown ()).ToString ();
		}
		if(!isMultiPlayer)
			mMentorBirdController.showLevelUpText (mLevelObject.numberOfBalls, mLevelObject.numEggs);
	}

	private void checkForLevelUp(){
		// The level is won once the eggs hit reach the level's egg count with time still left.
		if (eggHit >= mLevelObject.numEggs && timeLeft > 0) {
			showLevelUp();
		}
	}

	IEnumerator showLevelUpScreen(){
		mCataPultController.resetBallPositionCatapult ();

		mButtonController.hideScoreHudLayer ();
		// The time bonus is added to the run score before saving. For example, 18.4 seconds left
		// gives 18*10 = 180 points.
		score += (int)timeLeft * timeBonusMultiplier;
		saveHighScore ();
		yield return new WaitForSeconds (2.0f);
			float minTimeTotalEgg = mLevelObject.numEggs * mLevelObject.eggFallingSpeed;
			// Share of the spare time still left. For example, 20 eggs at 2.3 seconds need 46
			// seconds; with a level time of 82.8, 18.4 seconds left of the 36.8 spare gives 0.5,
			// which the level-up screen uses for its stars.
			float strikerate = timeLeft / (mLevelObject.time - minTimeTotalEgg);
			mButtonController.showLevelUp (levelScore, levelGoldenEggCount, strikerate, currentLevel, (int)timeLeft * timeBonusMultiplier);

	}

	private void checkLevelComplete(){
		if (!isMultiPlayer) {
			if (timeLeft <= 0 || ballUsedInLevel == mLevelObject.numberOfBalls) {
				showGameOver ();
			} 
		} 
		else { //for multiplayer, check for existing player count - if zero, stop game
			// && binds tighter than ||, so the time check applies only when the level time is
			// nonzero, while running out of balls or players ends the match on its own.
			if (mLevelObject.time != 0 && timeLeft <= 0 || ballUsedInLevel == mLevelObject.numberOfBalls || PhotonNetwork.playerList.Length < 2) {
				showGameOver ();
			}
		}
	}

	public void showGameOver(){
		// The state check makes this run once per game over. In single player, the first two game
		// overs show the revive screen, and only the third goes to the real game-over screen.
		if (GameManager.instance.mCurrentState != GameManager.GAMESTATE.GAMEOVER) {
			GameManager.instance.mCurrentState = GameManager.GAMESTATE.GAMEOVER;
			if (!isMultiPlayer) {
				if (reviveShownTimes >= 2) {
					startGameOverCoroutine ();
				} else {
					mReviveScreenController.showReviveScreen ();
					reviveShownTimes++;
				}
			} else {
				mCataPultController.resetBallPositionCatapult ();
				mRoomManagerMultiplayer.gameOverMultiplayer ();
				mRoomManagerMultiplayer.checkGameOverForEveryPlayer ();
			}
		}
	}

	public void startGameOverCoroutine(){
		StartCoroutine (waitForDelay ());
	}

	/// <summary>
	/// Shows why the game ended, hides the HUD and parks the ball, then waits 3 seconds before the
	/// result screen.
	/// </summary>
	IEnumerator waitForDelay(){
		if (!isMultiPlayer) {
			if (timeLeft <= 0) {
				mPopupTextController.showGameOverPower ();
			} else if (ballUsedInLevel == mLevelObject.numberOfBalls) {
				mPopupTextController.showGameOverBall ();
			}
		}
		if (!isMultiPlayer) {
			mButtonController.hideScoreHudLayer ();
		}
		mCataPultController.resetBallPositionCatapult ();
		yield return new WaitForSeconds (3.0f);
		if (!isMultiPlayer) {
			// Read before saveHighScore, which would raise the stored best to this score and hide
			// that it is new.
			bool isNewHighScore = ((PlayerPrefs.GetInt (GameManager.instance.HIGHSCORE_KEY, 0) < score) ? true : false); 
			// Time left at game over earns no bonus; only a level up does.
			timeLeft = 0;
			saveHighScore (); 
			// The egg ratio is eggs hit over the level's egg count; for example, 15 of 20 gives
			// 0.75.
			mButtonController.showGameOver (score, PlayerPrefs.GetInt (GameManager.instance.HIGHSCORE_KEY, 0), (float)eggHit / (float)mLevelObject.numEggs, goldenEggCount, isNewHighScore, currentLevel);
		}
	}

	/// <summary>
	/// Stores the best score and run golden egg count as maxima. It adds the level's golden eggs to
	/// both the lifetime and spendable balances and adds levelScore plus the time bonus to the
	/// stored total score. It runs at level-up and at game over.
	/// </summary>
	public void saveHighScore(){
		PlayerPrefs.SetInt (GameManager.instance.HIGHSCORE_KEY, Mathf.Max( PlayerPrefs.GetInt (GameManager.instance.HIGHSCORE_KEY, 0),score));
		PlayerPrefs.SetInt (GameManager.instance.HIGHEST_CHICK_EGG_SCORE_KEY,Mathf.Max(PlayerPrefs.GetInt (GameManager.instance.HIGHEST_CHICK_EGG_SCORE_KEY, 0),goldenEggCount));
		PlayerPrefs.SetInt (GameManager.instance.GOLDENEGG_KEY, PlayerPrefs.GetInt (GameManager.instance.GOLDENEGG_KEY, 0) + levelGoldenEggCount);
		PlayerPrefs.SetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, 0) + levelGoldenEggCount);
		int scoreEarned = levelScore + ((int)timeLeft * timeBonusMultiplier);
		PlayerPrefs.SetInt (GameManager.instance.TOTAL_SCORE_KEY, PlayerPrefs.GetInt (GameManager.instance.TOTAL_SCORE_KEY, 0) + scoreEarned);
		PlayerPrefs.SetInt (GameManager.instance.HIGHEST_LEVEL_KEY, Mathf.Max (PlayerPrefs.GetInt (GameManager.instance.HIGHEST_LEVEL_KEY, 0), currentLevel));

		PlayerPrefs.SetInt (GameManager.instance.LAST_SCORE_KEY, score);

		mLeaderBoardManager.updateHighscoreLeaderBoard (PlayerPrefs.GetInt (GameManager.instance.HIGHSCORE_KEY, 0));
		mLeaderBoardManager.updateHighGoldenEggLeaderBoard (PlayerPrefs.GetInt (GameManager.instance.GOLDENEGG_KEY, 0));
		mLeaderBoardManager.updateHighLevelLeaderBoard (PlayerPrefs.GetInt (GameManager.instance.HIGHEST_LEVEL_KEY, 1));
	}

	private void showTimer(){
		if (!timeProgressbarImage.enabled) {
			timeProgressbarImage.enabled = true;
		}

		if (Time.time - lastPowerUpdate > 0.5f) {
			// InverseLerp clamps to 0..1, so the bar scale runs from 1 down to 0. For example, 20
			// of 80 seconds gone gives a scale of 0.75.
			float percentageComplete = Mathf.InverseLerp(0,mLevelObject.time,timeCurrent);
			timeProgressbarImage.rectTransform.localScale = new Vector3 (Mathf.Max (0, (1.0f - percentageComplete)), 1, 1);
			lastPowerUpdate = Time.time;
		}
	}

	void showTime(float tm){
		float timeLeft = Mathf.Clamp (tm,0,timeTotalSec);
	}

	string getTimeStringFromSec(float sec){
		// Anything over an hour returns "00:00". Otherwise, for example, 125 seconds gives
		// "02:05".
		if (sec > 60*60) {
			return "00:00";
		}
		int minute = (int)sec / 60;
		int second = (int)sec % 60;
		return string.Format("{0:00}",minute)+":"+string.Format("{0:00}",second);
	}

	public float getDifficultyFromLevel(int level){
		return mDifficultyLevel.Evaluate(level);
	}

	private void updateBallRemainingText(){
		if (isMultiPlayer) {
			return;
		}
		// Balls left are the level's ball count minus the catapult's thrown count, and the text is
		// written only when it changes.
		string text = (mLevelObject.numberOfBalls - mCataPultController.getTotalBallsThrown ()).ToString ();
		if (!mBallRemainingText.text.Equals (text)) {
			mBallRemainingText.text = text;
		}
	}

	private IEnumerator dropBurningEgg(){
		// Between 1 and 5 burning eggs, by difficulty. The wait splits the countdown evenly; for
		// example, 2 eggs in 90 seconds means one every 30 seconds.
		int burningEggCount = (int)Mathf.Lerp (minimumBurningEggInALevel, maximumBurningEggInALevel, getDifficultyFromLevel (currentLevel));
		yield return new WaitForSeconds (timeTotalSec / (burningEggCount + 1));
		if (currentLevel >= showBurningEggAfterLevel) {
			mEggDropController.dropBurningEgg ();
			// Each burning egg adds one egg interval to the countdown. The coroutine then restarts
			// itself, so it keeps running for the life of this component.
			timeTotalSec += mLevelObject.eggFallingSpeed;
		}
		StartCoroutine (dropBurningEgg ());
	}

	public int getCurrentLevel(){
		return currentLevel;
	}

	public void gameStarted(){
		if(!isMultiPlayer)
			mMentorBirdController.showLevelUpText (mLevelObject.numberOfBalls,mLevelObject.numEggs);
	}

	public float timerCompletePercent(){
		// Fraction of the countdown used; it keeps rising past 1 after time runs out.
		return timeCurrent / timeTotalSec;
	}
}

/// <summary>
/// Plain settings for one level. The constructor takes the name, time, eggs, balls, speed,
/// objective and mode in that order, and it leaves selected false.
/// </summary>
[System.Serializable]
public class LevelObject
{
	public string levelName;
	public float time = float.PositiveInfinity;
	public int numEggs = 0;
	public int numberOfBalls = 0;
	public string objective = string.Empty;
	public float eggFallingSpeed = 1;
	public GameManager.LEVEL_MODE levelMode;
	public bool selected = false;

	public LevelObject(string levelName, float time, int numEggs, int numBalls, float eggFalingSpeed, string objective, GameManager.LEVEL_MODE mode){
		this.time = time;
		this.numEggs = numEggs;
		this.numberOfBalls = numBalls;
		this.eggFallingSpeed = eggFalingSpeed;
		this.objective = objective;
		this.levelMode = mode;
		this.levelName = levelName;
	}
}
