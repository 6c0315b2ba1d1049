// Stand-in for UnityEngine.Camera: orthographic only, with the conversions between viewport,
// screen and world points; it draws nothing.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.SceneComponents<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera"); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Ignores the camera's rotation, unlike Unity, which applies it; the view is taken as
		/// looking along +z.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}
}
