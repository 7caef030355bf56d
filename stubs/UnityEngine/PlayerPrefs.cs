// Stand-in for Unity's PlayerPrefs (UnityEngine), see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in <persistentDataPath>/playerprefs.txt, one "key<TAB>type<TAB>value" a line (tab, newline and backslash escaped);
	// read on first use, written by Save(), Application.Quit and at process exit (as Unity writes them on quit).
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> prefs;
		static string loadedFrom;

		static Dictionary<string, string[]> All
		{
			get
			{
				string file = FilePath;
				if (prefs != null && loadedFrom == file) return prefs;
				// The exit hook is added once, at the first load; when the path changes later, the
				// old set is saved to its own file first. Errors at exit are swallowed.
				if (prefs == null) AppDomain.CurrentDomain.ProcessExit += delegate { try { Save(); } catch (IOException) { } catch (UnauthorizedAccessException) { } };
				else Save();
				prefs = new Dictionary<string, string[]>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3) prefs[Unescape(p[0])] = new[] { p[1], Unescape(p[2]) };
					}
				return prefs;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		public static void DeleteKey(string key) { All.Remove(key); }

		public static int GetInt(string key, int defaultValue)
		{
			string[] v;
			return All.TryGetValue(key, out v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string[] v;
			return All.TryGetValue(key, out v) && v[0] == "string" ? v[1] : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		/// <summary>
		/// Unlike Unity, there is no GetFloat here, so a float entry is only written out; GetInt
		/// gives the default for it.
		/// </summary>
		public static void SetFloat(string key, float value) { All[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) }; }
		public static void SetInt(string key, int value) { All[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { All[key] = new[] { "string", value ?? "" }; }

		public static void Save()
		{
			if (prefs == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string[]> e in prefs) sb.Append(Escape(e.Key)).Append('\t').Append(e.Value[0]).Append('\t').Append(Escape(e.Value[1])).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}
}
