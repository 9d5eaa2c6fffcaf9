/*
 * Turns a raw additional-field string into a typed value. The service finds the one parser whose
 * ValueType matches the requested type and passes the string to it: text comes back unchanged,
 * numbers as decimal, dates as DateTime or null.
 */
using EasyStorage.Common.Modules.Shared.AdditionalField;
using System;
using System.Linq;

namespace EasyStorage.Common.Modules.Sale.Sale
{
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
            // Single throws InvalidOperationException if no parser, or more than one, has this
            // ValueType.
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
            var result = decimal.TryParse(rawValue, out var numberResult);
            // An unparseable or null input becomes 0, so it cannot be told apart from a stored
            // "0".
            return result ? numberResult : decimal.Zero;
        }
    }

    public class AdditionalDateFieldParser : IAdditionalFieldParser
    {
        public AdditionalFieldValueType ValueType => AdditionalFieldValueType.Date;

        public object Parse(string rawValue)
        {
            var result = DateTime.TryParse(rawValue, out var numberResult);
            // Unlike the number parser, a failed date parse returns null rather than a default
            // value.
            return result ? numberResult : (DateTime?)null;
        }
    }
}
