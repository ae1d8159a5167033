/*
 * Gives the text for a localization key from the table StreamingAssets/Localization/strings.tsv
 * (one key<TAB>text line each). The table is read on first use; a key that it lacks comes back as is.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TimeManagerEngine
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> strings;

        private static string loadedFrom;

        public static string GetLocalizedString(string key)
        {
            string path = Path.Combine(Application.streamingAssetsPath, "Localization", "strings.tsv");
            if (strings == null || loadedFrom != path)
            {
                strings = LoadTable(path);
                loadedFrom = path;
            }

            string text;
            if (key != null && strings.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }

        private static Dictionary<string, string> LoadTable(string path)
        {
            var table = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                Debug.LogWarning("LocalizationManager: no localization table at " + path);
                return table;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    table[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            return table;
        }
    }
}
