/*
 * Loads a JSON string table for a locale from Resources/Localization and falls back to en_US when
 * no file exists for that locale. Get looks strings up by key.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono
{
	public class LocalizationService : ILanguageFileMatcher
	{
		public const string DefaultLanguage = "en_US";
		private const string FOLDER = "Localization/";

		private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public LocalizationService(string locale)
		{
			LanguageFilename = GetLanguageFilenameWithLocale(locale);
			// Each JSON entry's string value is stored by key; assigning through the indexer lets
			// a repeated key take the last value.
			foreach (KeyValuePair<string, JSONValue> kvp in JSONObject.Parse(Resources.Load<TextAsset>(FOLDER + LanguageFilename).text))
			{
				strings[kvp.Key] = kvp.Value.Str;
			}
		}

		public string LanguageFilename { get; private set; }

		public string GetLanguageFilenameWithLocale(string value)
		{
			// The locale counts as available only if a TextAsset with that name loads.
			return Resources.Load<TextAsset>(FOLDER + value) != null ? value : DefaultLanguage;
		}

		public string Get(string key)
		{
			string text;
			// A null or unknown key comes back unchanged, so Get("MISSING") returns "MISSING".
			return key != null && strings.TryGetValue(key, out text) ? text : key;
		}
	}
}
