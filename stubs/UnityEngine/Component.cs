// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject == null ? base.name : gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (value == enabledValue) return;
				bool before = isActiveAndEnabled;
				enabledValue = value;
				if (this is MonoBehaviour && isActiveAndEnabled != before) Engine.EnableChanged((MonoBehaviour)this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// On an inactive object the routine ends without running a step, unlike Unity, which logs
		/// an error and does not start it.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		Vector3 local;
		Vector3 scale = Vector3.one;
		Transform parentValue;
		float angle;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 lossyScale {
			get { return parentValue == null ? scale : Vector3.Scale(parentValue.lossyScale, scale); }
		}

		public Vector3 position {
			// World position ignores every parent's rotation, unlike Unity, which rotates the
			// local offset by it.
			get { return parentValue == null ? local : parentValue.position + Vector3.Scale(parentValue.lossyScale, local); }
			set {
				if (parentValue == null) { local = value; return; }
				Vector3 s = parentValue.lossyScale, d = value - parentValue.position;
				local = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
			}
		}

		/// <summary>Turns about z by the vector's z, in degrees; nothing here draws the turn.</summary>
		public void Rotate(Vector3 eulers) { angle = (angle + eulers.z) % 360f; }

		public Vector3 eulerAngles { get { return new Vector3(0, 0, angle < 0 ? angle + 360 : angle); } }
	}

	public class RectTransform : Transform { }
}
