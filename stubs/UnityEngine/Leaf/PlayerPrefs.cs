// Stand-in for Unity's PlayerPrefs (not Unity): kept in playerprefs.txt in Application.persistentDataPath, read at each get, written at each set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int t = line.IndexOf('\t');
					if (t > 0) d[line.Substring(0, t)] = line.Substring(t + 1);
				}
			return d;
		}

		/// <summary>
		/// Each set rewrites the whole file, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or a quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Dictionary<string, string> d = Read();
			d[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in d) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) => Read().ContainsKey(key);

		public static int GetInt(string key) =>
			Read().TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

		public static float GetFloat(string key) =>
			Read().TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}
}
