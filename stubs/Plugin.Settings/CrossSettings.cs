// Stand-in for Xam.Plugins.Settings (not served here): CrossSettings.Current, kept in memory and written
// through to a json file.
using System.Text.Json;
using System.Text.Json.Nodes;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings;

public static class CrossSettings
{
    private static readonly object Lock = new();
    private static string _filePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Plugin.Settings", "settings.json");
    private static ISettings? _current;

    /// <summary>The json file behind <see cref="Current"/>; setting it makes the next Current read that file.</summary>
    public static string FilePath
    {
        get
        {
            lock (Lock)
                return _filePath;
        }
        set
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(value);
            lock (Lock)
            {
                _filePath = value;
                _current = null;
            }
        }
    }

    /// <summary>
    /// The stub keeps the values in memory, read from the json file at FilePath on the first read
    /// after start or after FilePath is set, and rewrites that file on each change, unlike the
    /// plugin, which keeps settings in the platform's own preference store.
    /// </summary>
    public static ISettings Current
    {
        get
        {
            lock (Lock)
                return _current ??= new JsonFileSettings(_filePath);
        }
    }

    private sealed class JsonFileSettings : ISettings
    {
        private readonly object _lock = new();
        private readonly string _path;
        private readonly JsonObject _values;

        public JsonFileSettings(string path)
        {
            _path = path;
            _values = File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject stored ? stored : new JsonObject();
        }

        public bool AddOrUpdateValue(string key, string? value) => Store(key, value is null ? null : JsonValue.Create(value));

        public bool AddOrUpdateValue(string key, int value) => Store(key, JsonValue.Create(value));

        public string? GetValueOrDefault(string key, string? defaultValue)
        {
            lock (_lock)
                return _values[key] is JsonValue value && value.TryGetValue(out string? text) ? text : defaultValue;
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            lock (_lock)
                return _values[key] is JsonValue value && value.GetValueKind() == JsonValueKind.Number && value.TryGetValue(out int number)
                    ? number
                    : defaultValue;
        }

        private bool Store(string key, JsonValue? value)
        {
            ArgumentNullException.ThrowIfNull(key);
            lock (_lock)
            {
                if (JsonNode.DeepEquals(_values[key], value) && (value is not null || !_values.ContainsKey(key)))
                    return false;

                if (value is null)
                    _values.Remove(key);
                else
                    _values[key] = value;

                Save();
                return true;
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path))!);
            var temporary = _path + ".tmp";
            File.WriteAllText(temporary, _values.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, _path, overwrite: true);
        }
    }
}
