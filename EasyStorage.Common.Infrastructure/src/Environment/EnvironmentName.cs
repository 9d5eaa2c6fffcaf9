/*
 * Turns a name into the Environment enum, ignoring case and hyphens; null or unmatched names throw
 * ArgumentException.
 */
namespace EasyStorage.Common.Infrastructure.Environment;

using System;

public static class EnvironmentName
{
    public static Environment ParseEnvironment(this string environmentName)
    {
        if (Enum.TryParse<Environment>(environmentName?.Replace("-", ""), ignoreCase: true, out var environment))
        {
            return environment;
        }

        throw new ArgumentException(nameof(environmentName));
    }
}
