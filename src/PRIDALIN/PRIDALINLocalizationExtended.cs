/*
 * Translates the scripts' English texts into the selected language with the table in
 * Resources/PRIDALINData/Translations.txt: tab-separated, the first row names a Language in each
 * column after the first, each other row holds an English text and its translations. A text with
 * no translation in that language comes back unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN
{
    public static class PRIDALINLocalizationExtended
    {
        static Dictionary<string, string> table;

        public static string TranslateIfAvailable(this string text)
        {
            if (table == null)
                LoadTable();
            string translation;
            if (table.TryGetValue(PRIDALINLocalizationController.GetSelectedLanguage + "\t" + text, out translation))
                return translation;
            return text;
        }

        static void LoadTable()
        {
            table = new Dictionary<string, string>();
            TextAsset file = Resources.Load<TextAsset>("PRIDALINData/Translations");
            string[] rows = file.text.Replace("\r", "").Split('\n');
            string[] languages = rows[0].Split('\t');
            for (int r = 1; r < rows.Length; r++)
            {
                string[] cells = rows[r].Split('\t');
                for (int c = 1; c < cells.Length && c < languages.Length; c++)
                {
                    if (cells[c].Length > 0)
                        table[languages[c] + "\t" + cells[0]] = cells[c];
                }
            }
            Resources.UnloadAsset(file);
        }
    }
}
