/*
 * A read-only System.Text.Json converter for BusinessException. It buffers the JSON object, looks
 * up the error code under the name produced by the options' naming policy, asks the registry for
 * the subclass, and deserializes the buffered element as that subclass. Writing always throws
 * NotSupportedException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    /// <summary>
    /// Converts <see cref="BusinessException"/> instances during System.Text.Json deserialization by
    /// dispatching to the concrete registered BusinessException subclass before reading the object graph.
    /// </summary>
    public class BusinessExceptionSystemTextJsonConverter : JsonConverter<BusinessException>
    {
        public override BusinessException Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null)
            {
                return null;
            }

            // ParseValue consumes the whole object, so the type can be chosen first, and it leaves
            // the reader where the serializer expects it.
            using var document = JsonDocument.ParseValue(ref reader);
            var root = document.RootElement;

            // Under camel-case naming, as in the web defaults, the lookup name is "errorCode".
            // TryGetProperty matches case exactly, so a JSON "ErrorCode" is not found under that
            // policy.
            var errorCodePropertyName = options.PropertyNamingPolicy?.ConvertName(nameof(BusinessException.ErrorCode)) ?? nameof(BusinessException.ErrorCode);
            if (!root.TryGetProperty(errorCodePropertyName, out var errorCodeElement))
            {
                throw new JsonException($"Cannot resolve concrete BusinessException type: JSON object is missing an '{errorCodePropertyName}' property.");
            }

            // A non-string code throws; a JSON null code gives null, which is then looked up.
            var errorCode = errorCodeElement.GetString();
            var concreteType = ExceptionTypeRegistry.FindBusinessExceptionType(errorCode);
            if (concreteType == null)
            {
                throw new JsonException($"No BusinessException type found for error code: {errorCode}");
            }

            // Deserializing as the concrete type avoids coming back into this converter, because a
            // JsonConverter<BusinessException> handles only that exact type, not its subclasses.
            return (BusinessException)JsonSerializer.Deserialize(root, concreteType, options);
        }

        public override void Write(Utf8JsonWriter writer, BusinessException value, JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }
    }
}
