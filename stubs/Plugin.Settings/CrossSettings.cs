// Replacement for the Xam.Plugins.Settings package (Plugin.Settings), which the registry does not
// serve: the members the project calls. Values are kept in a file, as a phone keeps them across
// restarts; SettingsImplementation.FilePath says where.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool Contains(string key, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        /// <summary>
        /// The file holding the values; by default in the user's application data folder.
        /// </summary>
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "settings.json");

        readonly object locker = new object();

        Dictionary<string, string> Load()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
        {
            lock (locker)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue, string fileName = null)
        {
            var value = GetValueOrDefault(key, (string)null, fileName);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            lock (locker)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
            return true;
        }

        public bool AddOrUpdateValue(string key, int value, string fileName = null)
        {
            return AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture), fileName);
        }

        public bool Contains(string key, string fileName = null)
        {
            lock (locker)
                return Load().ContainsKey(key);
        }

        public void Remove(string key, string fileName = null)
        {
            lock (locker)
            {
                var values = Load();
                values.Remove(key);
                Save(values);
            }
        }

        public void Clear(string fileName = null)
        {
            lock (locker)
                Save(new Dictionary<string, string>());
        }
    }
}
