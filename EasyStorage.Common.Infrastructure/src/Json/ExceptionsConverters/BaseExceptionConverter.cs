/*
 * Shared Newtonsoft logic for exception converters: reading fills an existing exception from a
 * JSON object, and writing emits one. Both sides take the serializer's contract for the runtime
 * type and use only properties declared directly on that type, so members inherited from base
 * exception types are neither read nor written.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    public abstract class BaseExceptionConverter<TException> : JsonConverter<TException> where TException : Exception
    {
        protected TException ReadProperties(JsonReader reader, TException existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (!hasExistingValue)
            {
                // Reading into a fresh value is refused, because the concrete type cannot be
                // chosen at this level.
                throw new NotSupportedException($"{GetType().Name} can only populate an already created instance, since the concrete exception type is resolved by the caller before reading.");
            }

            return PopulateProperties(JObject.Load(reader), existingValue, serializer);
        }

        protected static TException PopulateProperties(JObject jObject, TException instance, JsonSerializer serializer)
        {
            var exceptionType = instance.GetType();

            // Only writable properties are set. JSON names must match the contract names exactly,
            // and properties absent from the JSON keep their current values.
            foreach (var property in ((JsonObjectContract)serializer.ContractResolver.ResolveContract(exceptionType)).Properties.Where(x => x.DeclaringType == exceptionType && x.Writable))
            {
                if (jObject.TryGetValue(property.PropertyName, out var value))
                {
                    // ToObject uses the same serializer, so its converters and settings apply to
                    // each value.
                    var parsedValue = value.ToObject(property.PropertyType, serializer);
                    property.ValueProvider.SetValue(instance, parsedValue);
                }
            }

            return instance;
        }

        protected void WriteProperties(JsonWriter writer, TException value, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            var exceptionType = value.GetType();

            // Writes every declared property, read-only ones included, whereas reading sets only
            // writable ones.
            foreach (var property in ((JsonObjectContract)serializer.ContractResolver.ResolveContract(exceptionType)).Properties.Where(x => x.DeclaringType == exceptionType))
            {
                writer.WritePropertyName(property.PropertyName);
                var propertyValue = property.ValueProvider.GetValue(value);

                serializer.Serialize(writer, propertyValue);
            }

            writer.WriteEndObject();
        }
    }
}
