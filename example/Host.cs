// The example host, the host program's part of Unity: commands in, what the screen shows out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity for the example and the tests: runs frames, passes on input, presses
/// UI buttons, plays the Photon server's side and shows what the screen shows.
/// </summary>
public class Host
{
	/// <summary>
	/// Maps each Image found right after a scene is built to the sprite it held at that moment.
	/// Show lists an image only when its current sprite differs from this entry, so the placeholder
	/// sprites set at build time stay out of the output. Images created after the build have no
	/// entry and are never listed.
	/// </summary>
	readonly Dictionary<Image, Sprite> builtSprites = new Dictionary<Image, Sprite>();
	/// <summary>
	/// Index into PhotonServer.sent of the first entry Show has not yet printed. Show moves it to
	/// the end of the list, so each sent entry is printed by one Show call only.
	/// </summary>
	int sentShown;

	/// <summary>
	/// Clears stored prefs and the GameManager.instance field before any scene is registered or
	/// loaded, so the menu starts without values or a manager left over from an earlier host in the
	/// same process.
	/// </summary>
	public Host(bool touch)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameManager.instance = null;
		// Runs after every scene build, not only the first one. Clearing the map first drops
		// images from the previous scene, and the snapshot becomes the baseline that Show compares
		// against.
		Scenes.Register(touch, () => {
			builtSprites.Clear();
			foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>()) builtSprites[image] = image.sprite;
		});
		// Index 0 is the menu, as Scenes.Register maps it.
		Engine.Load(0);
	}

	/// <summary>
	/// Splits the line on spaces and dispatches on the first word. A blank line or a word starting
	/// with '#' returns "". Most commands return "". Only show, click, an unknown command and a
	/// caught error can return text, and that text ends in "\n". A missing argument throws
	/// IndexOutOfRangeException, which the catch below turns into an "error:" line.
	/// </summary>
	public string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		try {
			// For click, mouse and touch, Engine.RunStarts is called before the switch applies the
			// input.
			if (w[0] == "click" || w[0] == "mouse" || w[0] == "touch") Engine.RunStarts();
			switch (w[0]) {
			case "frames":
				// For example, "frames 3" calls Engine.Frame three times. A count of zero or less
				// runs no frame.
				for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame();
				return "";
			case "show": return Show();
			case "click": return Click(w[1]);
			case "mouse":
				// "up" keeps the current mouse position and passes false. "down" reads X Y from
				// the third and fourth words and passes true. Any other word reads the point and
				// passes null. For example, "mouse down 640 360" presses at (640, 360).
				Input.SetMouse(w[1] == "up" ? (Vector2)Input.mousePosition : Point(w, 2), w[1] == "down" ? true : w[1] == "up" ? false : (bool?)null);
				return "";
			case "touch":
				// The finger id is the fifth word, or 0 when it is absent. Any phase word other
				// than began or moved ends the touch. For example, "touch moved 100 200 1" moves
				// finger 1 to (100, 200).
				Input.SetTouch(w.Length > 4 ? int.Parse(w[4]) : 0, w[1] == "began" ? TouchPhase.Began : w[1] == "moved" ? TouchPhase.Moved : TouchPhase.Ended, Point(w, 2));
				return "";
			case "pause":
			case "resume":
				// The flag passed is true only for pause.
				Engine.SendToAll("OnApplicationPause", w[0] == "pause");
				return "";
			case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); return "";
			case "join": PhotonServer.Join(w[1]); return "";
			case "leave": PhotonServer.Leave(w[1]); return "";
			// The value is passed as a boxed int when it parses as one, and as the raw string
			// otherwise. For example, "prop 2 score 12" sends 12, while "prop 2 team red" sends
			// "red".
			case "prop": PhotonServer.SetProperty(w[1], w[2], int.TryParse(w[3], out int n) ? (object)n : w[3]); return "";
			case "room": PhotonServer.OpenRoom(w[1]); return "";
			case "load": PhotonServer.LoadLevel(int.Parse(w[1])); return "";
			// Every argument after the method name is parsed as an int. A non-numeric argument
			// throws FormatException, which is reported as an error line.
			case "rpc": PhotonServer.Rpc(int.Parse(w[1]), w[2], w.Skip(3).Select(a => (object)int.Parse(a)).ToArray()); return "";
			case "roomprop": PhotonServer.SetRoomProperty(w[1], int.TryParse(w[2], out int v) ? (object)v : w[2]); return "";
			// The point is given in screen pixels and converted to world space through the main
			// camera. The Vector2 cast drops z.
			case "spawn": PhotonServer.Spawn(w[1], (Vector2)Camera.main.ScreenToWorldPoint(Point(w, 2))); return "";
			case "drop": PhotonServer.Drop(); return "";
			}
			return "unknown command: " + line + "\n";
		} catch (Exception e) when (!Engine.rethrow) {
			// As Unity logs a script's error and goes on, the host reports a command's error and reads on; tests see it thrown.
			Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			return "error: " + cause.Message + "\n";
		}
	}

	static Vector2 Point(string[] w, int at)
	{
		// The invariant culture makes "1.5" parse with a dot, whatever the machine's locale.
		return new Vector2(float.Parse(w[at], CultureInfo.InvariantCulture), float.Parse(w[at + 1], CultureInfo.InvariantCulture));
	}

	/// <summary>A world point in screen pixels, as "X Y", through the given main camera.</summary>
	public static string Pixels(Camera main, Vector3 world)
	{
		// With the 1280 x 720 screen and an orthographic camera of size 5 at the origin, world (0,
		// -3.5) maps to viewport (0.5, 0.15) and prints as "640 108".
		Vector3 v = main.WorldToViewportPoint(world);
		return string.Format("{0:F0} {1:F0}", v.x * Screen.width, v.y * Screen.height);
	}

	/// <summary>A UI button's persistent onClick: a public method of the scene's component of that type.</summary>
	static string Click(string target)
	{
		// The target is "TypeName.Method". A target with no dot throws when parts[1] is read, and
		// Run reports that as an error.
		string[] parts = target.Split('.');
		// Matches the short type name. If several components of that type exist, the first one
		// found is used.
		MonoBehaviour b = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(x => x.GetType().Name == parts[0]);
		// Only a public instance method with no parameters matches. If no component of that type
		// exists, b is null and m stays null.
		MethodInfo m = b?.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
		if (m == null) return "no button for " + target + " here\n";
		m.Invoke(b, null);
		return "";
	}

	/// <summary>
	/// Prints in a fixed order: a header line, then texts, text meshes, changed images, animator
	/// parameters, playing audio, lines, disabled cameras, eggs, the room with its views, markers,
	/// and finally sent entries not yet shown.
	/// </summary>
	public string Show()
	{
		var s = new StringBuilder();
		s.AppendFormat("scene {0}  state {1}  timeScale {2}{3}\n", Engine.scene,
			GameManager.instance == null ? "-" : GameManager.instance.mCurrentState.ToString(), Time.timeScale, AudioListener.pause ? "  sound off" : "");
		// Only enabled, non-empty texts are printed. Newlines become spaces, so each item fits on
		// one output line.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(x => x.enabled && x.text.Length > 0)) s.AppendFormat("text {0}: {1}\n", t.name, t.text.Replace("\n", " "));
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(x => x.text.Length > 0)) s.AppendFormat("textmesh {0}: {1}\n", t.name, t.text.Replace("\n", " "));
		foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>()) {
			if (builtSprites.TryGetValue(i, out Sprite first) && first != i.sprite) s.AppendFormat("image {0}: {1}\n", i.name, i.sprite == null ? "none" : i.sprite.name);
		}
		foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>()) {
			// False bools and zero floats are dropped. Bools and strings print as the key alone,
			// and other values print as key=value. For example, {Jump: true, Speed: 0, Level: 2}
			// prints "Jump Level=2".
			var set = a.setParameters.Where(p => !(p.Value is bool && !(bool)p.Value) && !(p.Value is float && (float)p.Value == 0))
				.Select(p => p.Value is bool || p.Value is string ? p.Key : p.Key + "=" + p.Value).ToList();
			if (set.Count > 0) s.AppendFormat("animator {0}: {1}\n", a.name, string.Join(" ", set));
		}
		var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(x => x.isPlaying).Select(x => x.name).ToList();
		if (playing.Count > 0) s.AppendFormat("audio: {0}\n", string.Join(" ", playing));
		Camera main = Camera.main;
		// A line is shown only when it is enabled, has a width above zero and has at least one
		// point. Its first and last points are printed in pixels.
		foreach (LineRenderer l in UnityEngine.Object.FindObjectsOfType<LineRenderer>().Where(x => x.enabled && x.widthMultiplier > 0 && x.positionCount > 0)) {
			s.AppendFormat("line {0}: {1} to {2}\n", l.name, Pixels(main, l.GetPosition(0)), Pixels(main, l.GetPosition(l.positionCount - 1)));
		}
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>().Where(x => !x.enabled)) s.AppendFormat("camera {0} off\n", c.name);
		int eggLayer = LayerMask.NameToLayer("egg");
		foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(x => x.gameObject.layer == eggLayer && x.enabled)) {
			// Only eggs at or below the top edge of the view are printed. An egg above the screen
			// is skipped, but one below or beside the view is still listed.
			if (main.WorldToViewportPoint(r.transform.position).y <= 1) s.AppendFormat("egg {0} at {1}\n", r.name, Pixels(main, r.transform.position));
		}
		Room room = PhotonNetwork.room;
		if (room != null) {
			s.AppendFormat("room {0} {1}, {2}: {3}\n", room.Name, room.IsOpen ? "open" : "closed", string.Join(" ", room.CustomProperties.Select(p => p.Key + "=" + p.Value)),
				string.Join(", ", PhotonNetwork.playerList.Select(p => string.Join(" ", new[] { p.ID + " " + p.NickName + (p.ID == PhotonNetwork.player.ID ? " (you)" : "") }.Concat(p.CustomProperties.Select(q => q.Key + "=" + q.Value))))));
			// Views are listed only while a room exists.
			foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>()) s.AppendFormat("view {0} {1}\n", v.viewID, v.name);
		}
		foreach (TargetCircleRotate marker in UnityEngine.Object.FindObjectsOfType<TargetCircleRotate>()) {
			// Relies on the marker's parent holding a PhotonView, as Scenes.TargetCircle places
			// the circle under the network egg's holder. The sprite name prints empty while no
			// sprite is set.
			s.AppendFormat("marker {0} on view {1}\n", marker.GetComponent<SpriteRenderer>().sprite?.name, marker.transform.parent.GetComponent<PhotonView>().viewID);
		}
		for (; sentShown < PhotonServer.sent.Count; sentShown++) s.AppendFormat("sent {0}\n", PhotonServer.sent[sentShown]);
		return s.ToString();
	}
}
