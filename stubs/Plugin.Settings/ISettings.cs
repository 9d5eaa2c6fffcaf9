// Stand-in for Xam.Plugins.Settings (not served here): the settings interface, for the value types 003 stores.
namespace Plugin.Settings.Abstractions;

public interface ISettings
{
    /// <summary>Stores the value (a null string removes the key); returns whether the stored value changed.</summary>
    bool AddOrUpdateValue(string key, string? value);

    /// <summary>Stores the value; returns whether the stored value changed.</summary>
    bool AddOrUpdateValue(string key, int value);

    /// <summary>The stored string, or <paramref name="defaultValue"/> when the key is missing or holds no string.</summary>
    string? GetValueOrDefault(string key, string? defaultValue);

    /// <summary>The stored int, or <paramref name="defaultValue"/> when the key is missing or holds no int.</summary>
    int GetValueOrDefault(string key, int defaultValue);
}
