/*
 * A System.Text.Json factory for every type that implements ISafeObject. Its inner converter only
 * reads: it creates the target through its parameterless constructor, then fills public properties
 * whose names match the JSON names case-insensitively, deserializing each value with the same
 * options. Writing any ISafeObject throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class SafeObjectConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            var safeObjectType = typeof(ISafeObject);

            // Only the implemented interfaces are checked, so ISafeObject itself, being an
            // interface, is not matched.
            var interfaceTypes = typeToConvert.GetInterfaces();

            var implementsSafeObjectInterface = interfaceTypes.Contains(safeObjectType);

            return implementsSafeObjectInterface;
        }

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            return new SafeObjectConverterInner(typeToConvert);
        }

        private class SafeObjectConverterInner : JsonConverter<ISafeObject>
        {
            private readonly System.Reflection.PropertyInfo[] _typePropeties;

            public SafeObjectConverterInner(Type typeToConvert)
            {
                // Public properties are captured once for each converted type.
                _typePropeties = typeToConvert.GetProperties();
            }

            public override ISafeObject Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The instance is created before the token check, so a non-object token still
                // returns a default-constructed object.
                var result = (ISafeObject)Activator.CreateInstance(typeToConvert);

                if (reader.TokenType != JsonTokenType.StartObject)
                {
                    reader.Skip();
                    return result;
                }

                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        return result;
                    }

                    if (reader.TokenType == JsonTokenType.PropertyName)
                    {
                        var propertyName = reader.GetString();

                        // Case is ignored, so "userName" fills UserName; if two properties differ
                        // only in case, the first one returned wins.
                        var property = _typePropeties.FirstOrDefault(x => x.Name.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase));

                        if (property != null)
                        {
                            reader.Read();
                            // Values go back through the serializer with the same options, so
                            // nested ISafeObject properties pass through this factory again.
                            var value = JsonSerializer.Deserialize(ref reader, property.PropertyType, options);
                            // SetValue throws for a property that has no setter.
                            property.SetValue(result, value);
                        }
                        else
                        {
                            reader.Skip();
                        }
                    }
                };

                // If the reader runs out before an EndObject, the partly filled object is
                // returned.
                return result;
            }

            public override void Write(Utf8JsonWriter writer, ISafeObject obj, JsonSerializerOptions options) => throw new NotSupportedException();
        }
    }
}
