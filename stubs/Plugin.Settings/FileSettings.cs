// Stand-in for Plugin.Settings: key/value settings kept in a text file, read on first use and rewritten on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    // File: $PHONE_DATA_DIR/Plugin.Settings.txt, or <LocalApplicationData>/Plugin.Settings/Plugin.Settings.txt.
    // One "key<TAB>value" line per setting, both URI-escaped; values are stored in invariant text form.
    // The path is worked out on every call, so pointing PHONE_DATA_DIR elsewhere switches to (and loads) that file.
    internal sealed class FileSettings : ISettings
    {
        const string FileName = "Plugin.Settings.txt";

        readonly object gate = new object();
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);
        string loadedPath;

        /// <summary>
        /// Settings live in a plain text file under PHONE_DATA_DIR or the local application data
        /// folder, whereas Plugin.Settings keeps them in each platform's own preference store
        /// (SharedPreferences on Android, NSUserDefaults on iOS), so values written here never
        /// reach those stores.
        /// </summary>
        static string CurrentPath()
        {
            var dir = Environment.GetEnvironmentVariable("PHONE_DATA_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Plugin.Settings");
            return Path.Combine(dir, FileName);
        }

        // Must be called under the lock.
        string EnsureLoaded()
        {
            var path = CurrentPath();
            if (path == loadedPath)
                return path;

            values.Clear();
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    var tab = line.IndexOf('\t');
                    if (tab <= 0)
                        continue;
                    values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            }
            loadedPath = path;
            return path;
        }

        // Must be called under the lock.
        void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var text = new StringBuilder();
            foreach (var pair in values)
                text.Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(pair.Value)).Append('\n');
            var temp = path + ".tmp";
            File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }

        string Read(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                EnsureLoaded();
                return values.TryGetValue(key, out var text) ? text : null;
            }
        }

        bool Write(string key, string text)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                var path = EnsureLoaded();
                if (text == null)
                {
                    if (!values.Remove(key))
                        return true;
                }
                else
                {
                    if (values.TryGetValue(key, out var old) && old == text)
                        return true;
                    values[key] = text;
                }
                Save(path);
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            return Read(key) ?? defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            return bool.TryParse(Read(key), out var value) ? value : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
        {
            return DateTime.TryParse(Read(key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value) ? value : defaultValue;
        }

        // A null string removes the key, so the next read gives the caller's default again.
        public bool AddOrUpdateValue(string key, string value) => Write(key, value);

        public bool AddOrUpdateValue(string key, bool value) => Write(key, value ? "True" : "False");

        public bool AddOrUpdateValue(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public bool AddOrUpdateValue(string key, DateTime value) => Write(key, value.ToString("o", CultureInfo.InvariantCulture));

        public void Clear()
        {
            lock (gate)
            {
                var path = EnsureLoaded();
                values.Clear();
                if (File.Exists(path))
                    File.Delete(path);
            }
        }
    }
}
