/*
 * Options class holding the environment name as plain, unparsed text.
 */
namespace EasyStorage.Common.Infrastructure.Environment;

public class EnvironmentOptions
{
    public string Name { get; set; }
}
