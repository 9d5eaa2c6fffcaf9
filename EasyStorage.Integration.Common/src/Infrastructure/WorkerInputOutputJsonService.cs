/*
 * Serializes worker input and output to JSON and back by forwarding both calls to one private
 * JsonServiceBase subclass. That subclass's settings turn on automatic type names and limit which
 * types a name may resolve to.
 */
using EasyStorage.Common.Infrastructure.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace EasyStorage.Integration.Common.Infrastructure
{
    public class WorkerInputOutputJsonService
    {
        private readonly WorkerInputOutputJsonServiceInternal _jsonService = new WorkerInputOutputJsonServiceInternal();

        public string Serialize(object data)
        {
            var json = _jsonService.Serialize(data);
            return json;
        }

        public T Deserialize<T>(string json)
        {
            return _jsonService.Deserialize<T>(json);
        }

        private class WorkerInputOutputJsonServiceInternal : JsonServiceBase
        {
            /// <summary>
            /// With TypeNameHandling.Auto, a type name read from the JSON picks the object's
            /// concrete type, which is why the binder below is attached.
            /// </summary>
            protected override JsonSerializerSettings GetBaseSerializerSettings()
            {
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    SerializationBinder = new EasyStorageTypesBinder(),
                };

                return settings;
            }
        }

        // The settings come from the server, so their type names may name only this product's own types.
        private class EasyStorageTypesBinder : DefaultSerializationBinder
        {
            /// <summary>
            /// Accepts only assembly names that start with "EasyStorage.". A null assembly name
            /// fails the == true test and throws, and so does type "System.Object" in assembly
            /// "mscorlib".
            /// </summary>
            public override Type BindToType(string? assemblyName, string typeName) =>
                assemblyName?.StartsWith("EasyStorage.") == true
                    ? base.BindToType(assemblyName, typeName)
                    : throw new JsonSerializationException($"Type {typeName}, {assemblyName} is not allowed in a worker's input");
        }
    }
}
