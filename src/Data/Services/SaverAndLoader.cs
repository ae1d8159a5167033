/*
 * Keeps single values between runs under a key, where PlayerPrefs keeps them: a value is stored as
 * its text and converted back to the asked type on load; a missing value loads as the given default.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Data.Services
{
    public static class SaverAndLoader
    {
        public static T Load<T>(string key, T defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return defaultValue;
            }

            return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
        }

        public static void Save<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }
    }
}
