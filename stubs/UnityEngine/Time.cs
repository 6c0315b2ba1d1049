// Stand-in for UnityEngine's Time, Input, Screen, PlayerPrefs, Debug and Application: frame time
// of 1/60 s, input set by the host, preferences in memory, log lines to standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Each frame is exactly 1/60 s, so unscaledDeltaTime and the game time never follow real
		/// time as Unity's do.
		/// </summary>
		const float frame = 1f / 60f;
		static float scaledDelta;
		internal static bool inFixed;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get { return frame; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }

		internal static void BeginFrame()
		{
			scaledDelta = frame * timeScale;
			time += scaledDelta;
			unscaledTime += frame;
		}

		internal static void Reset() { time = 0; unscaledTime = 0; timeScale = 1; scaledDelta = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static bool down, up, downNext, upNext;
		static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only the left button (0) is reported; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>The host's mouse: a press or release is seen for the one frame after it.</summary>
		public static void SetMouse(Vector2 position, bool? press)
		{
			mousePosition = position;
			if (press == true) downNext = true;
			if (press == false) upNext = true;
		}

		/// <summary>The host's touch: a finger's phase, seen for the next frame; a new finger comes after those already down.</summary>
		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			var touch = new Touch { fingerId = fingerId, phase = phase, position = position };
			int index = touches.FindIndex(t => t.fingerId == fingerId);
			if (index < 0) touches.Add(touch);
			else touches[index] = touch;
		}

		internal static void BeginFrame()
		{
			down = downNext; up = upNext;
			downNext = upNext = false;
		}

		internal static void EndFrame()
		{
			down = up = false;
			for (int i = 0; i < touches.Count; i++) {
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touches.RemoveAt(i--); continue; }
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}

		internal static void Reset() { down = up = downNext = upNext = false; touches.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { Console.Error.WriteLine("ray " + start + " " + dir); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.Error.WriteLine("open " + url); }
	}
}
