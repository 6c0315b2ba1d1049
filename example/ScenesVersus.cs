// The example host's versus parts: the lobby scene and the match's network parts.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The players' colours: their list icons and the markers on the eggs they aim at.</summary>
	static readonly Sprite[] colours = { new Sprite("red", 1, 1), new Sprite("blue", 1, 1), new Sprite("green", 1, 1), new Sprite("yellow", 1, 1) };
	/// <summary>
	/// The markers are 1.2 units wide, larger than the 0.8 x 1 egg sprite.
	/// </summary>
	static readonly Sprite[] markers = { new Sprite("red_marker", 1.2f, 1.2f), new Sprite("blue_marker", 1.2f, 1.2f), new Sprite("green_marker", 1.2f, 1.2f), new Sprite("yellow_marker", 1.2f, 1.2f) };

	static void Lobby()
	{
		Loader();
		Cam("Main Camera", null, "MainCamera");
		Transform ui = Obj("Canvas").transform;
		ui.gameObject.AddComponent<Canvas>();
		// Loader runs first, and the player name component sits on an object of its own.
		Obj("PlayerName").AddComponent<PlayerName>();
		GameManagerMultiplayer manager = Obj("GameManagerMultiplayer").AddComponent<GameManagerMultiplayer>();
		manager.mButtonAudioSource = Sound("ButtonClick", ui);
		SceneManagerMultiplayer scenes = Obj("SceneManagerMultiplayer", ui).AddComponent<SceneManagerMultiplayer>();
		scenes.animMulti = Anim("VersusMenu", ui);
		scenes.mProgressText = Label("Progress", ui);
		scenes.mAudioText = Sound("CoinCount", ui);
		scenes.mCoinReduceClip = Clip("CoinReduction", ui, 30, false);
		scenes.mAnimPopup = Anim("GoldenEggPopup", ui);

		GameObject launcherObject = Obj("Launcher", ui);
		Launcher launcher = launcherObject.AddComponent<Launcher>();
		// The launcher and the player list share one object. The list is given the same Animator
		// as the scenes manager, so both drive the same versus menu animation.
		PlayerListCanvasController list = launcherObject.AddComponent<PlayerListCanvasController>();
		launcher.mSceneManager = scenes;
		launcher.mGameManagerMultiplayer = manager;
		scenes.mLauncher = launcher;
		scenes.mPlayerListCanvasController = list;
		list.animMulti = scenes.animMulti;
		list.animPlayerList = Anim("PlayerList", ui);
		list.mGameManagerMultiplayer = manager;
		list.mPlayerImageSprite = colours;
		list.mPlayerText = new Text[4];
		list.mPlayerImage = new Image[4];
		// The four player rows are children of the PlayerList animator's object.
		for (int i = 0; i < 4; i++) {
			list.mPlayerText[i] = Label("Player" + (i + 1), list.animPlayerList.transform);
			list.mPlayerImage[i] = Picture("PlayerIcon" + (i + 1), list.animPlayerList.transform);
		}
	}

	static T NetworkEgg<T>(GameObject egg) where T : Component, new()
	{
		// The egg must already have a parent, as Egg gives it. The PhotonView is added to the
		// holder before T.
		GameObject holder = egg.transform.parent.gameObject;
		holder.AddComponent<PhotonView>();
		return holder.AddComponent<T>();
	}

	static SpriteRenderer TargetCircle(GameObject egg)
	{
		// The circle is an inactive sibling of the egg under the holder, with no sprite yet. That
		// is why Show reads its sprite name and the viewID from its parent.
		GameObject circle = Obj("TargetCircle", egg.transform.parent, 0, 0, false);
		circle.AddComponent<TargetCircleRotate>().speedRotate = 90;
		return circle.AddComponent<SpriteRenderer>();
	}

	static void Versus(Transform ui, LevelManager level, AudioManager audio, int eggLayer, Button pauseButton, Image timeBar, StartAnimCameraController rig)
	{
		RoomManagerMultiplayer room = Obj("RoomManager").AddComponent<RoomManagerMultiplayer>();
		// The level and the rig share one room manager.
		level.mRoomManagerMultiplayer = room;
		rig.mRoomManagerMultiplayer = room;

		// This goes on the level's object, which is the main camera, the same object that holds
		// the single-player drop controller in scene 1.
		EggDropControllerMultiplayer drop = level.gameObject.AddComponent<EggDropControllerMultiplayer>();
		drop.mRoomManagerMultiplayer = room;
		drop.mWhiteEggPrefab = WhiteEgg(eggLayer, true);
		drop.mGoldenEggPrefab = GoldenEgg(eggLayer, true);
		// Both network prefabs are registered in Resources under their prefab names, so they can
		// be looked up by name.
		Resources.Add(drop.mWhiteEggPrefab.name, drop.mWhiteEggPrefab);
		Resources.Add(drop.mGoldenEggPrefab.name, drop.mGoldenEggPrefab);

		CanvasManagerMultiplayer ranking = Obj("Ranking", ui).AddComponent<CanvasManagerMultiplayer>();
		Transform r = ranking.transform;
		ranking.mPlayerListCanvas = Obj("PlayerList", r);
		ranking.mPlayerListCanvas.AddComponent<Animator>();
		ranking.mPlayerText = new Text[4];
		ranking.mPlayerImage = new Image[4];
		ranking.mPlayerTextGameOver = new Text[4];
		ranking.mPlayerTextScoreGameOver = new Text[4];
		ranking.mPlayerImageGameover = new Image[4];
		ranking.mPlayerDividerGameOver = new Image[4];
		// Four slots are filled: each slot gets a rank row in the player list, plus a name, score,
		// icon and divider on the final screen.
		for (int i = 0; i < 4; i++) {
			ranking.mPlayerText[i] = Label("Rank" + (i + 1), ranking.mPlayerListCanvas.transform);
			ranking.mPlayerImage[i] = Picture("RankIcon" + (i + 1), ranking.mPlayerListCanvas.transform);
			ranking.mPlayerTextGameOver[i] = Label("FinalName" + (i + 1), r);
			ranking.mPlayerTextScoreGameOver[i] = Label("FinalScore" + (i + 1), r);
			ranking.mPlayerImageGameover[i] = Picture("FinalIcon" + (i + 1), r);
			ranking.mPlayerDividerGameOver[i] = Picture("FinalDivider" + (i + 1), r);
		}
		ranking.mPlayerImageSprite = colours;
		ranking.mBackgroundPlayerList = Obj("PlayerListBackground", r);
		// The winner, coin clip, title, cup and fireworks all start inactive.
		ranking.mWinner = Obj("Winner", r, 0, 0, false);
		ranking.mWinnerCoinClip = Clip("WinnerCoins", r, 30, false);
		ranking.mGameOverObject = Obj("GameOverTitle", r, 0, 0, false);
		ranking.mWinnerCup = Obj("Cup", r, 0, 0, false);
		ranking.mAudioManager = audio;
		ranking.mlevelUpParticleSystem = Obj("Fireworks", r, 0, 0, false).AddComponent<ParticleSystem>();

		ButtonControllerMultiplayer buttons = Obj("ButtonsMultiplayer", ui).AddComponent<ButtonControllerMultiplayer>();
		level.mButtonControllerMultiplayer = buttons;
		buttons.animLeave = Anim("LeavePopup", ui);
		buttons.mPauseText = Label("LeaveText", buttons.animLeave.transform);
		buttons.progressBarPower = timeBar;
		buttons.animGameOver = Anim("VersusGameOver", ui);
		// The versus buttons take the same pause button and time bar that Play created for the
		// HUD.
		buttons.mPause = pauseButton;
		buttons.mCanvasManagerMultiplayer = ranking;
		buttons.mAudioManager = audio;

		GameObject sync = Obj("Sync");
		// The sync view uses a fixed viewID of 1. The room manager takes its SyncManagerRPC from
		// this same object.
		sync.AddComponent<PhotonView>().viewID = 1;
		sync.AddComponent<SyncManagerRPC>().mButtonControllerMultiplayer = buttons;
		room.mSyncManagerRPC = sync.GetComponent<SyncManagerRPC>();
		Obj("PlayerManager").AddComponent<PlayerManager>();
	}
}
