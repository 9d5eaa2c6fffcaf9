/*
 * Renders a FormattableResource: the text of its key is read from the resource class of this
 * library that its source names, and each {name} placeholder gets the metadata value of that name.
 */
using System.Reflection;
using System.Resources;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Shared.Resources;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class FormattableResourceExtensions
    {
        private const BindingFlags ResourceManagerFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

        public static string Format(this FormattableResource resource)
        {
            var resourceManagerProperty = typeof(FormattableResource).Assembly.GetTypes()
                .Where(type => type.Name == resource.ResourceSource)
                .Select(type => type.GetProperty(nameof(ResourceManager), ResourceManagerFlags))
                .First(property => property?.PropertyType == typeof(ResourceManager));
            var resourceManager = (ResourceManager)resourceManagerProperty!.GetValue(null);
            var metadata = resource.ResourceMetadata ?? new Dictionary<string, string>();

            return FormattableResourceStringFactory.Create(resourceManager.GetLocalizedString(resource.ResourceKey),
                metadata.Keys.ToArray(), metadata.Values.Cast<object>().ToArray()).ToString();
        }
    }
}
