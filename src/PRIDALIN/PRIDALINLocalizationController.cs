/*
 * The language the texts are shown in: the player's pick, saved in PlayerPrefs, or else the
 * phone's language when it is one of Language, or else English.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class PRIDALINLocalizationController
    {
        public enum Language
        {
            /// <summary>
            /// The saved pick is stored as this enum's int, so reordering or inserting members
            /// changes which language a stored value means.
            /// </summary>
            English, German, French, Spanish, Portuguese, Russian, Italian, Dutch, Turkish, Indonesian, Chinese
        }

        const string prefKey = "PRIDALINSelectedLanguage";
        public static readonly PRIDALINLocalizationController Instance = new PRIDALINLocalizationController();

        public Language CurrentLanguage
        {
            get { return GetSelectedLanguage; }
            set { SetSelectedLanguage(value); }
        }

        public static Language GetSelectedLanguage
        {
            get
            {
                // A stored pick always wins over the phone's language.
                if (PlayerPrefs.HasKey(prefKey))
                    return (Language)PlayerPrefs.GetInt(prefKey);
                // The match goes by member name, so only a SystemLanguage whose name is also a
                // Language member (e.g. German) is taken; any other falls to English.
                string system = GetSystemLanguage.ToString();
                if (System.Enum.IsDefined(typeof(Language), system))
                    return (Language)System.Enum.Parse(typeof(Language), system);
                return Language.English;
            }
        }

        public static void SetSelectedLanguage(Language language)
        {
            PlayerPrefs.SetInt(prefKey, (int)language);
            // Save writes the prefs out at once instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        public static SystemLanguage GetSystemLanguage
        {
            get { return Application.systemLanguage; }
        }
    }
}
