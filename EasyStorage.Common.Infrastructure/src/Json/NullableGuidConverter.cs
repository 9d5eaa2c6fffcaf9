/*
 * A Newtonsoft converter for Guid? that reads a JSON null, an empty string or the text "null" as
 * null, and writes either null or the Guid value.
 */
using System;
using Newtonsoft.Json;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class NullableGuidConverter : JsonConverter<Guid?>
    {
        public override Guid? ReadJson(JsonReader reader, Type objectType, Guid? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The cast to string turns a JSON null into null, but any non-string token, such as a
            // number, makes the cast throw.
            var s = (string)reader.Value;
            if (string.IsNullOrEmpty(s) || s.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Any other text must be in a valid Guid format, or the Guid constructor throws
            // FormatException.
            return new Guid(s);
        }

        public override void WriteJson(JsonWriter writer, Guid? value, JsonSerializer serializer)
        {
            if (value.HasValue)
            {
                writer.WriteValue(value.Value);
            }
            else
            {
                writer.WriteNull();
            }
        }
    }
}
