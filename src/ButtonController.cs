/*
 * Handles the in-game buttons and overlays: pause and resume, restart, main menu, game over, level
 * up, and leaving for the multiplayer scene. Gameplay freezes by setting the global Time.timeScale
 * to 0 whenever an overlay appears and back to 1 when play resumes. The code writes
 * GameManager.instance.mCurrentState so that other components can tell whether play is running.
 * Pausing saves the previous state in mLastState so resuming can restore it. The score HUD hides
 * while paused and comes back with play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{

	public Canvas mPauseMenuCanvas;

	public Button mPause;

	public Image mRemainingImage;
	public Text mRemainingText;
	public Text mRemainingBallText;

	public Text mGameOverScore;
	public Text mGameOverHighScore;

	public Image progressBarPower;

	public GameoverAnimationController mGameoverAnimationController;
	public LevelUpAnimationController mLevelUpAnimationController;

	/// <summary>
	/// Captured by pauseGame and restored by startGame, so it is only meaningful after a pause.
	/// </summary>
	private GameManager.GAMESTATE mLastState;

	private LevelManager mLevelManager;

	private Animator animPause;
	public Animator animGameOver;

	public AudioManager mAudioManager;
	
	
	// Use this for initialization
	void Start()
	{
		mLevelManager = Camera.main.GetComponent<LevelManager>();
		animPause = mPauseMenuCanvas.GetComponent<Animator>();
	}

	public void pauseGame()
	{
		mAudioManager.playButtonAudio();
		animPause.SetTrigger("show_pause");
		// The state is saved before it is overwritten with PAUSE; otherwise resuming would restore
		// PAUSE.
		mLastState = GameManager.instance.mCurrentState;
		hideScoreHudLayer();
		GameManager.instance.mCurrentState = GameManager.GAMESTATE.PAUSE;
		Time.timeScale = 0;
	}

	public void startGame()
	{
		mAudioManager.playButtonAudio();
		animPause.SetTrigger("hide_pause");
		showScoreHudLayer();
		GameManager.instance.mCurrentState = mLastState;
		Time.timeScale = 1;
	}

	public void resetGame()
	{
		mAudioManager.playButtonAudio();
		mLevelManager.resetGame();
		// Resuming goes through startGame, so the state saved at pause is restored rather than
		// forced to START.
		startGame();
	}

	public void showMainMenu()
	{
		mAudioManager.playButtonAudio();
		// timeScale is global, so it is reset before loading scene 0 to keep the menu from
		// starting frozen.
		Time.timeScale = 1;
		SceneManager.LoadScene(0);
	}

	public void showGameOver(int score,int highscore,float starPerct,int goldeneggcount,bool isNewHighscore,int level)
	{
		mAudioManager.playGameOverAudio();
		animGameOver.SetTrigger("show_gameover");
		mGameOverScore.text = score+"";
		mGameOverHighScore.text = highscore+"";
		mGameoverAnimationController.showGameoverAnimation(score,goldeneggcount,starPerct,isNewHighscore,level);
		Time.timeScale = 0;
	}

	public void restartFromGameover()
	{
		mAudioManager.playButtonAudio();
		animGameOver.SetBool("show_gameover",false);
		mLevelManager.resetGame();
		showScoreHudLayer();
		// No state was saved on the game-over path, so START is set directly.
		GameManager.instance.mCurrentState = GameManager.GAMESTATE.START;
		Time.timeScale = 1;
		mGameoverAnimationController.resetScreenGameOver();
	}

	public void showMultiPlayerScene(){
		// The Photon room is left before the multiplayer scene loads.
		PhotonNetwork.LeaveRoom();
		SceneManager.LoadScene(2);
	}

	public void showLevelUp(int score,int goldenEggCount,float percentStar,int level,int timeBonus){
		mAudioManager.playLevelUpSound();
		mLevelUpAnimationController.showLevelUp(score,goldenEggCount,percentStar,level,timeBonus);
		Time.timeScale = 0;
	}

	

	public void hideLevelUp(){
		mAudioManager.playButtonAudio();
		mLevelUpAnimationController.hideLevelUp();
		// The level advances only when the player dismisses the level-up screen, not when it
		// appears.
		mLevelManager.incrementLevel();
		mLevelUpAnimationController.pauseAudio();
		showScoreHudLayer();
		GameManager.instance.mCurrentState = GameManager.GAMESTATE.START;
		Time.timeScale = 1;
	}

	void OnApplicationPause(bool pause)
	{
		// The handler runs for both pause and resume, and with false at start, so only a pause
		// pauses; only when timeScale is 1, so mLastState is not overwritten while already paused,
		// at game over or at level up.
		if(pause && Time.timeScale==1 ){
			pauseGame();
		}
	}

	public void showScoreHudLayer()
	{
		mPause.enabled = true;
		mPause.transform.localScale = Vector3.one;
		mRemainingImage.enabled = true;
		mRemainingText.enabled = true;
		mRemainingBallText.enabled = true;
		progressBarPower.enabled = true;
	}

	public void hideScoreHudLayer()
	{
		mPause.enabled = false;
		// The scale is set to zero as well as disabling the Button, because disabling only stops
		// clicks and leaves the graphic visible.
		mPause.transform.localScale = Vector3.zero;
		mRemainingImage.enabled = false;
		mRemainingText.enabled = false;
		mRemainingBallText.enabled = false;
		progressBarPower.enabled = false;
	}


}
