// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current keeps bool and string
// values in a key=value text file, <LocalApplicationData>/ValmeRia/settings.txt, read on every get
// and rewritten on every set. Backslash, '=', CR and LF are escaped so any key or value fits on one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
        private readonly object gate = new object();

        /// <summary>
        /// Worked out on each use, so a change of the user's data folder (XDG_DATA_HOME on Linux)
        /// takes effect at once. DoNotVerify: without it a folder that does not exist yet (a new
        /// machine's ~/.local/share) comes back empty and the file would land in the working folder.
        /// </summary>
        private static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "ValmeRia",
            "settings.txt");

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            var text = GetValueOrDefault(key, (string)null);

            return bool.TryParse(text, out var value) ? value : defaultValue;
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
            {
                return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            return AddOrUpdateValue(key, value.ToString());
        }

        /// <summary>
        /// Stores the value (null removes the key); returns whether the stored value changed.
        /// </summary>
        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Read();
                values.TryGetValue(key, out var old);

                if (old == value)
                {
                    return false;
                }

                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                Write(values);
                return true;
            }
        }

        private static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            var path = FilePath;

            if (!File.Exists(path))
            {
                return values;
            }

            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var separator = FindSeparator(line);

                if (separator < 0)
                {
                    continue;
                }

                values[Unescape(line.Substring(0, separator))] = Unescape(line.Substring(separator + 1));
            }

            return values;
        }

        private static void Write(Dictionary<string, string> values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            var text = new StringBuilder();

            foreach (var pair in values)
            {
                text.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            }

            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// The index of the first '=' not escaped by a backslash, or -1.
        /// </summary>
        private static int FindSeparator(string line)
        {
            for (var i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\')
                {
                    i++;
                }
                else if (line[i] == '=')
                {
                    return i;
                }
            }

            return -1;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("=", "\\=").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder(text.Length);

            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length)
                {
                    result.Append(text[i]);
                    continue;
                }

                i++;

                switch (text[i])
                {
                    case 'n':
                        result.Append('\n');
                        break;
                    case 'r':
                        result.Append('\r');
                        break;
                    default:
                        result.Append(text[i]);
                        break;
                }
            }

            return result.ToString();
        }
    }
}
