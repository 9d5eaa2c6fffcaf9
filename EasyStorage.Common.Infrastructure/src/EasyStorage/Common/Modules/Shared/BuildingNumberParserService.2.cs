/*
 * Extracts a building number from a free-form address line. It looks for the number at the end of
 * the line first, and at the start if that gives nothing containing a digit. Both results are
 * trimmed, blank ones count as absent, and the fixed fallback text is returned when neither
 * pattern yields a value.
 */
using System;
using System.Text.RegularExpressions;

namespace EasyStorage.Common.Modules.Shared
{
    public class BuildingNumberParserService
    {
        /// <summary>
        /// A match running longer than this throws RegexMatchTimeoutException instead of returning.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private const string FallbackValue = "Brak";

        /// <summary>
        /// Captures the trailing part after whitespace; for example, "Main 12/3" yields "12/3".
        /// </summary>
        private readonly Regex _endRegex = new Regex(@"[a-z]?\s(?<building_number>((([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)?,?\s?m?\.?\s?[0-9a-zA-Z]+)|(([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)|([0-9]+[a-zA-Z]?\-[0-9]+[a-zA-Z]?))$", RegexOptions.Singleline, Timeout);
        private readonly Regex _startRegex = new Regex(@"^(?<building_number>((([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)?,?\s?m?\.?\s?[0-9]+[a-zA-Z]?)|(([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?\/?([0-9]+[a-zA-Z]?)?)|([0-9]+[a-zA-Z]?\-[0-9]+[a-zA-Z]?))\s.+$", RegexOptions.Singleline, Timeout);
        private readonly Regex _containsOnlyNonDigits = new Regex(@"^\D+$", RegexOptions.Singleline, Timeout);

        private string Normalize(string text)
        {
            if (text == null)
                return null;

            var trimmed = text.Trim();
            if (string.IsNullOrEmpty(trimmed))
                return null;

            return trimmed;
        }

        public string Parse(string address)
        {
            // An unmatched regex gives an empty group value, which Normalize turns into null.
            if (address == null)
                return FallbackValue;

            var endBuildingNumber = _endRegex.Match(address).Groups["building_number"].Value;
            var buildingNumber = Normalize(endBuildingNumber);

            // An end capture with no digits, such as a trailing word, triggers the start-of-line
            // attempt. The start result gets no such check.
            if (buildingNumber == null || _containsOnlyNonDigits.IsMatch(buildingNumber))
            {
                var startBuildingNumber = _startRegex.Match(address).Groups["building_number"].Value;
                buildingNumber = Normalize(startBuildingNumber);
            }

            return buildingNumber ?? FallbackValue;
        }
    }
}
