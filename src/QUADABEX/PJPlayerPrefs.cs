using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Typed values and string lists kept in PlayerPrefs. A bool is stored as 1 or 0; a list is
    /// stored as one string, its items joined by LIST_SEPARATOR.
    /// </summary>
    public static class PJPlayerPrefs
    {
        private const char LIST_SEPARATOR = '\n';

        #region Value
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
        #endregion

        #region List
        /// <summary>
        /// A new list each call; an absent key gives an empty list.
        /// </summary>
        public static List<string> GetList(string key)
        {
            string value = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(value))
            {
                return new List<string>();
            }

            return new List<string>(value.Split(LIST_SEPARATOR));
        }

        public static void SetList<T>(string key, List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                DeleteKey(key);
                return;
            }

            string[] items = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                items[i] = list[i].ToString();
            }

            SetString(key, string.Join(LIST_SEPARATOR.ToString(), items));
        }

        /// <summary>
        /// Adds the value's text to the list under the key unless the list already holds it.
        /// </summary>
        public static void AddList(string key, object value)
        {
            List<string> list = GetList(key);
            string item = value.ToString();
            if (list.Contains(item))
            {
                return;
            }

            list.Add(item);
            SetList(key, list);
        }
        #endregion
    }
}
