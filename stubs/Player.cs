// Stand-in for Unity's player services (UnityEngine, UnityEngine.SceneManagement): time, input,
// application, screen, prefs, scenes, the log and GUILayout labels, kept in memory for headless runs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// As in the engine, the running sums are kept in double and handed out as float.
		internal static double now, unscaledNow, sinceLoad;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time => (float)now;
		public static float timeSinceLevelLoad => (float)sinceLoad;
		public static float timeScale = 1;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = 0;
			now = unscaledNow = sinceLoad = 0;
			timeScale = 1;
		}

		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame;
			unscaledNow += frame;
			deltaTime = frame * timeScale;
			now += deltaTime;
			sinceLoad += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> lastFrame = new HashSet<KeyCode>();

		// A key is down on the first frame it is held.
		internal static void NewFrame()
		{
			down.Clear();
			foreach (KeyCode k in held)
				if (!lastFrame.Contains(k)) down.Add(k);
			lastFrame.Clear();
			lastFrame.UnionWith(held);
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		/// <summary>"Horizontal" from the left and right arrows, "Vertical" from up and down: -1, 0 or 1.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		LinuxPlayer = 13,
		WebGLPlayer = 17
	}

	public static class Application
	{
		public static bool isEditor { get; internal set; }
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static string persistentDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "player");

		/// <summary>Sends OnApplicationQuit to every behaviour; the player quits unless one cancels.</summary>
		public static void Quit()
		{
			if (Engine.inQuit) return;
			Engine.inQuit = true;
			Engine.quitCancelled = false;
			try
			{
				Engine.SendAll("OnApplicationQuit", null);
			}
			finally
			{
				Engine.inQuit = false;
			}
			if (!Engine.quitCancelled) Engine.HasQuit = true;
		}

		public static void CancelQuit() => Engine.quitCancelled = true;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			Engine.OpenedUrls.Add(url);
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class SystemInfo
	{
		/// <summary>The processor's clock in MHz, read from /proc/cpuinfo; 0 where it is not given.</summary>
		public static int processorFrequency
		{
			get
			{
				try
				{
					foreach (string line in File.ReadLines("/proc/cpuinfo"))
						if (line.StartsWith("cpu MHz"))
							return (int)double.Parse(line.Substring(line.IndexOf(':') + 1), System.Globalization.CultureInfo.InvariantCulture);
				}
				catch (IOException) { }
				return 0;
			}
		}
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		static Resolution window, pending;
		static bool full, pendingFull;

		// The window starts at its default size, with or without a reset.
		static Screen() => Reset();

		internal static void Reset()
		{
			window = pending = new Resolution { width = 1280, height = 720, refreshRate = 60 };
			full = pendingFull = false;
		}

		public static int width => window.width;
		public static int height => window.height;
		/// <summary>The display's own resolution.</summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		// A change applies at the end of the frame: reading in the same frame gives the old value.
		public static bool fullScreen { get => full; set => pendingFull = value; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			pending.width = width;
			pending.height = height;
			pendingFull = fullscreen;
		}

		internal static void Apply()
		{
			window = pending;
			full = pendingFull;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => values[key] = value;
		public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
		public static bool HasKey(string key) => values.ContainsKey(key);
		// The prefs live in memory for the run, so there is nothing further to write.
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void Label(string text) => Engine.Labels.Add(text);
		public static void EndArea() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		public int buildIndex { get; }
		internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Engine.activeScene;
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, -1);
		public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(null, sceneBuildIndex);
	}
}

namespace UnityEngine.Animations
{
	// The scripts only name this namespace; a type must be in it for it to exist.
	public enum Axis
	{
		None = 0
	}
}
