/*
 * Turns a custom field's raw text into a typed value by choosing a parser by value type: dates
 * become DateTime or null, numbers become decimal or zero, and text passes through unchanged.
 */
using System;
using System.Linq;
using EasyStorage.Common.Modules.Shared.AdditionalField;

namespace EasyStorage.Common.Modules.Sale.Sale;

public class AdditionalFieldParserService
{
    private readonly IAdditionalFieldParser[] _typeParsers;

    public AdditionalFieldParserService()
    {
        _typeParsers = new IAdditionalFieldParser[]
        {
            new AdditionalDateFieldParser(),
            new AdditionalNumberFieldParser(),
            new AdditionalTextFieldParser()
        };
    }
    
    public object Parse(string value, AdditionalFieldValueType type)
    {
        // Single throws if no parser, or more than one, declares the requested type, so each value
        // type needs exactly one entry in the array.
        var parser = _typeParsers.Single(x => x.ValueType == type);
        return parser.Parse(value);
    }
}

public class AdditionalTextFieldParser : IAdditionalFieldParser
{
    public AdditionalFieldValueType ValueType => AdditionalFieldValueType.Text;

    public object Parse(string rawValue)
    {
        return rawValue;
    }
}

public class AdditionalNumberFieldParser : IAdditionalFieldParser
{
    public AdditionalFieldValueType ValueType => AdditionalFieldValueType.Number;

    public object Parse(string rawValue)
    {
        // Unparseable or null text yields zero, boxed as a decimal just like a parsed value.
        return decimal.TryParse(rawValue, out var value) ? value : 0;
    }
}

public class AdditionalDateFieldParser : IAdditionalFieldParser
{
    public AdditionalFieldValueType ValueType => AdditionalFieldValueType.Date;

    public object Parse(string rawValue)
    {
        // Uses the current culture; unparseable or null text returns null rather than a default
        // date.
        if (!DateTime.TryParse(rawValue, out var value))
            return null;

        return value;
    }
}
