/*
 * Loads every key and value from the file once, when the object is constructed, and serves reads
 * from that dictionary, while each SetValue rewrites the whole file. Values are stored as text
 * made by the type's TypeConverter in the invariant culture. Keys and values are URI-escaped, so
 * an '=' or a line break inside them survives the round trip. One lock on the dictionary keeps
 * reads and writes in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Services
{
    /// <summary>
    /// Settings as "key=value" lines in a file (by default settings.txt in the user's RalnoVan
    /// application-data folder); every change is written at once.
    /// </summary>
    [Export(typeof(IAppSettingsAccessor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AppSettingsAccessor : IAppSettingsAccessor
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public AppSettingsAccessor()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalnoVan", "settings.txt"))
        {
        }

        public AppSettingsAccessor(string path)
        {
            _path = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    // Lines with no '=' or with an empty key are skipped, and a key that appears
                    // twice in the file keeps its last value.
                    if (split > 0)
                        _values[Uri.UnescapeDataString(line.Substring(0, split))] = Uri.UnescapeDataString(line.Substring(split + 1));
                }
            }
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            lock (_values)
            {
                if (!_values.TryGetValue(key, out string text))
                    return defaultValue;
                // Stored text that the converter cannot read, such as "abc" for an int, throws
                // instead of returning the default.
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
            }
        }

        public void SetValue<T>(string key, T value)
        {
            lock (_values)
            {
                _values[key] = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
                File.WriteAllLines(_path, _values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value)));
            }
        }
    }
}
