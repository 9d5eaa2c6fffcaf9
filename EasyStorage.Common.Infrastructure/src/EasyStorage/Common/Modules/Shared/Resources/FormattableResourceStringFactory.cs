/*
 * Builds a FormattableString from resource text by turning each named {placeholder} into its
 * argument position and doubling every other brace, so formatting prints those braces literally.
 */
using System;
using System.Text.RegularExpressions;

namespace EasyStorage.Common.Modules.Shared.Resources;

public static class FormattableResourceStringFactory
{
    /// <summary>
    /// Matches a brace pair with no braces inside, or else a single lone brace; matching that runs
    /// past 100 ms throws a timeout exception.
    /// </summary>
    private static readonly Regex BracesRegex =
        new Regex(@"\{([^{}]*)\}|[{}]", RegexOptions.Compiled | RegexOptions.CultureInvariant,
            TimeSpan.FromMilliseconds(100));

    public static FormattableString Create(string resourceValue, string[] placeholders, params object[] arguments)
    {
        return System.Runtime.CompilerServices.FormattableStringFactory.Create(BracesRegex.Replace(resourceValue ?? string.Empty, match =>
        {
            var placeholderGroup = match.Groups[1];
            if (placeholderGroup.Success)
            {
                var index = Array.IndexOf(placeholders, placeholderGroup.Value);

                // With placeholders ["id","name"], "{name}" becomes "{1}", while an unknown "{x}"
                // becomes "{{x}}" and prints as "{x}".
                return index < 0 ? "{{" + placeholderGroup.Value + "}}" : $"{{{index}}}";
            }

            return match.Value == "{" ? "{{" : "}}";
        }), arguments);
    }
}
