// Stand-in for the Smart Localization asset's LanguageManager: keeps the language last chosen and gives a key's
// text in it from the translation tables (StreamingAssets/Localization.txt: a first line naming the languages,
// then a key a line with its text in each, comma separated).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		private static LanguageManager instance;
		private readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
		private string[] languages;

		public static LanguageManager Instance
		{
			get { return instance ?? (instance = new LanguageManager()); }
		}

		public string LoadedLanguage { get; private set; }

		private LanguageManager()
		{
			foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Localization.txt")))
			{
				string[] cells = line.Split(',');
				if (languages == null) languages = cells;
				else texts[cells[0]] = cells;
			}
		}

		public void ChangeLanguage(string language)
		{
			LoadedLanguage = language;
		}

		public string GetTextValue(string key)
		{
			string[] cells;
			int column = Array.IndexOf(languages, LoadedLanguage);
			if (column > 0 && texts.TryGetValue(key, out cells)) return cells[column];
			Debug.LogError("LanguageManager: no text for " + key + " in " + LoadedLanguage);
			return null;
		}
	}
}
