/*
 * Looks for a building number at the end of the address first, and looks at its start only when
 * that gives nothing usable, returning the fallback value otherwise. Normalize turns blank matches
 * into null, so one null check covers both "no match" and "empty match".
 */
using System;
using System.Text.RegularExpressions;

namespace EasyStorage.Common.Modules.Shared;

public class BuildingNumberParserService
{
    private const string FallbackValue = "Brak";

    /// <summary>
    /// Trimmed text, or null when the input is null or only whitespace.
    /// </summary>
    private string Normalize(string text)
    {
        if (text is null)
        {
            return null;
        }

        var trimmed = text.Trim();
        if (string.IsNullOrEmpty(trimmed))
        {
            return null;
        }

        return trimmed;
    }

    /// <summary>
    /// Limits each regex match to ten seconds; a match that runs longer throws
    /// RegexMatchTimeoutException.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    private readonly Regex _endRegex = new(@"[a-z]?\s(?<building_number>((([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)?,?\s?m?\.?\s?[0-9a-zA-Z]+)|(([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)|([0-9]+[a-zA-Z]?\-[0-9]+[a-zA-Z]?))$",
        RegexOptions.Singleline, Timeout);

    private readonly Regex _startRegex = new(@"^(?<building_number>((([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)?,?\s?m?\.?\s?[0-9]+[a-zA-Z]?)|(([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)|([0-9]+[a-zA-Z]?\-[0-9]+[a-zA-Z]?))\s.+$",
        RegexOptions.Singleline, Timeout);

    private readonly Regex _containsOnlyNonDigits = new(@"^\D+$",
        RegexOptions.Singleline, Timeout);

    public string Parse(string address)
    {
        if (address is null)
        {
            return FallbackValue;
        }

        var building = Normalize(_endRegex.Match(address).Groups["building_number"].Value);
        // For "12 Main", the end pattern captures "Main", which has no digits, so the start
        // pattern is tried and yields "12".
        if (building is null || _containsOnlyNonDigits.IsMatch(building))
        {
            building = Normalize(_startRegex.Match(address).Groups["building_number"].Value);
        }

        return building ?? FallbackValue;
    }
}
