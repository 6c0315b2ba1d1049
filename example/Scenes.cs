// The example host's scenes, as their Unity scenes hold them: the menu and the build list.
using System;
using GAF.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as its Unity scene holds it: the objects, the scripts where their lookups
/// expect them, blank placeholder sprites and the inspector values. Screen 1280 x 720, camera size
/// 5: the view spans x -8.9 to 8.9 and y -5 to 5; the catapult stands at (0, -3.5).
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Kept from Register so that Play can copy it into the catapult's isMobileDevice each time the
	/// scene is built.
	/// </summary>
	static bool touchInput;

	/// <summary>
	/// Build index 0 is the menu, 1 is the single-player game, 2 is the lobby and 3 is the versus
	/// game. Each builder calls afterBuild after it finishes, so the host snapshots the images of
	/// every scene it loads.
	/// </summary>
	public static void Register(bool touch, Action afterBuild)
	{
		touchInput = touch;
		Screen.SetResolution(1280, 720, false);
		SceneManager.AddToBuild(0, () => { Menu(); afterBuild(); });
		SceneManager.AddToBuild(1, () => { Play(false); afterBuild(); });
		SceneManager.AddToBuild(2, () => { Lobby(); afterBuild(); });
		SceneManager.AddToBuild(3, () => { Play(true); afterBuild(); });
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject(name);
		// Passing false keeps the local values, so x and y are measured from the parent. z is
		// always 0, and the object is deactivated only after it has been placed.
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		if (!active) g.SetActive(false);
		return g;
	}

	static Text Label(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }

	static Image Picture(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Obj(name, parent).AddComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	static Animator Anim(string name, Transform parent) { return Obj(name, parent).AddComponent<Animator>(); }

	static AudioSource Sound(string name, Transform parent) { return Obj(name, parent).AddComponent<AudioSource>(); }

	static GAFMovieClip Clip(string name, Transform parent, uint frames, bool active = true)
	{
		GAFMovieClip c = Obj(name, parent, 0, 0, active).AddComponent<GAFMovieClip>();
		c.totalFrames = frames;
		return c;
	}

	static SpriteRenderer Drawn(GameObject g, float w, float h)
	{
		SpriteRenderer r = g.AddComponent<SpriteRenderer>();
		// The sprite takes the object's name and the given world size, so a renderer's sprite name
		// shows which object it was built for.
		r.sprite = new Sprite(g.name, w, h);
		return r;
	}

	static Camera Cam(string name, Transform parent, string tag = "Untagged")
	{
		GameObject g = Obj(name, parent);
		g.tag = tag;
		// The position is set in world space after Obj places the object, so every camera sits at
		// z -10 and looks at objects at z 0.
		g.transform.position = new Vector3(0, 0, -10);
		return g.AddComponent<Camera>();
	}

	/// <summary>
	/// Every scene builds this first. The GameManager object goes to the Loader as the prefab that
	/// Engine.Prefab returns, rather than as a component of the built scene.
	/// </summary>
	static void Loader()
	{
		var manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		Obj("Loader").AddComponent<Loader>().gameManager = Engine.Prefab(manager);
	}

	/// <summary>
	/// The sound button starts with the sound_on sprite, so Show lists "image SoundButton" only
	/// after that sprite changes.
	/// </summary>
	static void Menu()
	{
		Loader();
		Cam("Main Camera", null, "MainCamera");
		Transform ui = Obj("Canvas").transform;
		ui.gameObject.AddComponent<Canvas>();
		InfoScreenController info = Obj("InfoScreen", ui).AddComponent<InfoScreenController>();
		Transform t = info.transform;
		info.mTotalGoldenEggAvailableText = Label("GoldenEggsAvailable", t);
		info.mTotalScoretext = Label("TotalScore", t);
		info.mLastScoretext = Label("LastScore", t);
		info.mHighestScoretext = Label("HighScore", t);
		info.mHighestLeveltext = Label("HighestLevel", t);
		info.mTotalPlaytext = Label("TotalPlays", t);
		info.mGroupPlaytext = Label("VersusPlays", t);
		info.mGroupPlayWintext = Label("VersusWins", t);
		info.mHighestChickEggScoretext = Label("BestGoldenEggs", t);
		SceneLoader menu = Obj("Menu", ui).AddComponent<SceneLoader>();
		menu.mAudioActive = new Sprite("sound_on", 1, 1);
		menu.mAudioDeActive = new Sprite("sound_off", 1, 1);
		menu.mButtonAudio = Picture("SoundButton", ui, menu.mAudioActive);
		menu.mAnimatorInfo = Anim("InfoPanel", ui);
		menu.mInfoScreenController = info;
		menu.mButtonAudioSource = Sound("ButtonClick", ui);
		Obj("LeaderBoard").AddComponent<LeaderBoardManager>();
	}
}
