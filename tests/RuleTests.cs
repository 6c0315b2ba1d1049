/*
 * Tests game rules end to end through the scripted Host from Play.SinglePlayer. Each test drives
 * input with Run commands, advances play with Frames or Until, and checks the Show dump,
 * PlayerPrefs or scene objects. The rules covered are short pulls, combos, crack eggs, revive
 * payment and video outcomes, game-over stars, interstitial pacing and GameManager persistence
 * across scene loads. Eggs are moved by hand before shots, so each result depends only on the rule
 * being checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Shorthand so assertions can read the current game state as Play reports it.
	/// </summary>
	static GameManager.GAMESTATE State { get { return Play.State; } }

	[Fact]
	public void ShortPullsDoNotThrowAndOneFlightThroughTwoEggsIsACombo()
	{
		Host host = Play.SinglePlayer();
		// A drag of only a few pixels from the catapult point, once released, must not launch. No
		// ball may become ACTIVE and the shot counter must stay at +35.
		host.Run("mouse down 641 140");
		host.Frames(2);
		host.Run("mouse move 645 132");
		host.Frames(2);
		host.Run("mouse up");
		host.Frames(2);
		Assert.DoesNotContain(Object.FindObjectsOfType<BallController>(), b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE);
		Assert.Contains("text MoreShots: +35", host.Show());

		// Waits for two white eggs and stacks them 1.5 units apart at x -1, so one throw aimed
		// between them at y 0.5 crosses both.
		host.Until(() => Play.Eggs("egg01").Length >= 2);
		GameObject[] two = Play.Eggs("egg01").Take(2).ToArray();
		two[0].transform.position = new Vector3(-1, 0, 0);
		two[1].transform.position = new Vector3(-1, 1.5f, 0);
		// Eggs-left is read from the HUD before the throw, so the later check can expect exactly
		// two fewer.
		int eggsLeft = int.Parse(Play.Find<LevelManager>().mEggRemainingText.text);
		host.Throw(new Vector3(-1, 0.5f, 0));
		host.Frames(60);
		string screen = host.Show();
		// Two eggs in one flight must show COMBO x2 and bring the score to 10. That is more than
		// the two plain +1 hits seen in SinglePlayerTests would give.
		Assert.Contains("textmesh ScoreText(Clone): COMBO x2", screen);
		Assert.Contains("text Score: 10/10", screen);
		Assert.Contains("text EggsLeft: " + (eggsLeft - 2), screen);
	}

	[Fact]
	public void CrackEggsTakeTwoHitsAndScoreTwoAndAHalfTimes()
	{
		Host host = Play.SinglePlayer();
		LevelManager level = Play.Find<LevelManager>();
		// A threshold of 1 and a probability of 1 make crack golden eggs show up from the first
		// level.
		level.showCrackEggAfterLevel = 1;
		level.crackEggProbability = 1;
		// ShootBurningEgg is evaluated on every check, so fire eggs are dealt with during the
		// wait. Only a crack egg below y 2 ends the wait, so it is low enough to aim at.
		host.Until(() => host.ShootBurningEgg() && Play.Eggs("goldenegg01").Any(e => e.GetComponent<SpriteRenderer>().sprite.name == "goldenegg_crack" && e.transform.position.y < 2), 90);
		GameObject crack = Play.Eggs("goldenegg01").First(e => e.GetComponent<SpriteRenderer>().sprite.name == "goldenegg_crack");
		int score = level.getScore();
		for (int shot = 0; shot < 2; shot++) {
			// Before each shot the crack egg is parked at x 8 and every other egg is pushed to x
			// -8 at its own height, so the ball can hit nothing else.
			crack.transform.position = new Vector3(8, 1, 0);
			foreach (GameObject other in Play.Eggs("egg01").Concat(Play.Eggs("goldenegg01")).Where(e => e != crack)) other.transform.position = new Vector3(-8, other.transform.position.y, 0);
			host.Shoot(crack);
			host.Frames(40);
			// The first hit only swaps the sprite to goldenegg_cracked and leaves the score
			// unchanged. Points arrive on the second hit.
			if (shot == 0) Assert.Equal("goldenegg_cracked", crack.GetComponent<SpriteRenderer>().sprite.name);
			if (shot == 0) Assert.Equal(score, level.getScore());
		}
		// 25 is two and a half times the +10 a plain golden egg scores in SinglePlayerTests.
		Assert.Equal(score + 25, level.getScore());
	}

	[Fact]
	public void ReviveNeedsFiveEggsAndOnlyAFinishedOrFallbackVideoRevives()
	{
		Host host = Play.SinglePlayer();
		// Game over is forced directly. With only 3 golden eggs the spend button must do nothing:
		// state and egg count stay as they were.
		Play.Find<LevelManager>().showGameOver();
		PlayerPrefs.SetInt("golden_egg_available", 3);
		host.Run("click ReviveScreenController.spendGoldenEggButton");
		host.Frames(60);
		Assert.Equal(GameManager.GAMESTATE.GAMEOVER, State);
		Assert.Equal(3, PlayerPrefs.GetInt("golden_egg_available"));

		// A skipped video must leave the game over in place and keep the revive offer open.
		Advertisement.result = ShowResult.Skipped;
		host.Run("click ReviveScreenController.videoReviveButton");
		host.Frames(60);
		Assert.Equal(GameManager.GAMESTATE.GAMEOVER, State);
		Assert.Contains("animator ReviveScreen: show_revive", host.Show());

		// A failed video falls back to an AdColony ad, which the log records, and still revives:
		// state START with timeScale back at 1.
		Advertisement.result = ShowResult.Failed;
		host.Run("click ReviveScreenController.videoReviveButton");
		host.Frames(3);
		Assert.Contains("adcolony ad", Play.log.ToString());
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Equal(1, Time.timeScale);

		// Eggs spent in the countdown's last half second still revive.
		Play.Find<LevelManager>().showGameOver();
		// A fresh countdown is run 15 * 60 - 20 frames before five eggs are spent. They must still
		// revive, leave zero eggs and show no gameover animation.
		host.Frames(15 * 60 - 20);
		PlayerPrefs.SetInt("golden_egg_available", 5);
		host.Run("click ReviveScreenController.spendGoldenEggButton");
		host.Frames(240);
		Assert.Equal(GameManager.GAMESTATE.START, State);
		Assert.Equal(0, PlayerPrefs.GetInt("golden_egg_available"));
		Assert.DoesNotContain("show_gameover", host.Show());
	}

	[Fact]
	public void GameOverStarsFollowTheShareOfEggsHit()
	{
		Play.SinglePlayer();
		var screen = Play.Find<GameoverAnimationController>();
		// The hit shares 0.29 and 0.3 sit either side of 0.3, and 0.6 is the third value. Across
		// the three calls the animator must record exactly show_star_1 to show_star_3.
		screen.showGameoverAnimation(5, 0, 0.29f, false, 1);
		screen.showGameoverAnimation(5, 0, 0.3f, false, 1);
		screen.showGameoverAnimation(5, 0, 0.6f, false, 1);
		Assert.Equal(new[] { "show_star_1", "show_star_2", "show_star_3" }, screen.mAnimator.setParameters.Keys);
	}

	[Fact]
	public void InterstitialsWaitTheirIntervalInRealTimeEvenWhilePausedAndAreCachedAgain()
	{
		Host host = Play.SinglePlayer();
		var ads = Play.Find<AdvertisementManager>();
		// A request right after the session starts must not show an interstitial.
		ads.showStaticInsterstial();
		Assert.DoesNotContain("chartboost interstitial", Play.log.ToString());
		// Pausing stops scaled time, so waiting until unscaled time passes 121 shows that the
		// interval is counted in real time.
		host.Run("click ButtonController.pauseGame");
		host.Until(() => Time.unscaledTime > 121, 125);
		// Two back-to-back requests give exactly one interstitial: the first shows and the second
		// falls inside the new interval.
		ads.showStaticInsterstial();
		ads.showStaticInsterstial();
		Assert.Single(Play.log.ToString().Split('\n'), l => l.StartsWith("chartboost interstitial"));
		// After another 121 * 60 frames a further request shows a second interstitial, so an ad is
		// available again after one has been shown.
		host.Frames(121 * 60);
		ads.showStaticInsterstial();
		Assert.Equal(2, Play.log.ToString().Split('\n').Count(l => l.StartsWith("chartboost interstitial")));
	}

	[Fact]
	public void OneGameManagerOutlivesSceneLoads()
	{
		Host host = Play.SinglePlayer();
		// The instance is captured before going to the main menu and back into the game.
		// Afterwards the static instance must be the same object and the only GameManager present.
		GameManager first = GameManager.instance;
		host.Run("click ButtonController.showMainMenu");
		host.Frames(2);
		host.Run("click SceneLoader.startGame");
		host.Frames(2);
		Assert.Same(first, GameManager.instance);
		Assert.Single(Object.FindObjectsOfType<GameManager>());
	}
}
