/*
 * Either parses the text once at construction or takes a caller-supplied value, then keeps both
 * unchanged.
 */
using System;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json;

[DebuggerDisplay("Value: \"{Value}\", Original text: \"{_text}\"")]
public readonly struct JsonObject<TPreferredType>
{
    private readonly string _text;
    private readonly TPreferredType _value;

    public TPreferredType Value => _value;

    public JsonObject(string text)
    {
        _text = text;
        // Set before the try so all fields are assigned even if deserialization throws.
        _value = default;
        try
        {
            _value = new DefaultJsonService().Deserialize<TPreferredType>(_text);
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// No parsing happens, and nothing checks that the text matches the value.
    /// </summary>
    public JsonObject(string text, TPreferredType value)
    {
        _text = text;
        _value = value;
    }

    public override string ToString()
    {
        // A non-nullable value type is never null here, so it always reaches ToString.
        if (Value is null)
        {
            return String.Empty;
        }

        return Value.ToString() ?? String.Empty;
    }
}
