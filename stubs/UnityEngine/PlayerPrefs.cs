// Stand-in for Unity's engine API (UnityEngine): PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in Folder/PlayerPrefs.txt, one "key<TAB>type<TAB>value" line each (type i, f or s; tabs, newlines and
	// backslashes escaped). Loaded on first use; written on Save() and on every change.
	public static class PlayerPrefs
	{
		static string folder;
		static Dictionary<string, object> data;

		public static string Folder
		{
			// Unity has no Folder property; here the store lives in SMW_SAVE_DIR when that is set
			// and non-empty, else in SaveData under the working directory.
			get { return folder ?? (folder = Environment.GetEnvironmentVariable("SMW_SAVE_DIR") is string d && d.Length > 0 ? d : Path.Combine(Directory.GetCurrentDirectory(), "SaveData")); }
			// Setting it drops the cached data, so the next read loads the file in the new folder.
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
		public static void DeleteAll() { Data.Clear(); Save(); }
	}
}
