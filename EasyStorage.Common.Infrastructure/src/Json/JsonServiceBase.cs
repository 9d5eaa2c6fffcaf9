/*
 * Wraps Newtonsoft.Json around base settings supplied by a subclass; per-call flags on that base
 * switch on type names, null skipping and camel-case names. Deserialization always uses the base
 * settings with every flag off. DefaultJsonService exposes a fixed set of defaults by delegating
 * to a private subclass whose base settings are Newtonsoft's stock ones.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace EasyStorage.Common.Infrastructure.Json
{
    public abstract class JsonServiceBase
    {
        public T Deserialize<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString, GetSerializerSettings(false, false, false));
        }

        public object Deserialize(string jsonString, System.Type type)
        {
            return JsonConvert.DeserializeObject(jsonString, type, GetSerializerSettings(false, false, false));
        }

        /// <summary>
        /// Indented only changes layout; the other three flags go into the settings.
        /// </summary>
        public string Serialize<T>(T obj, bool indented = false, bool formatForWeb = false, bool includeTypeNames = false, bool ignoreNullValues = false)
        {
            if (indented)
            {
                return JsonConvert.SerializeObject(obj, Formatting.Indented, GetSerializerSettings(formatForWeb, includeTypeNames, ignoreNullValues));
            }
            return JsonConvert.SerializeObject(obj, GetSerializerSettings(formatForWeb, includeTypeNames, ignoreNullValues));
        }

        public string ToJsonDateString(System.DateTime? date)
        {
            if (!date.HasValue) return null;
            // With stock settings a date serializes as a quoted ISO 8601 string, and stripping the
            // quotes leaves the bare date text. A null date returns null without serializing.
            var serialized = Serialize(date);
            return serialized.Replace("\"", "");
        }

        /// <summary>
        /// Base settings are requested on every call and the flags are then set on them, so the
        /// flags stay per call only while GetBaseSerializerSettings returns a new instance each
        /// time.
        /// </summary>
        private JsonSerializerSettings GetSerializerSettings(bool formatForWeb, bool includeTypeNames, bool ignoreNullValues)
        {
            var serializerSettings = GetBaseSerializerSettings();

            if (includeTypeNames)
            {
                // Objects adds a "$type" member to each object, but not to arrays or collections.
                serializerSettings.TypeNameHandling = TypeNameHandling.Objects;
            }

            if (ignoreNullValues)
            {
                serializerSettings.NullValueHandling = NullValueHandling.Ignore;
            }
            if (formatForWeb)
            {
                // Replaces any contract resolver that the base settings supplied.
                serializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }
            return serializerSettings;
        }

        protected abstract JsonSerializerSettings GetBaseSerializerSettings();
    }

    public class DefaultJsonService
    {
        private readonly DefaultJsonServiceInternal _internal = new DefaultJsonServiceInternal();
        public T Deserialize<T>(string jsonString)
        {
            return _internal.Deserialize<T>(jsonString);
        }

        public object Deserialize(string jsonString, System.Type type)
        {
            return _internal.Deserialize(jsonString, type);
        }

        public string Serialize<T>(T obj)
        {
            // All flags off: compact output, nulls included, member names as declared.
            return _internal.Serialize(obj, false, false, false, false);
        }

        public string ToJsonDateString(System.DateTime? date)
        {
            return _internal.ToJsonDateString(date);
        }

        private class DefaultJsonServiceInternal : JsonServiceBase
        {
            /// <summary>
            /// The empty initializer leaves Newtonsoft's stock defaults in force.
            /// </summary>
            protected override JsonSerializerSettings GetBaseSerializerSettings()
            {
                return new JsonSerializerSettings
                {

                };
            }
        }
    }
}
