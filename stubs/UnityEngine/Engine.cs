// Stand-in for the Unity player loop, the host's part of the engine: keeps the scene's objects,
// calls the scripts' messages by name through reflection, runs coroutines, destroys objects at the
// end of the frame and builds the scenes of the build list. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<Object> toDestroy = new HashSet<Object>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static int sceneToLoad = -1;
		static float fixedAccumulator;

		/// <summary>The build index of the scene now loaded.</summary>
		public static int scene { get; private set; }

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public bool realtime;
			public bool done;
		}

		/// <summary>Forgets every object and the state of every stand-in, as a fresh start of the player.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); routines.Clear(); toDestroy.Clear(); nextFrame.Clear();
			sceneToLoad = -1; fixedAccumulator = 0; scene = -1;
			Time.Reset(); Input.Reset(); Physics2D.Reset(); AudioListener.pause = false;
			foreach (Action reset in resets) reset();
		}

		internal static readonly List<Action> resets = new List<Action>();

		/// <summary>Loads a scene of the build list now, as the player does at start.</summary>
		public static void Load(int index)
		{
			sceneToLoad = index;
			LoadPending();
		}

		/// <summary>One frame of 1/60 s of unscaled time.</summary>
		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			var due = nextFrame.ToList();
			nextFrame.Clear();
			foreach (Action a in due) a();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics2D.Step();
				Time.inFixed = false;
			}
			Each("Update");
			foreach (Routine r in routines.ToList()) {
				if (!r.done && (r.realtime ? Time.unscaledTime : Time.time) >= r.wakeAt) Resume(r);
			}
			routines.RemoveAll(r => r.done);
			Input.EndFrame();
			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			LoadPending();
		}

		/// <summary>Calls the Start that is due on each behaviour, in the order they were created; input reaches a scene after these.</summary>
		public static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
			}
		}

		/// <summary>Runs an action at the start of the next frame, as the outside services' callbacks arrive.</summary>
		internal static void NextFrame(Action a) { nextFrame.Add(a); }

		static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, message);
			}
		}

		/// <summary>Sends a message to every active behaviour that has a method of that name.</summary>
		public static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.isActiveAndEnabled && !b.destroyed) Call(b, message, args);
			}
		}

		internal static void SendTo(GameObject g, string message, params object[] args)
		{
			foreach (Component c in g.components.ToList()) {
				var b = c as MonoBehaviour;
				if (b != null && b.isActiveAndEnabled && !b.destroyed) Call(b, message, args);
			}
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			}
			return methods[(type, name)] = m;
		}

		internal static void Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), message);
			if (m == null) return;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try {
				object result = m.Invoke(b, pass);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				if (rethrow) throw e.InnerException;
			}
		}

		/// <summary>Errors in scripts are logged and the frame goes on, as in the player; tests set this to see them.</summary>
		public static bool rethrow;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		static void Resume(Routine r)
		{
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; return; }
			bool more;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				r.done = true;
				if (rethrow) throw;
				return;
			}
			if (!more) { r.done = true; return; }
			var wait = r.body.Current as WaitForSeconds;
			var realtimeWait = r.body.Current as WaitForSecondsRealtime;
			r.realtime = realtimeWait != null;
			r.wakeAt = wait != null ? Time.time + wait.seconds : r.realtime ? Time.unscaledTime + realtimeWait.seconds : float.NegativeInfinity;
		}

		internal static void Added(GameObject root)
		{
			List<GameObject> all = Tree(root);
			objects.AddRange(all);
			foreach (GameObject g in all) {
				foreach (Component c in g.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			}
			if (!building) foreach (GameObject g in all) Wake(g);
		}

		/// <summary>The object and all below it.</summary>
		static List<GameObject> Tree(GameObject g)
		{
			var all = new List<GameObject> { g };
			foreach (Transform child in g.transform.children) all.AddRange(Tree(child.gameObject));
			return all;
		}

		internal static void ComponentAdded(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || c.gameObject.isAsset) return;
			behaviours.Add(b);
			if (!building && c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToList()) if (c is MonoBehaviour) Wake((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || b.gameObject.isAsset) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.isActiveAndEnabled) Call(b, "OnEnable");
		}

		internal static List<MonoBehaviour> ActiveBehaviours(GameObject g)
		{
			List<GameObject> all = Tree(g);
			return all.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();
		}

		internal static void ActivityChanged(GameObject g, List<MonoBehaviour> before)
		{
			if (building || g.isAsset || !objects.Contains(g)) return;
			List<GameObject> all = Tree(g);
			foreach (MonoBehaviour b in all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
				bool was = before.Contains(b), now = b.isActiveAndEnabled;
				if (now && !was) Wake(b);
				else if (was && !now) Call(b, "OnDisable");
			}
		}

		internal static void EnableChanged(MonoBehaviour b)
		{
			if (building || b.gameObject.isAsset || !behaviours.Contains(b)) return;
			if (b.isActiveAndEnabled) Wake(b);
			else Call(b, "OnDisable");
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed); }

		internal static IEnumerable<T> SceneComponents<T>() where T : class
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
		}

		/// <summary>Takes a hierarchy out of the scene to serve as a prefab: never updated nor found.</summary>
		public static GameObject Prefab(GameObject root)
		{
			List<GameObject> all = Tree(root);
			foreach (GameObject g in all) {
				g.isAsset = true;
				objects.Remove(g);
				behaviours.RemoveAll(b => b.gameObject == g);
			}
			return root;
		}

		internal static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null)) toDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g == null) {
				var c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Call((MonoBehaviour)c, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
				return;
			}
			List<GameObject> all = Tree(g);
			foreach (GameObject x in all) {
				foreach (Component c in x.components) {
					var b = c as MonoBehaviour;
					if (b != null && b.isActiveAndEnabled) Call(b, "OnDisable");
				}
			}
			g.transform.SetParent(null, true);
			foreach (GameObject x in all) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
				objects.Remove(x);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void RequestLoad(int index) { sceneToLoad = index; }

		static void LoadPending()
		{
			if (sceneToLoad < 0) return;
			int index = sceneToLoad;
			sceneToLoad = -1;
			foreach (GameObject g in objects.Where(x => x.transform.parent == null && !x.transform.root.gameObject.keep).ToList()) DestroyNow(g);
			scene = index;
			int first = objects.Count;
			building = true;
			try {
				SceneManager.Build(index);
			} finally {
				building = false;
			}
			foreach (GameObject g in objects.Skip(first).ToList()) Wake(g);
		}
	}

	public sealed class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A wait in unscaled time, which runs on while timeScale is 0.</summary>
	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}
}
