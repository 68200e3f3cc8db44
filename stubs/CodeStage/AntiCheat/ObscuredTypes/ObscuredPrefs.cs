// Stand-in for Code Stage's Anti-Cheat Toolkit ObscuredPrefs (a paid engine asset): tamper-checked prefs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static event Action onAlterationDetected;

        // Each value is kept in PlayerPrefs under its own key as "scrambled text:check", where the
        // text is XORed with a fixed byte and base64-coded and the check hashes the key and the text.
        static int Check(string key, string text)
        {
            int h = 5381;
            foreach (char c in key + "\n" + text) h = h * 33 ^ c;
            return h;
        }

        static void SetText(string key, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= 0x5A;
            PlayerPrefs.SetString(key, Convert.ToBase64String(bytes) + ":" + Check(key, text));
        }

        // Null where the key is missing or its value was altered (then onAlterationDetected is raised).
        static string GetText(string key)
        {
            if (!PlayerPrefs.HasKey(key)) return null;
            string stored = PlayerPrefs.GetString(key);
            try
            {
                int pos = stored.LastIndexOf(':');
                byte[] bytes = Convert.FromBase64String(stored.Substring(0, pos));
                for (int i = 0; i < bytes.Length; i++) bytes[i] ^= 0x5A;
                string text = Encoding.UTF8.GetString(bytes);
                if (stored.Substring(pos + 1) == Check(key, text).ToString()) return text;
            }
            catch (FormatException) { }
            catch (ArgumentOutOfRangeException) { }
            if (onAlterationDetected != null) onAlterationDetected();
            return null;
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
        public static void Save() { PlayerPrefs.Save(); }

        public static void SetInt(string key, int value) { SetText(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { SetText(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { SetText(key, value); }
        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }

        public static int GetInt(string key)
        {
            int v;
            return int.TryParse(GetText(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public static float GetFloat(string key)
        {
            float v;
            return float.TryParse(GetText(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
        }

        public static string GetString(string key) { return GetText(key) ?? ""; }
        public static bool GetBool(string key) { return GetInt(key) != 0; }
    }
}
