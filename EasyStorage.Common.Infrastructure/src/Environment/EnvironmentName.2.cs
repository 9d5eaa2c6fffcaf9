/*
 * Parses an environment name into the Environment enum, ignoring case and hyphens.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Environment;

public static class EnvironmentName
{
    public static Environment ParseEnvironment(this string environmentName)
    {
        // "pre-prod" becomes "preprod" and matches case-insensitively. A null name fails TryParse
        // and falls through to the throw.
        if(Enum.TryParse(environmentName?.Replace("-", ""), true, out Environment environment)) return environment;
        throw new ArgumentException(nameof(environmentName));
    }
}
