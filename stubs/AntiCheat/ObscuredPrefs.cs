// Replacement for Anti-Cheat Toolkit ObscuredPrefs: typed values kept through the engine's PlayerPrefs with key and value masked (reversible XOR + base64).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private static readonly byte[] Mask = Encoding.UTF8.GetBytes("ObscuredPrefsMask");

        private static string Obscure(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            for (int i = 0; i < b.Length; i++) b[i] ^= Mask[i % Mask.Length];
            return Convert.ToBase64String(b);
        }

        private static string Reveal(string s)
        {
            try
            {
                byte[] b = Convert.FromBase64String(s);
                for (int i = 0; i < b.Length; i++) b[i] ^= Mask[i % Mask.Length];
                return Encoding.UTF8.GetString(b);
            }
            catch (FormatException) { return null; }
        }

        // Stored form: "<type tag>:<value>", masked; a value read back under another type answers the default.
        private static void Write(string key, char tag, string value)
        {
            PlayerPrefs.SetString(Obscure(key), Obscure(tag + ":" + value));
        }

        private static string Read(string key, char tag)
        {
            string k = Obscure(key);
            if (!PlayerPrefs.HasKey(k)) return null;
            string raw = Reveal(PlayerPrefs.GetString(k, ""));
            if (raw == null || raw.Length < 2 || raw[0] != tag || raw[1] != ':') return null;
            return raw.Substring(2);
        }

        public static void SetInt(string key, int value) { Write(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Read(key, 'i');
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }

        public static void SetFloat(string key, float value) { Write(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Read(key, 'f');
            return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }

        public static void SetString(string key, string value) { Write(key, 's', value ?? ""); }
        public static string GetString(string key, string defaultValue = "")
        {
            return Read(key, 's') ?? defaultValue;
        }

        public static void SetBool(string key, bool value) { Write(key, 'b', value ? "1" : "0"); }
        public static bool GetBool(string key, bool defaultValue = false)
        {
            string v = Read(key, 'b');
            return v == null ? defaultValue : v == "1";
        }

        public static void SetByteArray(string key, byte[] value) { Write(key, 'a', Convert.ToBase64String(value ?? new byte[0])); }
        public static byte[] GetByteArray(string key, byte defaultValue = 0, int defaultLength = 0)
        {
            string v = Read(key, 'a');
            if (v != null) return Convert.FromBase64String(v);
            byte[] d = new byte[defaultLength];
            for (int i = 0; i < d.Length; i++) d[i] = defaultValue;
            return d;
        }

        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Obscure(key)); }
    }
}
