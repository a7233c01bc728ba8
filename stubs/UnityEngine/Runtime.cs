// Stand-in for Unity's runtime services: Application, Resources, Time, Screen, QualitySettings, PlayerPrefs, Debug, Input, network state, WWW and AssetBundle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Host-driven runtime services: the data and download folders come from environment variables,
	/// preferences live in a text file, input is set by the host and cleared by EndFrame, and WWW
	/// and AssetBundle instances add themselves to Engine's lists.
	/// </summary>
	public static class Application
	{
		/// <summary>
		/// Always false here, whereas Unity returns true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		/// <summary>The folder in the setting PLAYER_DATA_DIR, else "save" in the working directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYER_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevelAdditive(name); }
		/// <summary>
		/// Only logs the address, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadPrefab(path); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second, whereas Unity reports the measured time of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}

	/// <summary>Kept in the file "prefs.txt" in persistentDataPath, one key and value a line.</summary>
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, float> Read()
		{
			Dictionary<string, float> values = new Dictionary<string, float>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.LastIndexOf('\t');
					if (tab > 0)
						values[line.Substring(0, tab)] = float.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
				}
			return values;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Dictionary<string, float> values = Read();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, float> kv in values)
				lines.Add(kv.Key + "\t" + kv.Value.ToString("R", CultureInfo.InvariantCulture));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	/// <summary>Device input as the host sets it; a key is down for one frame.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>One finger: a new phase at a position; Ended lifts it after the frame.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			touches.Clear();
			Touch t = new Touch();
			t.phase = phase;
			t.position = position;
			touches.Add(t);
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			for (int i = touches.Count - 1; i >= 0; i--)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					touches.RemoveAt(i);
				else
				{
					t.phase = TouchPhase.Stationary;
					touches[i] = t;
				}
			}
		}

		internal static void Clear()
		{
			axes.Clear();
			touches.Clear();
			keysDown.Clear();
			acceleration = Vector3.zero;
		}
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

	public static class iPhoneSettings
	{
		public static iPhoneNetworkReachability internetReachability { get; set; } = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
	}

	public class AssetBundle : Object
	{
		public readonly byte[] bytes;

		public AssetBundle(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
			Engine.assets.Add(this);
		}

		/// <summary>
		/// Ignores its argument, whereas Unity, given true, also destroys the objects already
		/// loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	/// <summary>
	/// Downloads the file named by the URL's last path segment from the folder in the setting
	/// BUNDLE_SERVER_DIR, a quarter of it each frame.
	/// </summary>
	public class WWW
	{
		public readonly string url;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public AssetBundle assetBundle { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Engine.downloads.Add(this);
		}

		internal void Advance()
		{
			progress = Math.Min(1f, progress + 0.25f);
			if (progress < 1f)
				return;
			Uri uri = new Uri(url);
			string file = uri.Segments[uri.Segments.Length - 1];
			string dir = Environment.GetEnvironmentVariable("BUNDLE_SERVER_DIR");
			if (string.IsNullOrEmpty(dir))
				error = "Couldn't resolve host '" + uri.Host + "'";
			else if (!File.Exists(Path.Combine(dir, file)))
				error = "404 Not Found";
			else
				assetBundle = new AssetBundle(file, File.ReadAllBytes(Path.Combine(dir, file)));
			isDone = true;
			Engine.downloads.Remove(this);
		}
	}
}
