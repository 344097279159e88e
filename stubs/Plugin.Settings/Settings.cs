// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current keeps bool and string
// values as JSON in <LocalApplicationData>/ValmeRia/settings.json, read on every get and written on
// every set.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    internal sealed class FileSettings : ISettings
    {
        /// <summary>
        /// Worked out on each use, so a test can give the machine another data folder
        /// (XDG_DATA_HOME); DoNotVerify, as the folder may not exist yet on a new machine.
        /// </summary>
        private static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "ValmeRia",
            "settings.json");

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            bool.TryParse(GetValueOrDefault(key, (string)null), out var value) ? value : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) =>
            Read().TryGetValue(key, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, bool value) => AddOrUpdateValue(key, value.ToString());

        public bool AddOrUpdateValue(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            return true;
        }

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();
    }
}
