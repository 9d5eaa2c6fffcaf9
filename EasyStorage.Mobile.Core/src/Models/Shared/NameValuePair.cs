/*
 * Immutable pairing of a display name with a value of any type, both fixed at construction.
 */
namespace EasyStorage.Mobile.Core.Models.Shared;

public class NameValuePair<T>
{
    public NameValuePair(string name, T value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public T Value { get; }
}
