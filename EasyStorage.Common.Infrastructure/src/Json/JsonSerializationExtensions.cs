/*
 * Registers the library's System.Text.Json converters on an options object: a JsonObject wrapper
 * converter for each listed primitive type, followed by the dictionary, ISafeObject and
 * ErrorsModel converters.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using EasyStorage.Common.Infrastructure.Json.ExceptionsConverters;

namespace EasyStorage.Common.Infrastructure.Json
{
    public static class JsonSerializationExtensions
    {
        public static void AddDefaultConverters(this JsonSerializerOptions options)
        {
            // Each listed T gets JsonObjectConverter<T>, which covers JsonObject<int>,
            // JsonObject<Guid?> and the like; wrappers over any other T get no converter here.
            foreach (var type in new[] { typeof(bool), typeof(bool?), typeof(decimal), typeof(decimal?), typeof(float), typeof(float?), typeof(Guid), typeof(Guid?), typeof(DateTime), typeof(DateTime?), typeof(string), typeof(int), typeof(int?) })
            {
                var converterType = typeof(JsonObjectConverter<>).MakeGenericType(type);
                // Options reject new converters once they have been used for serialization, so
                // this must run before first use.
                options.Converters.Add((JsonConverter)Activator.CreateInstance(converterType));
            }
            options.Converters.Add(new DictionaryTValueConverter());
            options.Converters.Add(new SafeObjectConverterFactory());
            options.Converters.Add(new ErrorsModelConverter());
        }
    }
}
