/*
 * Pairs JSON text with a TPreferredType value, either parsed by DefaultJsonService or passed in
 * directly; ToString reads only the value.
 */
using System.Diagnostics;

namespace EasyStorage.Common.Infrastructure.Json;

[DebuggerDisplay("Value: \"{Value}\", Original text: \"{_text}\"")]
public readonly struct JsonObject<TPreferredType>
{
    private readonly string _text;
    private readonly TPreferredType? _value;

    public TPreferredType? Value => _value;

    public JsonObject(string text)
    {
        _text = text;
        // Set before the try so the field stays default when deserialization throws.
        _value = default;
        try
        {
            _value = new DefaultJsonService().Deserialize<TPreferredType>(_text);
        }
        catch
        {
        }
    }

    public JsonObject(string text, TPreferredType? value)
    {
        _text = text;
        _value = value;
    }

    public override string ToString()
    {
        if (Value is null)
        {
            return string.Empty;
        }

        // The value's own ToString may return null.
        return Value.ToString() ?? string.Empty;
    }
}
