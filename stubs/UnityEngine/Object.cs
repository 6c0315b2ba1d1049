// Stand-in for UnityEngine.Object and GameObject: names, tags, layers, activity, components,
// Instantiate as a deep copy of the hierarchy, Destroy at the end of the frame, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string nameValue;
		internal bool destroyed;

		public virtual string name { get { return nameValue; } set { nameValue = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals(null), unlike
		/// Unity, whose Equals treats it as null just as == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, where Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject copy = Clone(GameObjectOf(original), null, true);
			return Pick(copy, original);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			GameObject copy = Clone(GameObjectOf(original), parent, worldPositionStays);
			return Pick(copy, original);
		}

		public static T FindObjectOfType<T>() where T : Object { return Engine.SceneComponents<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.SceneComponents<T>().ToArray(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) { GameObjectOf(target).transform.root.gameObject.keep = true; }

		/// <summary>
		/// Anything that is neither a GameObject nor a Component, such as a Material, throws here,
		/// while Unity can instantiate any Object.
		/// </summary>
		static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		static T Pick<T>(GameObject copy, T original) where T : Object
		{
			if (original is GameObject) return copy as T;
			return copy.GetComponent(original.GetType()) as T;
		}

		static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.SetParent(parent, false);
			if (parent == null || worldPositionStays) copy.transform.position = source.transform.position;
			Engine.Added(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfValue = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = nc;
				copy.Attach(nc);
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool own = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false)
						|| (own && t != typeof(MonoBehaviour) && t != typeof(Behaviour));
					if (!serialized || f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
			Array a = value as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Lists and arrays of plain values come back as the same instance, so clone and
			// original share them, whereas Unity's Instantiate copies serialized collections.
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelfValue = true;
		internal bool keep, isAsset;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }
		public GameObject() : this("New Game Object", true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new RectTransform();
			Attach(transform);
			if (register) Engine.Added(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			var before = Engine.ActiveBehaviours(this);
			activeSelfValue = value;
			Engine.ActivityChanged(this, before);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		internal T[] GetComponents<T>() where T : class
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		internal T[] GetComponentsInChildren<T>() where T : class
		{
			// Inactive children are included here; Unity's parameterless GetComponentsInChildren
			// skips them.
			return GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.SceneObjects()) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so nothing is added, unlike Unity, whose AddComponent also adds the
		/// required component.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
