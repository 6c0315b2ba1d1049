using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderBoardManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

		initializeLeaderBoardAndroid ();

	}

	public void leaderBoardButtonClicked() {
		showAndroidLeaderboard ();
	}

	public void initializeLeaderBoardiOS() {
	}

	public void initializeLeaderBoardAndroid() {
		PlayGamesPlatform.DebugLogEnabled = true;
		// Makes Play Games the Social platform, which the Social calls and the cast below depend
		// on.
		PlayGamesPlatform.Activate ();

		// Authenticate user:
		if (!Social.localUser.authenticated) {
			// Sign-in result is ignored; score reports made before sign-in finishes may not be
			// recorded.
			Social.localUser.Authenticate ((bool success) => {
			});
		}
	}

	/// <summary>
	/// Checks if user is authenticated. Otherwise it tries to connect and authenticate him. After that it shows android's leaderboard.
	/// </summary>
	private void showAndroidLeaderboard() {

		// Authenticate user:
		if (!Social.localUser.authenticated) {
			// Sign-in finishes later, so the leaderboard is shown once it has succeeded.
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					((PlayGamesPlatform)Social.Active).ShowLeaderboardUI ();
				}
			});
		}
		else {
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI ();
		}
	}

	private void showiOSLeaderboard() {
	}

	public void updateHighscoreLeaderBoard(int score) {
		// Reporting to the leaderboard whose id string is passed here; success is not checked.
		Social.ReportScore (score, "LEADERBOARD_HIGHSCORE_ID", (bool success) => {});
	}

	public void updateHighLevelLeaderBoard(int level) {
		Social.ReportScore (level, "LEADERBOARD_HIGHEST_LEVEL_ID", (bool success) => {});
	}

	public void updateHighGoldenEggLeaderBoard(int egg) {
		Social.ReportScore (egg, "LEADERBOARD_GOLDEN_EGG_ID", (bool success) => {});
	}

}
