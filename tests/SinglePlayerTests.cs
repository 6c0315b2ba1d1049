/*
 * Plays single-player sessions through the scripted Host, from the menu intro through scoring,
 * level-up, game over and pause. Each test checks the Show dump together with component fields,
 * PlayerPrefs, Time and audio state. Play.Start begins at the menu, while Play.SinglePlayer is
 * used where the test begins in play. Until waits on a condition up to a limit, and Frames
 * advances a fixed number of frames. Expected strings are compared as Show prints them, so
 * spacing, including the doubled space in the mentor line, must match exactly.
 */
using System.Linq;
using GAF.Core;
using UnityEngine;
using Xunit;

public class SinglePlayerTests
{
	static GameManager.GAMESTATE State { get { return Play.State; } }

	[Fact]
	public void IntroShowsTheTextOnceBringsTheCamerasDownAndReachesStart()
	{
		// Starting from the menu enters BIRD_INCOMING with the intro text visible and the egg
		// camera raised to y 10. The text hides within 4, the bird-incoming clip plays, and at
		// START the camera is back at y 0.
		Host host = Play.Start();
		host.Run("click SceneLoader.startGame");
		host.Frames(2);
		Assert.Equal(GameManager.GAMESTATE.BIRD_INCOMING, State);
		var rig = Play.Find<StartAnimCameraController>();
		Assert.True(rig.mIntroTextMovieClip.gameObject.activeSelf);
		Assert.Equal(10, rig.mEggCamera.transform.position.y, 3);
		host.Until(() => !rig.mIntroTextMovieClip.gameObject.activeSelf, 4);
		Assert.True(rig.mBirdIncomingMovieClip.gameObject.activeSelf);
		host.Until(() => State == GameManager.GAMESTATE.START, 10);
		Assert.Equal(0, rig.mEggCamera.transform.position.y, 3);
		// The regex keeps the two spaces before the egg count exactly as the mentor text shows
		// them.
		Assert.Matches("textmesh MentorText: You have \\d+ shots and  \\d+ eggs to target", host.Show());

		// Going to the menu and starting again must skip the intro text and go straight to the
		// bird-incoming clip, so the text is shown only once.
		host.Run("click ButtonController.showMainMenu");
		host.Frames(1);
		host.Run("click SceneLoader.startGame");
		host.Frames(2);
		rig = Play.Find<StartAnimCameraController>();
		Assert.False(rig.mIntroTextMovieClip.gameObject.activeSelf);
		Assert.True(rig.mBirdIncomingMovieClip.gameObject.activeSelf);
	}

	[Fact]
	public void EggsDropLeaveTheScreenAndComeBackFromThePool()
	{
		Host host = Play.SinglePlayer();
		// Drops records the spawns over 60 * 12 frames. The check passes only if some egg was
		// dropped left of an egg already on the left.
		Assert.True(Play.DroppedLeftOfALeftEgg(host.Drops(60 * 12)), "either side with room takes the next egg");
		GameObject[] falling = Play.Eggs("egg01").Concat(Play.Eggs("goldenegg01")).ToArray();
		Assert.True(falling.Length >= 3, "eggs fall at the level's rate");
		// No falling egg may sit higher than 1.02 of the viewport, so eggs enter at or just above
		// the top edge.
		Assert.All(falling, e => Assert.True(Camera.main.WorldToViewportPoint(e.transform.position).y < 1.02f));
		// The lowest egg leaves first. It must go inactive, come back active and start again above
		// y 5, showing it is reused from the pool.
		GameObject first = falling.OrderBy(e => e.transform.position.y).First();
		host.Until(() => !first.activeSelf, 15);
		host.Until(() => first.activeSelf, 30);
		Assert.True(first.transform.position.y > 5, "the pooled egg drops again from the top");
		// A fire_egg tagged object must appear within 70.
		host.Until(() => GameObject.FindGameObjectWithTag("fire_egg") != null, 70);
	}

