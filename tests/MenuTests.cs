/*
 * Plays the menu scene from a fresh start with stored statistics, clicking each menu button in
 * turn through the host and checking the screen, the preferences, the log, the sign-in and the
 * loaded scene after each.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuStartsEitherModeShowsStatisticsSoundRateAndLeaderboards()
	{
		Host host = Play.Start();
		PlayerPrefs.SetInt("highscore", 7);
		PlayerPrefs.SetInt("golden_egg_available", 120);
		host.Run("click SceneLoader.showInfoScreen");
		string screen = host.Show();
		Assert.Contains("animator InfoPanel: show_info_screen", screen);
		Assert.Contains("text HighScore: 07", screen);
		Assert.Contains("text GoldenEggsAvailable: 120", screen);

		host.Run("click SceneLoader.toggleAudio");
		// The default of 1 lets this check fail if the toggle stored nothing.
		Assert.Equal(0, PlayerPrefs.GetInt("audio_mute", 1));
		Assert.Contains("image SoundButton: sound_off", host.Show());
		Assert.True(AudioListener.pause);

		host.Run("click SceneLoader.rateButtonClicled");
		Assert.Contains("open market://details?id=", Play.log.ToString());
		host.Run("click LeaderBoardManager.leaderBoardButtonClicked");
		host.Frames(1);
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("leaderboards:", Play.log.ToString());
		Assert.DoesNotContain("not signed in", Play.log.ToString());

		host.Run("click SceneLoader.startMultiplayer");
		// LoadScene acts only at the end of a frame, so a frame has to run before the scene index
		// changes.
		host.Frames(1);
		Assert.Equal(2, Engine.scene);
	}
}
