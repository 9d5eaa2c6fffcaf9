/*
 * Bound options carrying an environment name as text.
 */
using Microsoft.Extensions.Options;

namespace EasyStorage.Common.Infrastructure.Environment;

public class EnvironmentOptions
{
    public string Name { get; set; }
}
