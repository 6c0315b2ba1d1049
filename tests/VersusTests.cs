/*
 * Runs two-player versus flows over PhotonNetwork. Run commands such as join, leave, prop,
 * roomprop, rpc, spawn, drop, pause and resume act for the other players and the connection, and
 * PhotonServer.sent records what this client sends. Lobby, Match and Joined build the starting
 * points: Lobby for the menu, Match for the player who opened the room, and Joined for a player
 * entering a room someone else opened. The tests check the golden-egg fee and rewards in
 * PlayerPrefs, the scene number in Engine, room properties, and the ranking and game-over screens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VersusTests
{
	static GameManager.GAMESTATE State { get { return Play.State; } }

	/// <summary>From the menu into the lobby, connected, holding the given golden eggs.</summary>
	static Host Lobby(int eggs)
	{
		Host host = Play.Start();
		host.Frames(1);
		PlayerPrefs.SetInt("golden_egg_available", eggs);
		host.Run("click SceneLoader.startMultiplayer");
		// Waits up to 4 for the connection, then one more frame for the lobby menu to appear.
		host.Until(() => PhotonNetwork.connected, 4);
		host.Frames(1);
		return host;
	}

	/// <summary>Pays the fee, opens a room, lets Bob in and waits for the host's countdown to start the match.</summary>
	static Host Match()
	{
		// 20 golden eggs is enough for the room fee, unlike the empty balance at the start of the
		// lobby test.
		Host host = Lobby(20);
		host.Run("click Launcher.buttonJoinRandomRoom");
		host.Until(() => PhotonNetwork.room != null, 2);
		host.Run("join Bob");
		// After Bob joins, scene 3 loads. This client reaches START_ANIM_COMPLETE but moves to
		// START only once Bob's game_state property reports the same.
		host.Until(() => Engine.scene == 3, 16);
		host.Until(() => State == GameManager.GAMESTATE.START_ANIM_COMPLETE, 10);
		host.Run("prop Bob game_state START_ANIM_COMPLETE");
		host.Until(() => State == GameManager.GAMESTATE.START, 1);
		return host;
	}

	[Fact]
	public void LobbyNamesThePlayerTakesTheFeeOpensARoomListsPlayersAndStartsTheMatch()
	{
		Host host = Play.Start();
		host.Run("click SceneLoader.startMultiplayer");
		host.Frames(2);
		Assert.Contains("text Progress: Connecting to server...", host.Show());
		// The player is named G_ followed by five digits, and the saved id parses to a number from
		// 1 to 98.
		Assert.Matches("^G_\\d{5}$", PhotonNetwork.playerName);
		Assert.InRange(int.Parse(PlayerPrefs.GetString("player_id_multiplayer")), 1, 98);
		host.Until(() => PhotonNetwork.connected, 4);
		host.Frames(1);
		// The whole dump is compared: scene 2, the lobby menu and nothing else.
		Assert.Equal("scene 2  state BIRD_INCOMING  timeScale 1\nanimator VersusMenu: show_multiplayer_menu\n", host.Show());

		// Without enough golden eggs, joining opens the golden egg popup in place of the menu, and
		// hidePopup brings the menu back.
		host.Run("click Launcher.buttonJoinRandomRoom");
		Assert.Contains("animator GoldenEggPopup: show_golden_egg", host.Show());
		Assert.DoesNotContain("show_multiplayer_menu", host.Show());
		host.Run("click SceneManagerMultiplayer.hidePopup");
		Assert.Contains("animator VersusMenu: show_multiplayer_menu", host.Show());

		PlayerPrefs.SetInt("golden_egg_available", 25);
		// The second click comes before the room is joined. The egg_reduction animation and a
		// CoinReduction clip run, and by the time the match loads, 25 eggs have become 15.
		host.Run("click Launcher.buttonJoinRandomRoom");
		host.Run("click Launcher.buttonJoinRandomRoom");
		Assert.Contains("animator VersusMenu: egg_reduction show_multiplayer_menu", host.Show());
		Assert.Contains("CoinReduction", Play.Find<GAF.Core.GAFMovieClip>().name);
		host.Until(() => PhotonNetwork.room != null, 2);
		// The first player in is master client. The room line shows it open with ci and 1_c both
		// 0.
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Contains("room Room1 open, ci=0 1_c=0: 1 " + PhotonNetwork.playerName + " (you)", host.Show());
		Assert.Contains("animator PlayerList: show_cancel", host.Show());
		host.Run("join Bob");
		// After 6 * 60 frames with Bob in, the list names You and Bob with a red first icon. Scene
		// 3 then loads, the room is closed and np is 2.
		host.Frames(6 * 60);
		string screen = host.Show();
		Assert.Contains("text Player1: You", screen);
		Assert.Contains("text Player2: Bob", screen);
		Assert.Contains("image PlayerIcon1: red", screen);
		host.Until(() => Engine.scene == 3, 10);
		host.Frames(1);
		Assert.Equal(15, PlayerPrefs.GetInt("golden_egg_available"));
		Assert.False(PhotonNetwork.room.IsOpen);
		Assert.Equal(2, PhotonNetwork.room.CustomProperties["np"]);
	}

	[Fact]
	public void CancelLeavesTheRoomAndADroppedConnectionReconnects()
	{
		Host host = Lobby(20);
		host.Run("click Launcher.buttonJoinRandomRoom");
		host.Until(() => PhotonNetwork.room != null, 2);
		// Cancelling while waiting leaves the room and brings back the lobby menu.
		host.Run("click PlayerListCanvasController.buttonCancelFindingPlayer");
		host.Frames(1);
		Assert.Null(PhotonNetwork.room);
		Assert.DoesNotContain("show_cancel", host.Show());
		Assert.Contains("animator VersusMenu: show_multiplayer_menu", host.Show());

		// A dropped connection hides the menu behind a reconnect message until the client is
		// connected again.
		host.Run("drop");
		host.Frames(1);
		Assert.Contains("text Progress: Network error reconnecting...", host.Show());
		Assert.DoesNotContain("show_multiplayer_menu", host.Show());
		host.Until(() => PhotonNetwork.connected, 3);
		host.Frames(1);
		Assert.Contains("animator VersusMenu: show_multiplayer_menu", host.Show());
		Assert.DoesNotContain("Progress", host.Show());

		// Going to the main menu loads scene 0 and disconnects.
		host.Run("click GameManagerMultiplayer.buttonShowMainMenu");
		host.Frames(1);
		Assert.Equal(0, Engine.scene);
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void MatchDropsNetworkEggsSendsHitsAndMarksSyncsScoresAndEndsWithTheRanking()
	{
		Host host = Match();
		// As master, this client drops eggs and must pass the same side check as single player
		// over 60 * 8 frames.
		Assert.True(Play.DroppedLeftOfALeftEgg(host.Drops(60 * 8)), "either side with room takes the next egg");
		host.Until(() => Play.Target("egg01") != null || Play.Target("goldenegg01") != null, 20);
		GameObject egg = Play.Target("egg01") ?? Play.Target("goldenegg01");
		// Network eggs sit under a PhotonView parent, and its viewID prefixes every message sent
		// about that egg.
		int view = egg.transform.parent.GetComponent<PhotonView>().viewID;
		host.Aim(egg.transform.position);
		// Aiming sends setHitLabel 0 for a white egg or setHitText 0 for a golden one.
		Assert.Contains(view + " " + (egg.name == "egg01" ? "setHitLabel 0" : "setHitText 0"), PhotonServer.sent);
		host.Run("mouse up");
		host.Frames(60);
		// Releasing hits the egg and sends blastEgg for its view.
		Assert.Contains("sent " + view + " blastEgg", host.Show());
		int score = Play.Find<LevelManager>().getScore();
		Assert.True(score > 0);
		// After 130 frames the score is published as the player's score and this client ranks
		// first. When Bob's score goes 5 higher, the ranking flips within 61 frames.
		host.Frames(130);
		Assert.Equal(score, PhotonNetwork.player.GetScore());
		Assert.Contains("text Rank1: You  " + score.ToString("00"), host.Show());
		host.Run("prop Bob score " + (score + 5));
		host.Frames(61);
		Assert.Contains("text Rank1: Bob  " + (score + 5).ToString("00"), host.Show());
		// Bob's score is reset to 0 so this client wins when Bob leaves.
		host.Run("prop Bob score 0");

		// Bob leaving ends the match at once. Within 10 frames gameOverRPC is sent, Bob shows as
		// Offline, a win is counted and the golden eggs reach 40.
		host.Run("leave Bob");
		host.Frames(1);
		Assert.Equal(GameManager.GAMESTATE.GAMEOVER, State);
		host.Frames(10);
		Assert.Contains("1 gameOverRPC", PhotonServer.sent);
		string screen = host.Show();
		Assert.Contains("animator VersusGameOver: show_gameover", screen);
		Assert.Contains("text FinalName1: You", screen);
		Assert.Contains("text FinalName2: Offline", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("group_play_win"));
		Assert.Equal(40, PlayerPrefs.GetInt("golden_egg_available"));
		Assert.True(Play.Find<CanvasManagerMultiplayer>().mWinner.activeSelf);

		// Leaving after game over returns to lobby scene 2, outside any room and with timeScale 1.
		host.Run("click ButtonControllerMultiplayer.buttonLeaveRoomGameOver");
		host.Frames(2);
		Assert.Equal(2, Engine.scene);
		Assert.Null(PhotonNetwork.room);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>Joins the room that Alice opened with her colour, takes the next colour and follows her into the match.</summary>
	static Host Joined()
	{
		// The room is opened as Alice with ci 0 and 1_c 0 before this client joins, so she holds
		// colour 0.
		Host host = Lobby(20);
		host.Run("room Alice");
		host.Run("roomprop ci 0");
		host.Run("roomprop 1_c 0");
		host.Run("click Launcher.buttonJoinRandomRoom");
		host.Until(() => PhotonNetwork.room != null, 2);
		// This client is not master and gets ID 2. The room then shows ci=1 and 2_c=1, and the
		// second icon is blue.
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Equal(2, PhotonNetwork.player.ID);
		host.Until(() => host.Show().Contains("text Player2: You"), 6);
		string screen = host.Show();
		Assert.Contains("ci=1 1_c=0 2_c=1: 1 Alice, 2 " + PhotonNetwork.playerName + " (you)", screen);
		Assert.Contains("text Player2: You", screen);
		Assert.Contains("image PlayerIcon2: blue", screen);
		// The match scene is loaded with the load command.
		host.Run("load 3");
		host.Frames(1);
		Assert.Equal(3, Engine.scene);
		return host;
	}

	[Fact]
	public void AJoinedPlayerWaitsForTheOthersDropsNoEggsAndReceivesTheGameOver()
	{
		Host host = Joined();
		// As in Match, START follows only after Alice reports START_ANIM_COMPLETE.
		host.Until(() => State == GameManager.GAMESTATE.START_ANIM_COMPLETE, 10);
		host.Run("prop Alice game_state START_ANIM_COMPLETE");
		host.Until(() => State == GameManager.GAMESTATE.START, 1);
		// Over 300 frames no egg with view 1001 appears, so this client drops none. The test then
		// spawns one itself.
		host.Frames(300);
		Assert.DoesNotContain("view 1001", host.Show());
		host.Run("spawn NetworkWhiteEgg 900 500");
		host.Frames(1);
		// Hitting the spawned egg sends blastEgg for 1001 and scores 1.
		host.Shoot(Play.Eggs("egg01").Single());
		host.Frames(60);
		Assert.Contains("sent 1001 blastEgg", host.Show());
		Assert.Equal(1, Play.Find<LevelManager>().getScore());

		// With Alice at 12 and gameOverRPC received, Alice ranks first, no win is counted and the
		// golden eggs drop to 10.
		host.Run("prop Alice score 12");
		host.Run("rpc 1 gameOverRPC");
		string screen = host.Show();
		Assert.Contains("text FinalName1: Alice", screen);
		Assert.Contains("text FinalName2: You", screen);
		Assert.True(Play.Find<CanvasManagerMultiplayer>().mGameOverObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("group_play_win"));
		Assert.Equal(10, PlayerPrefs.GetInt("golden_egg_available"));
	}

	[Fact]
	public void ADroppedConnectionInTheMatchCountsDownBackToTheLobby()
	{
		Host host = Joined();
		// After resume the client is still connected. gameOverRPC then stops time.
		host.Frames(60);
		host.Run("resume");
		host.Frames(1);
		Assert.True(PhotonNetwork.connected);
		host.Run("rpc 1 gameOverRPC");
		Assert.Equal(0, Time.timeScale);
		// A pause event shows a disconnect countdown from 5 that drops by one over 61 frames. The
		// client then returns to scene 2 and reconnects.
		host.Run("pause");
		host.Frames(1);
		Assert.Contains("text LeaveText: Disconnected 5", host.Show());
		host.Frames(61);
		Assert.Contains("text LeaveText: Disconnected 4", host.Show());
		host.Until(() => Engine.scene == 2, 6);
		host.Until(() => PhotonNetwork.connected, 3);
	}

	[Fact]
	public void OthersMarkersTurnOnTheirEggsAndTheirHitsBurstEggsWithoutScoring()
	{
		Host host = Match();
		host.Until(() => Play.Eggs("egg01").Length > 0, 20);
		GameObject egg = Play.Eggs("egg01")[0];
		var rpc = egg.transform.parent.GetComponent<RPCWhiteEgg>();
		int view = rpc.GetComponent<PhotonView>().viewID;
		// setHitLabel 5 from another player turns on a blue marker, whose circle angle lies
		// between 300 and 330 degrees after 30 frames. setHitLabel -1 hides it.
		host.Run("rpc " + view + " setHitLabel 5");
		host.Frames(30);
		Assert.Contains("marker blue_marker on view " + view, host.Show());
		Assert.InRange(rpc.targetCircle.transform.eulerAngles.z, 300, 330);
		host.Run("rpc " + view + " setHitLabel -1");
		Assert.False(rpc.targetCircle.gameObject.activeSelf);
		// An incoming blastEgg bursts the egg but leaves the local score at 0.
		host.Run("rpc " + view + " blastEgg");
		Assert.True(egg.GetComponent<WhiteEggController>().mEggSplash.activeSelf);
		Assert.Equal(0, Play.Find<LevelManager>().getScore());
	}

	[Fact]
	public void TheHostWaitsForEveryPlayersTimeOutBeforeSendingGameOver()
	{
		Host host = Match();
		// The match runs to game over within 201. The master marks its own game_state GAMEOVER but
		// sends gameOverRPC only after Bob reports GAMEOVER too.
		host.Until(() => State == GameManager.GAMESTATE.GAMEOVER, 201);
		host.Frames(30);
		Assert.DoesNotContain("1 gameOverRPC", PhotonServer.sent);
		Assert.Equal("GAMEOVER", PhotonNetwork.player.CustomProperties["game_state"]);
		host.Run("prop Bob game_state GAMEOVER");
		host.Frames(7);
		Assert.Contains("1 gameOverRPC", PhotonServer.sent);
		Assert.Contains("animator VersusGameOver: show_gameover", host.Show());
	}
}
