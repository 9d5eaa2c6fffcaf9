/*
 * Scans the loaded assemblies whose names start with "EasyStorage" and creates one instance of
 * every type implementing IJsonTypeParser through its parameterless constructor. This happens
 * once, on first access, so assemblies loaded later are not scanned.
 */
using System;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.Json
{
    public class JsonResources
    {
        public static IJsonTypeParser[] AvailableParsers { get; } = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a.FullName.StartsWith("EasyStorage"))
            .SelectMany(s => s.GetTypes())
            .Where(p => p.GetInterfaces().Contains(typeof(IJsonTypeParser)))
            .Select(Activator.CreateInstance)
            .Cast<IJsonTypeParser>()
            .ToArray();
    }
}
