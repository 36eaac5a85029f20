using System.Text;
using UnityEngine;

namespace SolrotixUtils
{
    /// <summary>
    /// PlayerPrefs helpers: a bool is kept as the int 1 or 0, a bool array as a string of '1' and
    /// '0' characters.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBoolArray(string key, bool[] values)
        {
            var sb = new StringBuilder(values.Length);
            foreach (var v in values)
            {
                sb.Append(v ? '1' : '0');
            }
            PlayerPrefs.SetString(key, sb.ToString());
        }

        /// <summary>
        /// The stored array, padded with defaultValue up to length entries; a missing key gives
        /// length entries of defaultValue.
        /// </summary>
        public static bool[] GetBoolArray(string key, bool defaultValue = false, int length = 0)
        {
            string s = PlayerPrefs.GetString(key, "");
            var result = new bool[Mathf.Max(s.Length, length)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = i < s.Length ? s[i] == '1' : defaultValue;
            }
            return result;
        }
    }
}
