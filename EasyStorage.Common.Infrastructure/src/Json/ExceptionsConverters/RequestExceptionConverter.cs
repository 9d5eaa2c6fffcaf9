/*
 * Newtonsoft.Json converter for a single RequestException whose JSON carries its own ErrorCode
 * property. Reading picks the concrete type from that code through ExceptionTypeRegistry and then
 * hands the loaded object to PopulateProperties. Writing delegates to WriteProperties, both
 * inherited from BaseExceptionConverter.
 */
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    public class RequestExceptionConverter : BaseExceptionConverter<RequestException>
    {
        public override void WriteJson(JsonWriter writer, RequestException? value, JsonSerializer serializer)
        {
            WriteProperties(writer, value!, serializer);
        }

        public override RequestException? ReadJson(
            JsonReader reader,
            Type objectType,
            RequestException? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jObject = JObject.Load(reader);

            // When the serializer supplies an existing instance, that instance is filled as it is,
            // and the JSON's error code is not used to choose a type.
            RequestException instance = hasExistingValue
                ? existingValue!
                : CreateInstance(jObject);

            return PopulateProperties(jObject, instance, serializer);
        }

        private static RequestException CreateInstance(JObject jObject)
        {
            // The property lookup ignores case, so "errorCode" also matches; the code value itself
            // is then matched case-sensitively in the registry.
            if (!jObject.TryGetValue("ErrorCode", StringComparison.OrdinalIgnoreCase, out JToken? errorCodeToken))
                throw new InvalidOperationException("Cannot resolve concrete RequestException type: JSON object is missing an 'ErrorCode' property.");

            string? errorCode = errorCodeToken.Value<string>();
            Type? concreteType = ExceptionTypeRegistry.FindRequestExceptionType(errorCode!);
            if (concreteType is null)
                throw new InvalidOperationException($"No RequestException type found for error code: {errorCode}");

            return (RequestException)Activator.CreateInstance(concreteType)!;
        }
    }
}
