// Stand-in for Unity's PlayerPrefs: kept in a plain text file in a "prefs" folder under
// Application.persistentDataPath (whose own files are the game's), so progress survives a restart. One "type key=value" line a key, both escaped as in URLs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string File => Path.Combine(Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "prefs")).FullName, "PlayerPrefs.txt");

        /// <summary>
        /// Nothing is read until the host calls this, unlike Unity, which loads saved prefs by
        /// itself.
        /// </summary>
        internal static void Load()
        {
            values.Clear();
            if (!System.IO.File.Exists(File)) return;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                int space = line.IndexOf(' '), eq = line.IndexOf('=');
                if (space < 0 || eq < space) continue;
                string type = line.Substring(0, space), key = Unescape(line.Substring(space + 1, eq - space - 1)), value = Unescape(line.Substring(eq + 1));
                values[key] = type == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : type == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        public static void Save() => System.IO.File.WriteAllLines(File, values.Select(p =>
            (p.Value is int ? "int " : p.Value is float ? "float " : "string ") + Escape(p.Key) + "=" + Escape(System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))));

        static string Escape(string s) => System.Uri.EscapeDataString(s);
        static string Unescape(string s) => System.Uri.UnescapeDataString(s);

        /// <summary>
        /// Each set and delete rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}
