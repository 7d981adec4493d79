// Stand-in for UnityEngine.PlayerPrefs: key-value settings kept in a file in the save folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Keeps the settings in a text file under Application.persistentDataPath instead of Unity's
	/// per-platform store. Unlike Unity, which writes on Save or on quit, it rewrites the whole
	/// file on every set.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		// One "key<TAB>value" a line, with backslash escapes; read again when the save folder changes.
		static Dictionary<string, string> Values {
			get {
				string path = FilePath;
				if (values != null && loadedFrom == path)
					return values;
				values = new Dictionary<string, string> ();
				loadedFrom = path;
				if (File.Exists (path))
					foreach (string line in File.ReadAllLines (path)) {
						int tab = line.IndexOf ('\t');
						if (tab > 0)
							values[Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
					}
				return values;
			}
		}

		static string Escape (string s) {
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r");
		}

		static string Unescape (string s) {
			var sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else {
					sb.Append (s[i]);
				}
			}
			return sb.ToString ();
		}

		static void Set (string key, string value) {
			Values[key] = value;
			Save ();
		}

		public static void Save () {
			var sb = new StringBuilder ();
			foreach (var pair in Values)
				sb.Append (Escape (pair.Key)).Append ('\t').Append (Escape (pair.Value)).Append ('\n');
			File.WriteAllText (FilePath, sb.ToString ());
		}

		public static void DeleteAll () {
			Values.Clear ();
			Save ();
		}

		public static void SetInt (string key, int value) {
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetString (string key, string value) {
			Set (key, value);
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue (key, out string s) && int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Values.TryGetValue (key, out string s) ? s : defaultValue;
		}
	}
}
