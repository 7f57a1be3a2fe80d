using System.Collections.Generic;
using System.IO;

namespace ALVERIX.VketCloudSDK.Core
{
    /// <summary>
    /// Looks up the SDK's texts by key in the table shipped inside the assembly. The table holds
    /// English; other languages fall back to it, and an unknown key returns itself.
    /// </summary>
    public static class TranslationDatabase
    {
        private static Dictionary<string, string> english;

        /// <summary>
        /// The text in TranslationSettings' language; only English is shipped, so every language
        /// reads the English table.
        /// </summary>
        public static string GetTranslation(string key)
        {
            english ??= Load();
            return english.TryGetValue(key, out var text) ? text : key;
        }

        /// <summary>
        /// Each line of the table is "key,text"; texts hold no comma.
        /// </summary>
        private static Dictionary<string, string> Load()
        {
            var table = new Dictionary<string, string>();
            using (var stream = typeof(TranslationDatabase).Assembly.GetManifestResourceStream("Translations.csv"))
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var comma = line.IndexOf(',');
                    if (comma > 0)
                    {
                        table[line.Substring(0, comma)] = line.Substring(comma + 1);
                    }
                }
            }
            return table;
        }
    }
}
