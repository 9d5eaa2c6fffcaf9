/*
 * Reads any JSON value as its raw text and wraps it in a JsonObject<TPreferredType> through that
 * type's string constructor. Writing emits the wrapper's ToString text as a JSON string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class JsonObjectConverter<TPreferredType> : JsonConverter<JsonObject<TPreferredType>>
    {
        private JsonObject<TPreferredType> CreateInstance(string text)
        {
            var instance = Activator.CreateInstance(typeof(JsonObject<TPreferredType>), text);

            return (JsonObject<TPreferredType>)instance;
        }

        public override JsonObject<TPreferredType> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // ParseValue consumes the whole value, including nested objects and arrays, which
            // leaves the reader on its last token as the serializer requires.
            using var document = JsonDocument.ParseValue(ref reader);
            var rawText = document.RootElement.GetRawText();
            return CreateInstance(rawText);
        }

        public override void Write(Utf8JsonWriter writer, JsonObject<TPreferredType> value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString());

        /// <summary>
        /// Because HandleNull is true, a JSON null also reaches Read and produces a wrapper over
        /// the text "null".
        /// </summary>
        public override bool HandleNull { get; } = true;
    }
}
