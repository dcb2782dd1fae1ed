/*
 * PlayerPrefs with a read that tells whether the key was saved.
 */
using UnityEngine;

namespace PRIDALIN
{
    public static class PlayerPrefsX
    {
        /// <summary>
        /// PlayerPrefs opens itself on first use; nothing to prepare.
        /// </summary>
        public static void Init()
        {
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetInt(string key, out int value)
        {
            value = PlayerPrefs.GetInt(key);
            return PlayerPrefs.HasKey(key);
        }
    }
}
