// Stand-in for Unity's Resources and TextAsset (not Unity): registered assets, else Resources/<path>.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> files = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }

		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out Object o) || files.TryGetValue(path, out o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			// Line endings become \n here, while Unity's TextAsset.text keeps the file's own.
			TextAsset t = new TextAsset(File.ReadAllText(file).Replace("\r\n", "\n")) { name = Path.GetFileName(path) };
			files[path] = t;
			return t;
		}

		public static void ResetState()
		{
			assets.Clear();
			files.Clear();
		}
	}
}
