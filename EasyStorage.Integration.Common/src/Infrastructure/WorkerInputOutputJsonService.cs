using EasyStorage.Common.Infrastructure.Json;
using Newtonsoft.Json;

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
            protected override JsonSerializerSettings GetBaseSerializerSettings()
            {
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                };

                return settings;
            }
        }
    }
}
