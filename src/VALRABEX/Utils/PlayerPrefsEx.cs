using UnityEngine;

namespace VALRABEX.Utils
{
    /// <summary>
    /// The wheel's own values, kept in PlayerPrefs, so PlayerPrefs.DeleteAll clears them too.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
