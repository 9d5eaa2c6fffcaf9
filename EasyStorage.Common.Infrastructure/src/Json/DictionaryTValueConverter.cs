/*
 * A System.Text.Json converter factory for dictionaries keyed by string. It accepts
 * Dictionary<string, T> for any T and builds an inner converter for that value type through
 * reflection. The inner converter fetches the converter the options already hold for T once, at
 * construction, and uses it for every value on both read and write. On write, keys pass through
 * the options' property naming policy; on read, keys are kept exactly as written.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class DictionaryTValueConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            if (!typeToConvert.IsGenericType)
            {
                return false;
            }

            if (typeToConvert.GetGenericTypeDefinition() != typeof(Dictionary<,>))
            {
                return false;
            }

            // Only the exact Dictionary<,> type with string keys qualifies; IDictionary,
            // subclasses and other key types fall through to other converters.
            return typeToConvert.GetGenericArguments()[0] == typeof(string);
        }

        public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
        {
            var valueType = type.GetGenericArguments()[1];

            // For Dictionary<string, int> this creates DictionaryConverterInner<int> and passes
            // the options to its public constructor.
            return (JsonConverter)Activator.CreateInstance(typeof(DictionaryConverterInner<>).MakeGenericType(valueType), BindingFlags.Instance | BindingFlags.Public, null, new object[] { options }, null);
        }

        private class DictionaryConverterInner<TValue> : JsonConverter<Dictionary<string, TValue>>
        {
            private readonly JsonConverter<TValue> _valueConverter;
            private readonly Type _valueType;

            public DictionaryConverterInner(JsonSerializerOptions options)
            {
                // Resolved once per converter, so whatever converter the options hold for TValue
                // applies to every value in the dictionary.
                _valueConverter = (JsonConverter<TValue>)options.GetConverter(typeof(TValue));
                _valueType = typeof(TValue);
            }

            public override Dictionary<string, TValue> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // Any token other than an object start yields an empty dictionary after the
                // value is skipped.
                if (reader.TokenType != JsonTokenType.StartObject)
                {
                    reader.Skip();

                    return new Dictionary<string, TValue>();
                }

                var dictionary = new Dictionary<string, TValue>();

                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        return dictionary;
                    }

                    // Inside the object, each member must begin with a property name; any other
                    // token throws.
                    if (reader.TokenType != JsonTokenType.PropertyName)
                    {
                        throw new JsonException();
                    }

                    var propertyName = reader.GetString();
                    // Moves the reader onto the value's first token, which is where the value
                    // converter expects to start.
                    reader.Read();

                    var value = _valueConverter.Read(ref reader, _valueType, options);

                    // Add throws on a duplicate key, so a JSON object that names the same key
                    // twice fails to read.
                    dictionary.Add(propertyName, value);
                }

                // Reached only when the input ends before the closing brace.
                throw new JsonException();
            }

            public override void Write(Utf8JsonWriter writer, Dictionary<string, TValue> dictionary, JsonSerializerOptions options)
            {
                writer.WriteStartObject();

                foreach (var (key, value) in dictionary)
                {
                    var propertyName = key;

                    // With a camel-case policy, the key "OrderId" is written as "orderId"; with no
                    // policy the key is written unchanged.
                    writer.WritePropertyName(options.PropertyNamingPolicy?.ConvertName(propertyName) ?? propertyName);

                    _valueConverter.Write(writer, value, options);
                }

                writer.WriteEndObject();
            }
        }
    }
}
