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
		Assert.Matches("textmesh MentorText: You have \\d+ shots and  \\d+ eggs to target", host.Show());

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
		host.Frames(60 * 12);
		GameObject[] falling = Play.Eggs("egg01").Concat(Play.Eggs("goldenegg01")).ToArray();
		Assert.True(falling.Length >= 3, "eggs fall at the level's rate");
		Assert.All(falling, e => Assert.True(Camera.main.WorldToViewportPoint(e.transform.position).y < 1.02f));
		GameObject first = falling.OrderBy(e => e.transform.position.y).First();
		host.Until(() => !first.activeSelf, 15);
		host.Until(() => first.activeSelf, 30);
		Assert.True(first.transform.position.y > 5, "the pooled egg drops again from the top");
		host.Until(() => GameObject.FindGameObjectWithTag("fire_egg") != null, 70);
	}

	[Fact]
	public void MouseDragPullsTheStringMarksTheEggAndReleaseLaunchesAndReloads()
	{
		Host host = Play.SinglePlayer();
		host.Until(() => Play.Eggs("egg01").Length > 0 && Play.Eggs("egg01")[0].transform.position.y < 3, 20);
		GameObject egg = Play.Eggs("egg01")[0];
		string before = host.Show();
		host.Aim(egg.transform.position);
		var catapult = Play.Find<CataPultController>();
		Assert.True(catapult.isDraggingCatapult());
		Assert.True(egg.GetComponent<TargetHitDetect>().getIsTargeting());
		HintLineController hint = catapult.hintLineController;
		Assert.True(hint.isHintLineShowing());
		Assert.Equal(12, hint.GetComponent<LineRenderer>().positionCount);
		host.Run("mouse up");
		host.Frames(2);
		Assert.False(catapult.isDraggingCatapult());
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<BallController>(), b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE);
		string after = host.Show();
		Assert.Contains("text MoreShots: +35", before);
		Assert.Contains("text MoreShots: +34", after);
		Assert.Contains("audio: CatapultPull", after.Replace("WhiteEggBlast ", ""));
	}

	[Fact]
	public void TouchDragAimsAndReleaseLaunches()
	{
		Host host = Play.SinglePlayer(touch: true);
		host.Until(() => Play.Target("egg01") != null, 20);
		host.Shoot(Play.Target("egg01"), touch: true);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<BallController>(), b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE);
		host.Frames(60);
		Assert.Contains("text Score: 1/1", host.Show());
	}

	[Fact]
	public void HitsScoreBurstEggsFreeBirdsAndBringPraise()
	{
		Host host = Play.SinglePlayer();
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
		Assert.True(white.GetComponent<WhiteEggController>().mEggSplash.activeSelf);

		host.Until(() => Play.Target("goldenegg01") != null);
		host.Shoot(Play.Target("goldenegg01"));
		host.Frames(60);
		screen = host.Show();
		Assert.Contains("text Score: 11/11", screen);
		Assert.Contains("textmesh ScoreText(Clone): +10", screen);
		Assert.Matches("textmesh MentorText: (Excellent!|Great shot!|You're a master!|Perfect!)", screen);
		Assert.NotNull(Play.Find<BirdsFlyController>());
	}
}
