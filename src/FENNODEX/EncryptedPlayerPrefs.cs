/*
 * Stores values in PlayerPrefs encrypted, sending ints and floats through invariant-culture text
 * so that SetString and GetString are the only path to Crypto. Each write saves PlayerPrefs at
 * once. Each read falls back to the caller's default when the key is missing, its value does not
 * decrypt, or the text does not parse.
 */
using System.Globalization;
using System.Text;
using IxviLio;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// PlayerPrefs whose values are stored encrypted with IxviLio.Crypto (AES, a new IV each write,
    /// base64 text); the keys stay plain. A value that is absent or does not decrypt gives the
    /// default.
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        public static void SetString(string key, string value)
        {
            // A null value is encrypted as empty text, so reading it back gives an empty string,
            // not null.
            byte[] encrypted = Crypto.Encrypt(Encoding.UTF8.GetBytes(value ?? string.Empty));
            PlayerPrefs.SetString(key, Encoding.UTF8.GetString(encrypted));
            PlayerPrefs.Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string stored = PlayerPrefs.GetString(key, string.Empty);
            // A missing key reads as empty here, so the default is returned without calling
            // Decrypt.
            if (string.IsNullOrEmpty(stored))
            {
                return defaultValue;
            }

            byte[] decrypted = Crypto.Decrypt(Encoding.UTF8.GetBytes(stored));
            if (decrypted == null)
            {
                return defaultValue;
            }

            return Encoding.UTF8.GetString(decrypted);
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            // GetString is called with its empty default, so a missing or undecryptable value
            // gives empty text, which fails to parse and yields defaultValue.
            if (int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) == false)
            {
                return defaultValue;
            }

            return value;
        }

        public static void SetFloat(string key, float value)
        {
            // "R" writes enough digits for GetFloat's parse to give back the same float.
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            if (float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) == false)
            {
                return defaultValue;
            }

            return value;
        }
    }
}
