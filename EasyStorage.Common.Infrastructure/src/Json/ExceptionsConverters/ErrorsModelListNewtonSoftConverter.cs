/*
 * Writes and reads the same prefixed error-list object with Newtonsoft.Json. Each key is "global."
 * or "request." plus the error code, and each value holds the properties declared on the concrete
 * exception type. Properties come from the serializer's contract resolver rather than raw
 * reflection, so Newtonsoft attributes and naming strategies decide which properties appear and
 * under what names. ReadJson loads the whole object and resolves each key through
 * ExceptionTypeRegistry into a fresh instance. WriteJson writes business exceptions first, then
 * request exceptions.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    public class ErrorsModelListNewtonSoftConverter : JsonConverter<List<EasyStorageBaseException>>
    {
        public const string RequestErrorCodePrefix = "request.";
        public const string GlobalErrorCodePrefix = "global.";

        private void WriteException(JsonWriter writer, EasyStorageBaseException value, string errorCodePropertyName, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            var exceptionType = value.GetType();
            // The contract's properties are filtered to those declared on the concrete type, and
            // ErrorCode is left out because the key already carries it. The cast throws
            // InvalidCastException if the resolver gives anything other than an object contract.
            var properties = ((JsonObjectContract)serializer.ContractResolver.ResolveContract(exceptionType)).Properties
                .Where(x => x.DeclaringType == exceptionType && x.UnderlyingName != errorCodePropertyName);

            foreach (JsonProperty prop in properties)
            {
                // PropertyName is the resolved JSON name. It can differ from UnderlyingName under
                // a naming strategy or an attribute, so reading must look up the same resolved
                // name.
                writer.WritePropertyName(prop.PropertyName!);
                object? propValue = prop.ValueProvider!.GetValue(value);
                serializer.Serialize(writer, propValue);
            }

            writer.WriteEndObject();
        }

        public override List<EasyStorageBaseException>? ReadJson(
            JsonReader reader,
            Type objectType,
            List<EasyStorageBaseException>? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            // A JSON null gives a null list, while an empty object gives an empty list.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jsonObject = JObject.Load(reader);
            var result = new List<EasyStorageBaseException>();

            foreach (JProperty property in jsonObject.Properties())
            {
                EasyStorageBaseException instance = CreateExceptionInstance(property.Name);
                // The cast needs every value to be an object; a value such as "global.X": 5 throws
                // InvalidCastException.
                PopulateProperties((JObject)property.Value, instance, serializer);
                result.Add(instance);
            }

            return result;
        }

        private static EasyStorageBaseException CreateExceptionInstance(string prefixedErrorCode)
        {
            if (prefixedErrorCode.StartsWith(GlobalErrorCodePrefix, StringComparison.Ordinal))
            {
                string errorCode = prefixedErrorCode[GlobalErrorCodePrefix.Length..];
                Type type = ExceptionTypeRegistry.FindBusinessExceptionType(errorCode)
                            ?? throw new InvalidOperationException($"No BusinessException type found for error code: {errorCode}");
                return (EasyStorageBaseException)Activator.CreateInstance(type)!;
            }

            if (prefixedErrorCode.StartsWith(RequestErrorCodePrefix, StringComparison.Ordinal))
            {
                // Example: "request.Y" has its first eight characters cut to give "Y", which is
                // then looked up in the request map.
                string errorCode = prefixedErrorCode[RequestErrorCodePrefix.Length..];
                Type type = ExceptionTypeRegistry.FindRequestExceptionType(errorCode)
                            ?? throw new InvalidOperationException($"No RequestException type found for error code: {errorCode}");
                return (EasyStorageBaseException)Activator.CreateInstance(type)!;
            }

            throw new InvalidOperationException($"Unrecognized error code prefix: {prefixedErrorCode}");
        }

        private static void PopulateProperties(JObject jObject, EasyStorageBaseException instance, JsonSerializer serializer)
        {
            var exceptionType = instance.GetType();
            // Only writable properties declared on the concrete type are filled. ErrorCode is
            // never in the JSON body, so it keeps the value the instance gets from its
            // parameterless constructor, the same value the registry mapped the key from.
            var properties = ((JsonObjectContract)serializer.ContractResolver.ResolveContract(exceptionType)).Properties
                .Where(x => x.DeclaringType == exceptionType && x.Writable);

            foreach (JsonProperty prop in properties)
            {
                if (jObject.TryGetValue(prop.PropertyName!, out JToken? value))
                {
                    // ToObject uses the given serializer, so its settings and converters shape
                    // each property value.
                    object? propValue = value.ToObject(prop.PropertyType!, serializer);
                    prop.ValueProvider!.SetValue(instance, propValue);
                }
            }
        }

        public override void WriteJson(JsonWriter writer, List<EasyStorageBaseException>? value, JsonSerializer serializer)
        {
            writer.WriteStartObject();

            // Business exceptions always come before request exceptions whatever their order in
            // the list, so a round trip gives a list regrouped that way.
            foreach (BusinessException exception in value!.OfType<BusinessException>())
            {
                writer.WritePropertyName(GlobalErrorCodePrefix + exception.ErrorCode);
                WriteException(writer, exception, "ErrorCode", serializer);
            }

            foreach (RequestException exception in value.OfType<RequestException>())
            {
                writer.WritePropertyName(RequestErrorCodePrefix + exception.ErrorCode);
                WriteException(writer, exception, "ErrorCode", serializer);
            }

            writer.WriteEndObject();
        }
    }
}
