// Stand-in for Unity's renderers, animation and audio, plain state with no output of its own:
// SpriteRenderer, Sprite, LineRenderer, TrailRenderer, TextMesh, Material, ParticleSystem, Animator,
// AudioSource, AudioListener and AudioMixerSnapshot.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A blank placeholder picture with a size in world units.</summary>
	public class Sprite : Object
	{
		public Vector2 size;
		public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				return new Bounds(transform.position, new Vector3(size.x * System.Math.Abs(s.x), size.y * System.Math.Abs(s.y), 0));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public float widthMultiplier = 1;
		public float startWidth = 0.05f;
		public int positionCount;
		Vector3[] points = new Vector3[0];
		public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class TrailRenderer : Renderer
	{
		public float widthMultiplier = 1;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Holds the parameters that scripts set; there is no state machine here.</summary>
	public class Animator : Behaviour
	{
		/// <summary>The parameters set so far, for the host to show.</summary>
		public readonly SortedDictionary<string, object> setParameters = new SortedDictionary<string, object>();
		/// <summary>
		/// The trigger stays set until ResetTrigger, since nothing here consumes it as a Unity
		/// transition would.
		/// </summary>
		public void SetTrigger(string name) { setParameters[name] = "trigger"; }
		public void ResetTrigger(string name) { setParameters.Remove(name); }
		public void SetBool(string name, bool value) { setParameters[name] = value; }
		public bool GetBool(string name) { return setParameters.TryGetValue(name, out object v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { setParameters[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		/// <summary>The snapshot most recently transitioned to.</summary>
		public static AudioMixerSnapshot current { get; private set; }
		/// <summary>
		/// Switches at once and ignores timeToReach, where Unity blends the mixer to the snapshot
		/// over that many seconds.
		/// </summary>
		public void TransitionTo(float timeToReach) { current = this; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { }

	public class Canvas : Behaviour { }
}
