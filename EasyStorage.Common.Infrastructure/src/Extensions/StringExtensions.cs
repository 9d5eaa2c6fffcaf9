/*
 * String helpers for replacing placeholders, truncating, splitting and joining, trimming,
 * stripping HTML, normalizing line endings and converting text to typed values. The joins return
 * null when nothing is left after filtering, so callers can tell "nothing to show" from an empty
 * string.
 */
using EasyStorage.Common.Infrastructure.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Matches any text from "&lt;" to the next "&gt;"; the 100 ms timeout makes a slow match
        /// throw RegexMatchTimeoutException.
        /// </summary>
        private static readonly Regex HtmlTagRegex = new Regex("<[^>]*>", RegexOptions.Compiled, TimeSpan.FromMilliseconds(100));


        public static string Format(this string text, (string Key, string Value)[] values)
        {
            // Replacements run in array order on the running result, so later pairs see earlier
            // output: ("a","b") then ("b","c") turns "a" into "c".
            return values.Aggregate(text,
                (current, parameter) => current.Replace(parameter.Key, parameter.Value)
                );
        }

        /// <summary>
        /// Reads the maximum length from the string-length attribute on the named property of
        /// TSourceType through AttributeHelper.
        /// </summary>
        public static string TruncateIfLongerBasedOnStringLengthAttribute<TSourceType>(this string text,
            string propertyWithAttributeName) =>
            text.TruncateIfLonger(AttributeHelper.GetStringMaxLengthAttributeValue(typeof(TSourceType), propertyWithAttributeName));

        public static string TruncateIfLonger(this string text, int? maxLength, bool appendThreeDots = false)
        {
            // Null text or a null limit returns the input unchanged. The dots are added after
            // cutting, so the result can be maxLength + 3 long.
            if (maxLength != null && text != null && text.Length > maxLength)
            {
                text = text.Substring(0, maxLength.Value);
                if (appendThreeDots) text += "...";
            }

            return text;
        }

        /// <summary>
        /// Ensures URL has schema http or https (prepends https if no schema is present); empty input is returned unchanged
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetUrlWithSchemaIfValid(this string url)
        {
            // get schema
            if (!string.IsNullOrWhiteSpace(url))
            {
                var urlTrimmedAndLower = url.Trim().ToLower();
                if (urlTrimmedAndLower.StartsWith("http://")
                    || urlTrimmedAndLower.StartsWith("https://"))
                {
                    return url;
                }
                else
                {
                    return "https://" + url;
                }
            }

            return url;
        }

        public static string TrimAndTolower(this string value)
        {
            // Returns null for null input.
            return value?.Trim().ToLower();
        }

        public static List<string> SplitByChar(this string value, char separator)
        {
            // Pieces that are empty after trimming are dropped, so " a, ,b " split by comma gives
            // ["a", "b"]; null input gives an empty list.
            return value?
                .Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => !string.IsNullOrEmpty(s))
                .ToList()
                ?? Enumerable.Empty<string>().ToList();
        }

        public static List<string> SplitByComma(this string value)
        {
            return value.SplitByChar(',');
        }

        public static List<string> SplitBySemicolon(this string value)
        {
            return value.SplitByChar(';');
        }

        public static string JoinByIfNotNull(this IEnumerable<string> values, string separator)
        {
            if (values == null)
            {
                return null;
            }
            // Whitespace-only entries are dropped, and if none remain the result is null rather
            // than an empty string.
            var valuesFiltered = values.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            return !valuesFiltered.Any()
                ? null
                : string.Join(separator, valuesFiltered);
        }

        public static string JoinByCommaIfNotNull(this IEnumerable<string> values)
        {
            return values.JoinByIfNotNull(", ");
        }

        public static string JoinBySemicolonIfNotNull(this IEnumerable<string> values)
        {
            return values.JoinByIfNotNull("; ");
        }

        public static string JoinGuidsBySemicolonIfNotEmpty(this IEnumerable<Guid> values)
        {
            // A null input gives null, but when every Guid is Guid.Empty the result is an empty
            // string, unlike the string joins.
            return values == null
                ? null
                : string.Join("; ", values.Where(v => v != Guid.Empty));
        }

        public static string JoinGuidsByCommaIfNotEmpty(this IEnumerable<Guid> values)
        {
            return values == null
                ? null
                : string.Join(", ", values.Where(v => v != Guid.Empty));
        }

        public static string JoinByNewLineHtmlIfNotNull(this IEnumerable<string> values)
        {
            return values.JoinByIfNotNull("<br/>");
        }

        public static string JoinByNewLineIfNotNull(this IEnumerable<string> values)
        {
            return values.JoinByIfNotNull("\n");
        }

        public static string JoinByPipeIfNotNull(this IEnumerable<string> values)
        {
            return values.JoinByIfNotNull(" | ");
        }

        public static string TrimAndEmptyIfNull(this string str)
        {
            // Null or empty input gives an empty string; anything else is trimmed.
            var res = String.Empty;
            if (!string.IsNullOrEmpty(str))
            {
                res = str.Trim();
            }
            return res;
        }

        public static string TrimOrNullIfEmpty(this string str)
        {
            // Null, empty and whitespace-only input all give null.
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            string result = str.Trim();
            return result.Length > 0 ? result : null;
        }

        public static string FirstLetterToLower(this string str)
        {
            if (str == null)
            {
                return null;
            }

            // Only the first character is lowercased; a one-character string is lowercased as a
            // whole, and an empty string comes back empty.
            if (str.Length > 1)
            {
                return char.ToLower(str[0]) + str.Substring(1);
            }

            return str.ToLower();
        }

        public static string Format(this String str, params object[] v)
        {
            // Composite formatting with {0}-style placeholders, unlike the key-replacement Format
            // above.
            return String.Format(str, v);
        }

        public static string StripHtmlTags(this string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            // Tags are removed before entities are decoded, so "&lt;b&gt;" ends up as the literal
            // text "<b>". The result is trimmed.
            return WebUtility.HtmlDecode(HtmlTagRegex.Replace(html, string.Empty)).Trim();
        }

        /// <summary>
        /// Replaces the line endings <c>\r\n</c> and <c>\n</c> with <c>\r\n</c>
        /// </summary>
        /// <param name="str">The input string</param>
        /// <returns>The normalized string with <c>\r\n</c> separator</returns>
        public static string NormalizeLineEndings(this string str)
        {
            // Existing CRLF pairs are first collapsed to LF so they are not doubled; "a\r\nb\nc"
            // becomes "a\r\nb\r\nc".
            return str
                .Replace("\r\n", "\n")
                .Replace("\n", "\r\n");
        }

        /// <summary>
        /// Parses text into the destination type: Guids with Guid.Parse, enums by name or number,
        /// DateTime converted to UTC, and anything else through Convert.ChangeType. Nullable
        /// targets use their underlying type. A null value throws.
        /// </summary>
        public static object ChangeType(this string value, Type destinationType)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (destinationType == typeof(Guid) || destinationType == typeof(Guid?))
            {
                return Guid.Parse(value);
            }
            var underlyingTypeOfDestination = Nullable.GetUnderlyingType(destinationType) ?? destinationType;
            if (underlyingTypeOfDestination.IsEnum)
            {
                return Enum.Parse(underlyingTypeOfDestination, value);
            }
            if (underlyingTypeOfDestination == typeof(DateTime))
            {
                // ToUniversalTime treats a parsed value of Unspecified kind as local time before
                // shifting it to UTC.
                return Convert.ToDateTime(value).ToUniversalTime();
            }
            return Convert.ChangeType(value, underlyingTypeOfDestination);
        }
    }
}
