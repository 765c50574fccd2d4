// Stand-in for the Unity engine's PlayerPrefs: a plain text file PlayerPrefs.txt under the root folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value keeps its kind: 'i' int, 'f' float, 's' string.
        static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();

        static string FilePath
        {
            get { return Path.Combine(Application.rootFolder, "PlayerPrefs.txt"); }
        }

        /// <summary>
        /// Stored values are read only when Load is called, and it first drops every value held in
        /// memory; Unity reads its stored prefs by itself.
        /// </summary>
        internal static void Load()
        {
            lock (values)
            {
                values.Clear();
                if (!File.Exists(FilePath))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3 && parts[0].Length == 1)
                    {
                        values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the whole text file, one tab-separated line of kind, key and value per entry,
        /// instead of the platform store Unity writes to.
        /// </summary>
        public static void Save()
        {
            lock (values)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in values)
                {
                    sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static void Set(string key, char kind, string value)
        {
            lock (values)
            {
                values[key] = new KeyValuePair<char, string>(kind, value);
            }
        }

        static bool TryGet(string key, char kind, out string value)
        {
            lock (values)
            {
                KeyValuePair<char, string> v;
                value = null;
                if (values.TryGetValue(key, out v) && v.Key == kind)
                {
                    value = v.Value;
                    return true;
                }
                return false;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return TryGet(key, 'i', out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v;
            return TryGet(key, 'f', out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return TryGet(key, 's', out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }
    }
}
