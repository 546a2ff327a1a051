// Stand-in for the Unity engine (the game's host, which can't be had here): time, input, screen,
// logging, application, resources, saved preferences and immediate-mode GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static double scaledTime;
		static double realTime;

		public static float time { get { return (float)scaledTime; } }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaledDelta)
		{
			frameCount++;
			deltaTime = unscaledDelta * timeScale;
			scaledTime += deltaTime;
			realTime += unscaledDelta;
		}

		internal static void Reset()
		{
			scaledTime = realTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Input
	{
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();

		/// <summary>True during the frame after the key went down.</summary>
		public static bool GetKeyDown(string name)
		{
			// A key that is not held gives false whatever its name, where Unity throws an
			// ArgumentException for a key name it does not know.
			return down.Contains(name);
		}

		internal static void Press(string key) { pressed.Add(key); }

		internal static void BeginFrame()
		{
			down = pressed;
			pressed = new HashSet<string>();
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The fullscreen flag is ignored and the new size shows at once, while Unity also
			// switches the fullscreen mode and applies the change when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	/// <summary>Messages go to the standard error stream and to Application.logMessageReceived.</summary>
	public static class Debug
	{
		public static void Log(object message) { Application.Emit(message, LogType.Log); }
		public static void LogWarning(object message) { Application.Emit(message, LogType.Warning); }
		public static void LogError(object message) { Application.Emit(message, LogType.Error); }
		public static void LogException(Exception exception) { Application.Emit(exception, LogType.Exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
	}

	public enum SystemLanguage
	{
		Dutch,
		English,
		French,
		German,
		Russian,
		Spanish,
		Unknown
	}

	public static class Application
	{
		public static event LogCallback logMessageReceived;

		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";

		/// <summary>Follows the machine's user interface culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
				case "nl": return SystemLanguage.Dutch;
				case "en": return SystemLanguage.English;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "ru": return SystemLanguage.Russian;
				case "es": return SystemLanguage.Spanish;
				default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>The scenes are the host's: a load records the level and drops the old scene.</summary>
		public static void LoadLevel(int index)
		{
			// Loading by index leaves loadedLevelName empty, where Unity reports that scene's
			// name; loading by name below sets loadedLevel to -1 instead of the scene's build
			// index.
			loadedLevel = index;
			loadedLevelName = "";
			Engine.UnloadScene(false);
		}

		public static void LoadLevel(string name)
		{
			loadedLevel = -1;
			loadedLevelName = name;
			Engine.UnloadScene(false);
		}

		internal static void Emit(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine("[{0}] {1}", type, text);
			if (logMessageReceived != null)
			{
				// The stack trace passed to listeners is always empty here, whereas Unity passes
				// the captured trace.
				logMessageReceived(text, "", type);
			}
		}

		internal static void Reset()
		{
			logMessageReceived = null;
			loadedLevel = 0;
			loadedLevelName = "";
		}
	}

	/// <summary>Reads the game's Resources folder, copied beside the built assembly.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileName(file) != name && Path.GetFileNameWithoutExtension(file) != name)
				{
					continue;
				}
				// Only TextAsset and AudioClip are built; any other T gives null even when a
				// matching file exists, unlike Unity, which loads any asset type.
				if (typeof(T) == typeof(TextAsset))
				{
					return new TextAsset(File.ReadAllBytes(file)) { name = name } as T;
				}
				if (typeof(T) == typeof(AudioClip))
				{
					return new AudioClip { name = name } as T;
				}
			}
			return null;
		}
	}

	/// <summary>Kept for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum TextAnchor
	{
		UpperLeft
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f);
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Nothing is drawn; the labels of the frame are kept for the host.</summary>
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.labels.Add(text);
		}
	}

	public enum CursorMode
	{
		Auto
	}

	/// <summary>There is no pointer device to show the image on.</summary>
	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>Waits in scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float time;
	}
}
