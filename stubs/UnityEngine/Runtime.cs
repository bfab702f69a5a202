// Stand-in for Unity's engine API (UnityEngine): Time, Input (fed by the host), Random, PlayerPrefs (a file),
// Application, Debug, Screen, QualitySettings, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Driven by Engine.Step: a frame is Engine.FrameTime scaled by timeScale, with one FixedUpdate and physics step of
	// that same length (none while timeScale is 0); fixedDeltaTime only keeps the value the game sets.
	// realtimeSinceStartup is the unscaled sum of frame times, not the wall clock.
	public static class Time
	{
		internal static double timeD, realD, levelLoadTime;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)timeD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
		public static float realtimeSinceStartup { get { return (float)realD; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeD = realD = levelLoadTime = 0;
			deltaTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}

	// The host sets buttons, axes and keys; GetButtonDown/GetKeyDown are true only in the first frame after the press.
	public static class Input
	{
		class State
		{
			public bool held;
			public int downFrame = -1, upFrame = -1;
		}

		static readonly Dictionary<object, State> states = new Dictionary<object, State>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetButton(string name, bool down) { Set(name, down); }
		public static void SetKey(KeyCode key, bool down) { Set(key, down); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void ClearAll() { states.Clear(); axes.Clear(); }

		static void Set(object id, bool down)
		{
			State s;
			if (!states.TryGetValue(id, out s))
				states[id] = s = new State();
			if (s.held == down)
				return;
			s.held = down;
			if (down)
				s.downFrame = Time.frameCount + 1;
			else
				s.upFrame = Time.frameCount + 1;
		}

		static State Get(object id)
		{
			State s;
			return states.TryGetValue(id, out s) ? s : new State();
		}

		public static bool GetButton(string name) { return Get(name).held; }
		public static bool GetButtonDown(string name) { State s = Get(name); return s.held && s.downFrame == Time.frameCount; }
		public static bool GetButtonUp(string name) { State s = Get(name); return !s.held && s.upFrame == Time.frameCount; }
		public static bool GetKey(KeyCode key) { return Get(key).held; }
		public static bool GetKeyDown(KeyCode key) { State s = Get(key); return s.held && s.downFrame == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { State s = Get(key); return !s.held && s.upFrame == Time.frameCount; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(Engine.DefaultSeed);
		static int seedValue = Engine.DefaultSeed;

		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do
					v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1e-6f); return v.normalized; } }
	}

	// Kept in Folder/PlayerPrefs.txt, one "key<TAB>type<TAB>value" line each (type i, f or s; tabs, newlines and
	// backslashes escaped). Loaded on first use; written on Save() and on every change.
	public static class PlayerPrefs
	{
		static string folder;
		static Dictionary<string, object> data;

		public static string Folder
		{
			get { return folder ?? (folder = Environment.GetEnvironmentVariable("SMW_SAVE_DIR") is string d && d.Length > 0 ? d : Path.Combine(Directory.GetCurrentDirectory(), "SaveData")); }
			set { folder = value; data = null; }
		}

		static string FilePath { get { return Path.Combine(Folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null)
					return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3)
							continue;
						string v = Unescape(p[2]);
						if (p[1] == "i")
							data[Unescape(p[0])] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[1] == "f")
							data[Unescape(p[0])] = float.Parse(v, CultureInfo.InvariantCulture);
						else
							data[Unescape(p[0])] = v;
					}
				return data;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Data)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				lines.Add(Escape(p.Key) + "\t" + type + "\t" + Escape(v));
			}
			File.WriteAllLines(FilePath, lines);
		}

		static void Put(string key, object value) { Data[key] = value; Save(); }

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return Engine.CurrentScene; } }

		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void Quit() { Console.Out.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Log("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}
}
