// A small working replacement for the SmartLocalization plugin's LanguageManager, not the real one.
// A language table is the TextAsset Localization/Language.<code> of key=value lines; the default
// language is "en".
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager instance;

        private string languageCode = "en";
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        private LanguageManager()
        {
            ChangeLanguage("en");
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new LanguageManager();
                return instance;
            }
        }

        public string GetSystemLanguageEnglishName()
        {
            return Application.systemLanguage.ToString();
        }

        public bool IsLanguageSupportedEnglishName(string englishName)
        {
            string code = CodeOf(englishName);
            return code != null && LoadTable(code) != null;
        }

        // The system language's code, null when no language has that English name.
        public string GetSupportedSystemLanguageCode()
        {
            return CodeOf(GetSystemLanguageEnglishName());
        }

        // Loads that language's table; with no such table the current language stays.
        public void ChangeLanguage(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
                return;
            Dictionary<string, string> table = LoadTable(languageCode);
            if (table == null)
                return;
            this.languageCode = languageCode;
            texts = table;
        }

        // null when the key is missing.
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
                return value;
            return null;
        }

        public GameObject GetPrefab(string key)
        {
            return Resources.Load("Localization/" + languageCode + "/" + key) as GameObject;
        }

        // The two-letter code of the neutral culture with that English name, or null.
        private static string CodeOf(string englishName)
        {
            if (string.IsNullOrEmpty(englishName))
                return null;
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures)) {
                if (culture.Name != "" && string.Equals(culture.EnglishName, englishName, StringComparison.OrdinalIgnoreCase))
                    return culture.TwoLetterISOLanguageName;
            }
            return null;
        }

        // The table of key=value lines (split at the first '='), or null when there is none.
        private static Dictionary<string, string> LoadTable(string code)
        {
            TextAsset asset = Resources.Load("Localization/Language." + code) as TextAsset;
            if (asset == null)
                return null;
            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (string rawLine in (asset.text ?? "").Split('\n')) {
                string line = rawLine.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (line.Trim() == "" || eq < 0)
                    continue;
                table[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return table;
        }
    }
}