	[Fact]
	public void MouseDragPullsTheStringMarksTheEggAndReleaseLaunchesAndReloads()
	{
		Host host = Play.SinglePlayer();
		// Waits for a white egg below y 3 so the aim point is within reach of the drag.
		host.Until(() => Play.Eggs("egg01").Length > 0 && Play.Eggs("egg01")[0].transform.position.y < 3, 20);
		GameObject egg = Play.Eggs("egg01")[0];
		string before = host.Show();
		// Aim holds a drag toward the egg. The dump then lists the catapult string between fixed
		// pixel ends, plus a hint line.
		host.Aim(egg.transform.position);
		string dragging = host.Show();
		Assert.Contains("line Catapult: 610 146 to 672 146", dragging);
		Assert.Matches("line HintLine: \\d+ \\d+ to \\d+ \\d+", dragging);
		// The hint line entry taken during the drag must not appear in the earlier dump.
		Assert.DoesNotContain(dragging.Split('\n').First(l => l.StartsWith("line HintLine")), before);
		var catapult = Play.Find<CataPultController>();
		Assert.True(catapult.isDraggingCatapult());
		// The aimed egg reports being targeted while the drag lasts, and the hint line is drawn
		// with 12 points.
		Assert.True(egg.GetComponent<TargetHitDetect>().getIsTargeting());
		HintLineController hint = catapult.hintLineController;
		Assert.True(hint.isHintLineShowing());
		Assert.Equal(12, hint.GetComponent<LineRenderer>().positionCount);
		// Releasing ends the drag, makes a ball ACTIVE and takes one shot off the counter, from 35
		// to 34.
		host.Run("mouse up");
		host.Frames(2);
		Assert.False(catapult.isDraggingCatapult());
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<BallController>(), b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE);
		string after = host.Show();
		Assert.Contains("text MoreShots: +35", before);
		Assert.Contains("text MoreShots: +34", after);
		// Any WhiteEggBlast entry is cut from the dump first, so CatapultPull can match right
		// after the audio prefix.
		Assert.Contains("audio: CatapultPull", after.Replace("WhiteEggBlast ", ""));
	}

	[Fact]
	public void TouchDragAimsAndReleaseLaunches()
	{
		// touch: true has the session take touch input instead of the mouse.
		Host host = Play.SinglePlayer(touch: true);
		host.Until(() => Play.Target("egg01") != null, 20);
		// A first finger held away from the catapult lifts as a second one lands on it to drag.
		host.Run("touch began 100 600");
		host.Frames(1);
		host.Run("touch ended 100 600");
		// finger: 1 performs the drag with the second finger, after the first one has lifted at
		// 100 600.
		host.Shoot(Play.Target("egg01"), touch: true, finger: 1);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<BallController>(), b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE);
		host.Frames(60);
		// One white egg hit gives Score 1/1.
		Assert.Contains("text Score: 1/1", host.Show());
	}

	[Fact]
	public void HitsScoreBurstEggsFreeBirdsAndBringPraise()
	{
		Host host = Play.SinglePlayer();
		// 60 * 7 frames pass first, so that a white egg and later a golden egg come within range.
		host.Frames(60 * 7);
		host.Until(() => Play.Target("egg01") != null);
		GameObject white = Play.Target("egg01");
		int eggsLeft = int.Parse(Play.Find<LevelManager>().mEggRemainingText.text);
		host.Shoot(white);
		host.Frames(60);
		string screen = host.Show();
		Assert.Contains("text Score: 1/1", screen);
		Assert.Contains("textmesh ScoreText(Clone): +1", screen);
		Assert.Contains("text EggsLeft: " + (eggsLeft - 1), screen);
		// The burst shows as the egg's splash object becoming active.
		Assert.True(white.GetComponent<WhiteEggController>().mEggSplash.activeSelf);

		host.Until(() => Play.Target("goldenegg01") != null);
		host.Shoot(Play.Target("goldenegg01"));
		host.Frames(60);
		screen = host.Show();
		// The golden egg adds 10 for a total of 11. The mentor picks one of four praise lines, and
		// a BirdsFlyController appears.
		Assert.Contains("text Score: 11/11", screen);
		Assert.Contains("textmesh ScoreText(Clone): +10", screen);
		Assert.Matches("textmesh MentorText: (Excellent!|Great shot!|You're a master!|Perfect!)", screen);
		Assert.NotNull(Play.Find<BirdsFlyController>());
	}

	[Fact]
	public void BurningEggBurstsWhenShotAndBurnsTheCatapultWhenNot()
	{
		Host host = Play.SinglePlayer();
		// Waits up to 70 for a fire egg, then until it falls below y 3, and throws at it.
		host.Until(() => GameObject.FindGameObjectWithTag("fire_egg") != null, 70);
		GameObject fire = GameObject.FindGameObjectWithTag("fire_egg");
		host.Until(() => fire.transform.position.y < 3, 5);
		host.Throw(fire.transform.position);
		host.Frames(40);
		// A hit marks the egg used and shows its particle splash. The egg then deactivates while
		// play stays in START.
		Assert.True(fire.GetComponent<FireEggController>().isUsedEgg);
		Assert.True(fire.GetComponent<FireEggController>().mParticleSplash.gameObject.activeSelf);
		host.Until(() => !fire.activeSelf, 3);
		Assert.Equal(GameManager.GAMESTATE.START, State);

		// The next unused fire egg is left unshot. The catapult material's _Progress dropping
		// below 1 marks the burn starting, still during START.
		host.Until(() => UnityEngine.Object.FindObjectsOfType<FireEggController>().Any(f => !f.isUsedEgg), 90);
		var burn = Play.Find<CatapultBurnController>();
		host.Until(() => burn.mMaterialCatapult.GetFloat("_Progress") < 1, 20);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		// Within 3 more the burn ends the game: _Progress reaches 0, the catapult holder is hidden
		// and the revive screen is offered.
		host.Until(() => State == GameManager.GAMESTATE.GAMEOVER, 3);
		Assert.Equal(0, burn.mMaterialCatapult.GetFloat("_Progress"));
		Assert.False(burn.mCatapultController.mCatapultHolder.activeSelf);
		Assert.Contains("animator ReviveScreen: show_revive", host.Show());
	}

	[Fact]
	public void EveryEggHitInTimeLevelsUpWithTheTimeBonusAndStars()
	{
		Host host = Play.SinglePlayer();
		LevelManager level = Play.Find<LevelManager>();
		// ShootEveryEgg clears the level, which leaves the game in PAUSE. The total is captured
		// before the level-up screen adds anything.
		host.ShootEveryEgg();
		Assert.Equal(GameManager.GAMESTATE.PAUSE, State);
		int total = level.getScore();
		// Time is still frozen at 130 frames. After 130 more, the level-up screen shows level 01,
		// a star share, the time bonus, the total and the LevelUp sound.
		host.Frames(130);
		Assert.Equal(0, Time.timeScale);
		host.Frames(130);
		string screen = host.Show();
		Assert.Contains("text LevelNumber: 01", screen);
		// star_perct must print as 0 followed by decimals, so the share lies between 0 and 1.
		Assert.Matches("animator LevelUpScreen: show_level_up star_perct=0[.]\\d+", screen);
		int timeBonus = int.Parse(level.GetComponent<LevelManager>().mButtonController.mLevelUpAnimationController.mTimeBonusVal.text);
		Assert.True(timeBonus > 0);
		Assert.Contains("text LevelTotal: " + total, screen);
		Assert.Matches("audio: .*LevelUp", screen);

		// Closing level-up resumes play at level 2 with timeScale 1 and a new mentor line.
		host.Run("click ButtonController.hideLevelUp");
		host.Frames(2);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Equal(2, level.getCurrentLevel());
		Assert.Equal(1, Time.timeScale);
		Assert.Matches("textmesh MentorText: You have \\d+ shots and  \\d+ eggs to target", host.Show());
	}

	[Fact]
	public void GameOverOffersReviveThenShowsScoresSavesStatisticsAndRestarts()
	{
		Host host = Play.SinglePlayer();
		LevelManager level = Play.Find<LevelManager>();
		host.Until(() => Play.Target("egg01") != null);
		host.Shoot(Play.Target("egg01"));
		while (State == GameManager.GAMESTATE.START) host.Throw(new Vector3(-8, -1, 0));
		Assert.Equal(GameManager.GAMESTATE.GAMEOVER, State);
		Assert.Equal(0, Time.timeScale);
		host.Frames(30);
		// After 30 frames the revive countdown reads 00:14.
		Assert.Contains("text ReviveTimer: 00:14", host.Show());
		// With 12 golden eggs the revive spends five, leaving 7, and time runs again.
		PlayerPrefs.SetInt("golden_egg_available", 12);
		host.Run("click ReviveScreenController.spendGoldenEggButton");
		host.Frames(40);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Equal(7, PlayerPrefs.GetInt("golden_egg_available"));
		Assert.Equal(1, Time.timeScale);

		// ShootBurningEgg runs on each check, so burning eggs are handled while waiting up to 140
		// for the next game over.
		host.Until(() => host.ShootBurningEgg() && State == GameManager.GAMESTATE.GAMEOVER, 140);
		host.Until(() => host.Show().Contains("animator GameOverScreen: show_gameover"), 20);
		string screen = host.Show();
		// This game over goes on to the final screen with high score and one star, plus the power
		// popup.
		Assert.Contains("animator GameOverScreen: show_gameover show_highscore show_star_1", screen);
		Assert.Contains("animator Popup: show_gameover_power", screen);
		host.Frames(130);
		screen = host.Show();
		// Scores print with two digits. 4 must be saved as both high score and last score and
		// posted to the Play Games leaderboard.
		Assert.Contains("text GameOverScore: 04", screen);
		Assert.Contains("text GameOverHighScore: 04", screen);
		Assert.Equal(4, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(4, PlayerPrefs.GetInt("last_score"));
		Assert.Equal(4, GooglePlayGames.PlayGamesPlatform.Instance.scores["LEADERBOARD_HIGHSCORE_ID"]);

		// The extra-eggs button gives five back, raising 7 to 12, and the screen shows 05.
		host.Run("click GameoverAnimationController.addExtraEggsButton");
		host.Frames(1);
		Assert.Equal(12, PlayerPrefs.GetInt("golden_egg_available"));
		Assert.Contains("text GameOverGoldenEggs: 05", host.Show());

		// Restart clears the score to 0 and counts a second play in total_play. The main menu is
		// scene 0.
		host.Run("click ButtonController.restartFromGameover");
		host.Frames(2);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Equal(0, level.getScore());
		Assert.Equal(2, PlayerPrefs.GetInt("total_play"));
		host.Run("click ButtonController.showMainMenu");
		host.Frames(1);
		Assert.Equal(0, Engine.scene);
	}

	[Fact]
	public void PauseFreezesResumesRestartsAndFollowsTheAppToTheBackground()
	{
		Host host = Play.SinglePlayer();
		var rig = Play.Find<StartAnimCameraController>();
		// A resume event during play leaves the state at START.
		host.Run("resume");
		Assert.Equal(GameManager.GAMESTATE.START, State);
		// Pausing must set PAUSE, timeScale 0, a disabled egg camera, the Paused mixer snapshot
		// and the pause menu. Time.time must not move over 60 frames.
		host.Run("click ButtonController.pauseGame");
		host.Frames(1);
		Assert.Equal(GameManager.GAMESTATE.PAUSE, State);
		Assert.Equal(0, Time.timeScale);
		Assert.False(rig.mEggCamera.enabled);
		Assert.Equal("Paused", UnityEngine.Audio.AudioMixerSnapshot.current.name);
		Assert.Contains("animator PauseMenu: show_pause", host.Show());
		Assert.Contains("camera EggCamera off", host.Show());
		float time = Time.time;
		host.Frames(60);
		Assert.Equal(time, Time.time);

		// startGame from the pause menu undoes each of these.
		host.Run("click ButtonController.startGame");
		host.Frames(1);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.True(rig.mEggCamera.enabled);
		Assert.Equal("Unpaused", UnityEngine.Audio.AudioMixerSnapshot.current.name);

		host.Until(() => Play.Target("egg01") != null);
		host.Shoot(Play.Target("egg01"));
		host.Frames(60);
		// A pause event pauses the game, and a later resume event does not unpause it. The reset
		// button then returns to START with the score at 0/0.
		host.Run("pause");
		Assert.Equal(GameManager.GAMESTATE.PAUSE, State);
		host.Run("resume");
		Assert.Equal(GameManager.GAMESTATE.PAUSE, State);
		host.Run("click ButtonController.resetGame");
		host.Frames(1);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Contains("text Score: 0/0", host.Show());
	}

	[Fact]
	public void ClockTicksNearTheEndAndTheSavedMuteIsApplied()
	{
		Host host = Play.Start();
		// audio_mute is set to 0 before starting, and AudioListener.pause must then be true.
		PlayerPrefs.SetInt("audio_mute", 0);
		host.Run("click SceneLoader.startGame");
		host.Until(() => State == GameManager.GAMESTATE.START, 20);
		Assert.True(AudioListener.pause);
		AudioManager audio = Play.Find<AudioManager>();
		Assert.False(audio.mTimerAudio.isPlaying);
		// The ticking timer sound starts only once more than 90% of the level time has passed, and
		// pausing stops it.
		host.Until(() => host.ShootBurningEgg() && audio.mTimerAudio.isPlaying, 140);
		Assert.True(Play.Find<LevelManager>().timerCompletePercent() > 0.9f);
		host.Run("click ButtonController.pauseGame");
		host.Frames(1);
		Assert.False(audio.mTimerAudio.isPlaying);
	}

	[Fact]
	public void SceneLifeMovesTheBackgroundBirdsAndEmbersHidesNestEggsAndPlacesTheMentor()
	{
		Host host = Play.Start();
		host.Run("click SceneLoader.startGame");
		host.Frames(2);
		// The hills and the ember position are captured during the intro, to be compared after
		// play starts.
		var hills = UnityEngine.Object.FindObjectsOfType<RecycleBackground>();
		Vector3 embers = Play.Find<FireParticleMotionController>().transform.position;
		// Three HideEgg objects exist during the intro and none remain at START.
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<HideEgg>().Length);
		host.Until(() => Play.Find<BirdHorizontalMovement>() != null, 4);
		host.Frames(1);
		Vector3 bird = Play.Find<BirdHorizontalMovement>().transform.position;
		// One frame after the bird appears it must be between x -2 and -1.9, and the mentor bird
		// must be at x -8.889 to two places.
		Assert.InRange(bird.x, -2, -1.9f);
		Assert.Equal(-8.889f, Play.Find<MentorBirdController>().transform.position.x, 2);
		host.Until(() => State == GameManager.GAMESTATE.START, 20);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<HideEgg>());
		// By START the bird has moved right and the embers have risen.
		Assert.True(Play.Find<BirdHorizontalMovement>().transform.position.x > bird.x);
		Assert.True(Play.Find<FireParticleMotionController>().transform.position.y > embers.y);
		// Once the first hill passes x 0, it must lie 20 units right of the second, so the pair
		// keeps a fixed spacing as it recycles.
		host.Until(() => hills[0].transform.position.x > 0, 60);
		Assert.Equal(hills[1].transform.position.x + 20, hills[0].transform.position.x, 2);

		// Clicking the star sound must put an entry containing Star in the dump.
		host.Run("click StarAudioPlayerScript.playStarAudio");
		Assert.Contains("Star", host.Show());
	}
}
