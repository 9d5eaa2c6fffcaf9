/*
 * Converts a list of business and request exceptions to and from a JSON object. Each property name
 * is the error code with a "global." or "request." prefix, and each value holds that exception's
 * own settable properties. Write emits all business exceptions first, then all request exceptions.
 * Read walks the keys in order, resolves each one to a concrete type through
 * ExceptionTypeRegistry, creates it and fills it from the value. Both directions share
 * GetDeclaredWritableProperties and the options' naming policy, so names match when the same
 * options are used.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    public class ErrorsModelConverter : JsonConverter<List<EasyStorageBaseException>>
    {
        public override List<EasyStorageBaseException>? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            using JsonDocument document = JsonDocument.ParseValue(ref reader);
            List<EasyStorageBaseException> result = [];
            JsonElement root = document.RootElement;

            // A root that is not an object, such as an array, gives an empty list rather than an
            // error.
            if (root.ValueKind != JsonValueKind.Object)
                return result;

            foreach (JsonProperty property in root.EnumerateObject())
            {
                // Each key becomes one exception. An unknown prefix or code throws
                // InvalidOperationException and aborts the whole read.
                var instance = CreateExceptionInstance(property.Name);
                PopulateProperties(instance, property.Value, options);
                result.Add(instance);
            }

            return result;
        }

        private EasyStorageBaseException CreateExceptionInstance(string prefixedErrorCode)
        {
            // Example: the key "global.X" matches here, its first seven characters are cut to
            // leave "X", and the business map supplies the type. The ordinal check is
            // case-sensitive, so "Global.X" falls through to the final throw.
            if (prefixedErrorCode.StartsWith("global.", StringComparison.Ordinal))
            {
                string errorCode = prefixedErrorCode["global.".Length..];
                var type = ExceptionTypeRegistry.FindBusinessExceptionType(errorCode)
                    ?? throw new InvalidOperationException($"No BusinessException type found for error code: {errorCode}");
                return (EasyStorageBaseException)Activator.CreateInstance(type)!;
            }

            if (prefixedErrorCode.StartsWith("request.", StringComparison.Ordinal))
            {
                string errorCode = prefixedErrorCode["request.".Length..];
                var type = ExceptionTypeRegistry.FindRequestExceptionType(errorCode)
                    ?? throw new InvalidOperationException($"No RequestException type found for error code: {errorCode}");
                return (EasyStorageBaseException)Activator.CreateInstance(type)!;
            }

            throw new InvalidOperationException($"Unrecognized error code prefix: {prefixedErrorCode}");
        }

        /// <summary>
        /// Properties missing from the JSON keep whatever the parameterless constructor set. Each
        /// property that is present is deserialized to its declared type with the same options, so
        /// registered converters also apply to nested values.
        /// </summary>
        private static void PopulateProperties(Exception exception, JsonElement element, JsonSerializerOptions options)
        {
            foreach (PropertyInfo prop in GetDeclaredWritableProperties(exception.GetType()))
            {
                // With a camel-case policy, FileName is looked up as "fileName". Without a policy,
                // the CLR name is used unchanged.
                string jsonName = options.PropertyNamingPolicy?.ConvertName(prop.Name) ?? prop.Name;

                if (element.TryGetProperty(jsonName, out JsonElement value))
                {
                    object? deserialized = JsonSerializer.Deserialize(value, prop.PropertyType, options);
                    prop.SetValue(exception, deserialized);
                }
            }
        }

        /// <summary>
        /// DeclaredOnly keeps only properties declared on the concrete type, so inherited
        /// properties are neither written nor read. A property also needs a public setter.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetDeclaredWritableProperties(Type exceptionType)
        {
            return exceptionType
                .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(p => p.SetMethod?.IsPublic == true);
        }

        public override void Write(
            Utf8JsonWriter writer,
            List<EasyStorageBaseException> value,
            JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Only BusinessException and RequestException entries produce a property; other
            // entries in the list write nothing.
            foreach (BusinessException exception in value.OfType<BusinessException>())
            {
                writer.WritePropertyName($"global.{exception.ErrorCode}");
                WriteException(writer, exception, options);
            }

            foreach (RequestException exception in value.OfType<RequestException>())
            {
                writer.WritePropertyName($"request.{exception.ErrorCode}");
                WriteException(writer, exception, options);
            }

            writer.WriteEndObject();
        }

        private static void WriteException(Utf8JsonWriter writer, EasyStorageBaseException value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            foreach (PropertyInfo prop in GetDeclaredWritableProperties(value.GetType()))
            {
                string jsonName = options.PropertyNamingPolicy?.ConvertName(prop.Name) ?? prop.Name;
                writer.WritePropertyName(jsonName);

                object? propValue = prop.GetValue(value);
                JsonSerializer.Serialize(writer, propValue, prop.PropertyType, options);
            }

            writer.WriteEndObject();
        }
    }
}
