/*
 * Serializes any object to indented JSON for log output. It works through a private
 * JsonServiceBase subclass whose base settings set only indented formatting, and it passes false
 * for all four flags.
 */
using EasyStorage.Common.Infrastructure.Json;
using Newtonsoft.Json;

namespace EasyStorage.Common.Infrastructure.Logger;

public class LoggerJsonService
{
    private readonly LoggerJsonServiceInternal _jsonService = new();

    public string Serialize(object obj)
    {
        return _jsonService.Serialize<object>(obj, false, false, false, false);
    }

    private class LoggerJsonServiceInternal : JsonServiceBase
    {
        protected override JsonSerializerSettings GetBaseSerializerSettings()
        {
            return new JsonSerializerSettings
            {
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
        }
    }
}
