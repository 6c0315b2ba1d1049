using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host as a player would: frames, clicks, the mouse and the screen.</summary>
public static class Play
{
	public static StringWriter log;

	/// <summary>A fresh install started on the menu, with script errors failing the test.</summary>
	public static Host Start(bool touch = false, int seed = 1)
	{
		log = new StringWriter();
		Console.SetError(log);
		Engine.rethrow = true;
		var host = new Host(touch);
		host.Run("seed " + seed);
		return host;
	}

	public static void Frames(this Host host, int n) { host.Run("frames " + n); }

	public static GameManager.GAMESTATE State { get { return GameManager.instance.mCurrentState; } }

	/// <summary>Runs frames until the condition holds, failing after the given seconds of frames.</summary>
	public static void Until(this Host host, Func<bool> condition, float seconds = 60)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) host.Frames(1);
		Assert.True(condition(), "not reached in " + seconds + " s");
	}

	/// <summary>From the menu into a single-player game that has reached START.</summary>
	public static Host SinglePlayer(bool touch = false)
	{
		Host host = Start(touch);
		host.Run("click SceneLoader.startGame");
		host.Until(() => Engine.scene == 1 && State == GameManager.GAMESTATE.START, 20);
		return host;
	}

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	public static GameObject[] Eggs(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == name && r.enabled).Select(r => r.gameObject).ToArray();
	}

	/// <summary>Runs the frames and gives the x of each egg that dropped in them, in drop order.</summary>
	public static List<float> Drops(this Host host, int frames)
	{
		var drops = new List<float>();
		GameObject last = null;
		for (int i = 0; i < frames; i++) {
			host.Frames(1);
			GameObject newest = Eggs("egg01").Concat(Eggs("goldenegg01")).OrderByDescending(e => e.transform.position.y).FirstOrDefault();
			if (newest != null && newest != last && newest.transform.position.y > 4.5f) {
				drops.Add(newest.transform.position.x);
				last = newest;
			}
		}
		return drops;
	}

	/// <summary>True when an egg dropped left of the egg before it while that one was left of the centre.</summary>
	public static bool DroppedLeftOfALeftEgg(List<float> drops)
	{
		for (int i = 1; i < drops.Count; i++) {
			if (drops[i - 1] < 0 && drops[i] < drops[i - 1]) return true;
		}
		return false;
	}

	/// <summary>The lowest egg of that name on screen with no other egg near the line to it.</summary>
	public static GameObject Target(string name)
	{
		Vector3 centre = Find<CataPultController>().getCentreCatapult();
		GameObject[] all = Eggs("egg01").Concat(Eggs("goldenegg01")).ToArray();
		return Eggs(name).Where(e => e.transform.position.y < 4 && e.transform.position.y > -1).OrderBy(e => e.transform.position.y)
			.FirstOrDefault(e => all.All(o => o == e || Near(centre, e.transform.position, o.transform.position) > 1.2f));
	}

	static float Near(Vector3 from, Vector3 to, Vector3 p)
	{
		Vector3 d = to - from;
		float t = Mathf.Clamp01(((p.x - from.x) * d.x + (p.y - from.y) * d.y) / (d.x * d.x + d.y * d.y));
		return (from + d * t - p).magnitude;
	}

	/// <summary>Pulls the catapult away from the point and holds it there for a few frames.</summary>
	public static string Aim(this Host host, Vector3 target, bool touch = false, int finger = 0)
	{
		Vector3 centre = Find<CataPultController>().getCentreCatapult();
		Vector3 d = target - centre;
		string fingerArgument = touch ? " " + finger : "";
		string pull = Host.Pixels(Camera.main, centre - d / d.magnitude * 1.6f) + fingerArgument;
		host.Run((touch ? "touch began " : "mouse down ") + Host.Pixels(Camera.main, centre + Vector3.down * 0.2f) + fingerArgument);
		host.Frames(2);
		host.Run((touch ? "touch moved " : "mouse move ") + pull);
		host.Frames(3);
		return pull;
	}

	/// <summary>Aims at an egg where it will be when the ball gets there, and lets go.</summary>
	public static void Shoot(this Host host, GameObject egg, bool touch = false, int finger = 0)
	{
		Vector3 at = egg.transform.position;
		float flight = (at - Find<CataPultController>().getCentreCatapult()).magnitude / 16f + 0.1f;
		string pull = host.Aim(at + Vector3.down * flight, touch, finger);
		host.Run(touch ? "touch ended " + pull : "mouse up");
		host.Frames(1);
	}

	/// <summary>Throws the ball at a point and waits a few frames.</summary>
	public static void Throw(this Host host, Vector3 at)
	{
		host.Aim(at);
		host.Run("mouse up");
		host.Frames(3);
	}

	/// <summary>Shoots a burning egg that comes near, so that the game goes on; always true.</summary>
	public static bool ShootBurningEgg(this Host host)
	{
		FireEggController fire = UnityEngine.Object.FindObjectsOfType<FireEggController>().FirstOrDefault(f => !f.isUsedEgg);
		if (fire != null && fire.transform.position.y < 3) host.Throw(fire.transform.position);
		return true;
	}

	/// <summary>Hits every egg that comes until the level is over, the burning ones first.</summary>
	public static void ShootEveryEgg(this Host host)
	{
		while (State == GameManager.GAMESTATE.START) {
			FireEggController fire = UnityEngine.Object.FindObjectsOfType<FireEggController>().FirstOrDefault(f => !f.isUsedEgg);
			GameObject egg = Eggs("egg01").Concat(Eggs("goldenegg01")).Where(e => e.transform.position.y < 4.2f && e.transform.position.y > -1)
				.OrderBy(e => e.transform.position.y).FirstOrDefault();
			if (fire != null && fire.transform.position.y < 4.5f) host.Throw(fire.transform.position);
			else if (egg != null) host.Shoot(egg);
			host.Frames(1);
			while (State == GameManager.GAMESTATE.START && UnityEngine.Object.FindObjectsOfType<BallController>().Any(b => b.getCurrentState() == BallController.BALL_STATE.ACTIVE)) host.Frames(1);
		}
	}

	public static string Show(this Host host) { return host.Run("show"); }
}
