// Stand-in for UnityEngine.SceneManagement and Resources: the build list of scenes (index to the
// builder that the example gives) and the prefabs that are loaded by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<int, Action> build = new Dictionary<int, Action>();

		/// <summary>Puts a scene in the build list under its index.</summary>
		public static void AddToBuild(int index, Action builder) { build[index] = builder; }

		/// <summary>Loads the scene at the end of the frame, as Unity's LoadScene does.</summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

		internal static void Build(int index)
		{
			if (build.TryGetValue(index, out Action builder)) builder();
		}
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string name, Object asset) { assets[name] = asset; }
		public static T Load<T>(string path) where T : Object { return assets.TryGetValue(path, out Object o) ? o as T : null; }
	}
}
