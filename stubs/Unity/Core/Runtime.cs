// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>Game time, advanced by EngineLoop by a fixed step per frame.</summary>
	public static partial class Time
	{
		private static float m_TimeScale = 1f;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		/// <summary>Simulated real time: the unscaled time of the frames run so far.</summary>
		public static float realtimeSinceStartup { get; internal set; }

		public static float fixedTime { get; internal set; }

		public static float fixedDeltaTime { get; set; } = EngineLoop.FrameStep;

		public static bool inFixedTimeStep { get; internal set; }

		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return m_TimeScale; }
			set
			{
				if(value < 0)
				{
					Debug.LogWarning("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				m_TimeScale = value;
			}
		}

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			realtimeSinceStartup += step;
			deltaTime = step * m_TimeScale;
			time += deltaTime;
			// fixedTime simply follows time here, while Unity moves it forward in fixedDeltaTime
			// steps for FixedUpdate.
			fixedTime = time;
		}

		internal static void Reset()
		{
			m_TimeScale = 1f;
			time = 0;
			deltaTime = 0;
			unscaledTime = 0;
			unscaledDeltaTime = 0;
			realtimeSinceStartup = 0;
			fixedTime = 0;
			fixedDeltaTime = EngineLoop.FrameStep;
			inFixedTimeStep = false;
			frameCount = 0;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	/// <summary>Writes log messages to the console (warnings and errors prefixed) and raises Application.logMessageReceived.</summary>
	public static partial class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context argument is ignored in every overload that takes one; Unity uses it to point
		/// at the object in the editor console.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(CultureInfo.InvariantCulture, format, args)); }

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception);
		}

		private static void Write(LogType type, object message)
		{
			string text = message != null ? message.ToString() : "Null";
			string stackTrace = "";
			Exception exception = message as Exception;
			if(exception != null)
			{
				text = exception.GetType().Name + ": " + exception.Message;
				stackTrace = exception.StackTrace ?? "";
			}
			switch(type)
			{
				case LogType.Warning:
					Console.WriteLine("Warning: " + text);
					break;
				case LogType.Error:
				case LogType.Assert:
					Console.WriteLine("Error: " + text);
					break;
				case LogType.Exception:
					Console.WriteLine("Exception: " + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
					break;
				default:
					Console.WriteLine(text);
					break;
			}
			Application.RaiseLogMessage(text, stackTrace, type);
		}
	}

	/// <summary>The running program: paths this machine can write, quitting with its messages, log events.</summary>
	public static partial class Application
	{
		private static string basePath;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>Asked before quitting; any handler returning false cancels the quit.</summary>
		public static event Func<bool> wantsToQuit;

		public static event Action quitting;

		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Each path lies under one temporary folder for this process and is created when first
		/// read, while Unity's paths come from the install location and the platform.
		/// </summary>
		private static string GetPath(string folder)
		{
			if(basePath == null)
			{
				basePath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId.ToString(CultureInfo.InvariantCulture));
			}
			string path = Path.Combine(basePath, folder);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		public static string dataPath { get { return GetPath("Data"); } }

		public static string persistentDataPath { get { return GetPath("Persistent"); } }

		public static string temporaryCachePath { get { return GetPath("Cache"); } }

		public static string streamingAssetsPath { get { return GetPath("Data/StreamingAssets"); } }

		/// <summary>
		/// Empty in this stub, so nothing is opened, where Unity hands the URL to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url)
		{
		}

		/// <summary>True for any scene name registered with SceneManager.RegisterScene.</summary>
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return SceneManagement.SceneManager.IsRegistered(levelName);
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex)
		{
			return levelIndex >= 0 && levelIndex < SceneManagement.SceneManager.sceneCountInBuildSettings;
		}

		public static void Quit()
		{
			Quit(0);
		}

		/// <summary>Asks wantsToQuit, then sends OnApplicationQuit to the scripts, raises quitting and stops the frame loop.</summary>
		public static void Quit(int exitCode)
		{
			if(EngineLoop.HasQuit)
			{
				return;
			}
			Func<bool> ask = wantsToQuit;
			if(ask != null)
			{
				foreach(Func<bool> handler in ask.GetInvocationList())
				{
					if(!handler())
					{
						return;
					}
				}
			}
			EngineLoop.ApplicationQuit(exitCode);
			Action quit = quitting;
			if(quit != null)
			{
				quit();
			}
		}

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if(handler != null)
			{
				handler(condition, stackTrace, type);
			}
		}

		internal static void Reset()
		{
			logMessageReceived = null;
			wantsToQuit = null;
			quitting = null;
			targetFrameRate = -1;
		}
	}

	/// <summary>Key-value settings kept in memory.</summary>
	public static partial class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary and Save below does nothing, so they are lost when
		/// the process ends, while Unity keeps them on disk.
		/// </summary>
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
		}
	}

	/// <summary>The screen size; the host sets it with SetResolution.</summary>
	public static partial class Screen
	{
		/// <summary>
		/// Starts at a fixed 1920 by 1080 instead of the real display size that Unity reports.
		/// </summary>
		public static int width { get; private set; } = 1920;

		public static int height { get; private set; } = 1080;

		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			width = 1920;
			height = 1080;
			fullScreen = false;
		}
	}

	/// <summary>Cursor state (kept, nothing is drawn).</summary>
	public static partial class Cursor
	{
		public static CursorLockMode lockState { get; set; }

		public static bool visible { get; set; } = true;

		/// <summary>Nothing is drawn: the cursor image is not kept.</summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}

		internal static void Reset()
		{
			lockState = CursorLockMode.None;
			visible = true;
		}
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public enum CursorMode { Auto = 0, ForceSoftware = 1 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
