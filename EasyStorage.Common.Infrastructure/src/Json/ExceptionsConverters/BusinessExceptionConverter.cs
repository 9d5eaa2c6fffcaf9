/*
 * Reads a BusinessException by loading the whole JSON object first, so the error code can be found
 * wherever it sits among the properties. It then creates the matching subclass, or takes the
 * caller's instance, and fills it through the base converter's population step. Writing goes
 * straight to the base converter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    /// <summary>
    /// Converts <see cref="BusinessException"/> instances during Newtonsoft.Json serialization and deserialization.
    /// Dispatches to the concrete registered BusinessException subclass so a concrete instance can be created
    /// before Newtonsoft.Json attempts to deserialize the object graph.
    /// </summary>
    public class BusinessExceptionConverter : BaseExceptionConverter<BusinessException>
    {
        public override void WriteJson(JsonWriter writer, BusinessException value, JsonSerializer serializer)
        {
            WriteProperties(writer, value, serializer);
        }

        public override BusinessException ReadJson(JsonReader reader, Type objectType, BusinessException existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null returns null before anything is loaded.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var jObject = JObject.Load(reader);

            // An instance supplied by the caller is reused, and its runtime type decides which
            // properties get filled; without one, the error code chooses the type.
            var instance = hasExistingValue ? existingValue : CreateInstance(jObject);

            return PopulateProperties(jObject, instance, serializer);
        }

        private static BusinessException CreateInstance(JObject jObject)
        {
            // The error code name is matched ignoring case, so "errorCode" and "ErrorCode" both
            // work; if it is missing, reading throws.
            if (!jObject.TryGetValue(nameof(BusinessException.ErrorCode), StringComparison.OrdinalIgnoreCase, out var errorCodeToken))
            {
                throw new InvalidOperationException($"Cannot resolve concrete BusinessException type: JSON object is missing an '{nameof(BusinessException.ErrorCode)}' property.");
            }

            var errorCode = errorCodeToken.Value<string>();
            var concreteType = ExceptionTypeRegistry.FindBusinessExceptionType(errorCode);
            // A null type from the registry means the code is unknown, and reading throws.
            if (concreteType == null)
            {
                throw new InvalidOperationException($"No BusinessException type found for error code: {errorCode}");
            }

            // The chosen type needs a public parameterless constructor; otherwise Activator throws
            // MissingMethodException.
            return (BusinessException)Activator.CreateInstance(concreteType);
        }
    }
}
