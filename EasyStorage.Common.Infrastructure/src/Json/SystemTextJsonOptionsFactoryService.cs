using System.Text.Json;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class SystemTextJsonOptionsFactoryService
    {
        public JsonSerializerOptions Create()
        {
            var result = new JsonSerializerOptions(JsonSerializerDefaults.Web);
            result.AddDefaultConverters();

            return result;
        }
    }
}
