// Stand-in for the game engine's static services: Time, Input (whose state the host sets),
// PlayerPrefs (kept in memory), Application (level loads, quit and URLs recorded), Screen, Debug,
// and the attributes and small types the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime;
		public static float timeScale;

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		internal static bool s_mouseHeld, s_mouseDown, s_mouseUp;

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition;

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

		internal static void EndFrame()
		{
			s_touches = new Touch[0];
			s_keysDown.Clear();
			s_mouseDown = false;
			s_mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			s_mouseHeld = false;
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteAll() { s_values.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static string persistentDataPath = string.Empty;

		/// <summary>Records the level; the scene objects not kept are destroyed at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Host.Levels.Add(name);
			World.PendingLevel = name;
		}

		public static void LoadLevelAdditive(string name) { Host.Levels.Add(name); }
		public static void Quit() { Host.QuitRequested = true; }
		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log.Add(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
