/*
 * Immutable pair of an application kind and its dotted name, both set once in the constructor.
 */
namespace EasyStorage.Common.Infrastructure.Application;

public class Application
{
    public Application(ApplicationType type, string name)
    {
        Type = type;
        Name = name;
    }

    public ApplicationType Type { get; }
    public string Name { get; }
}
