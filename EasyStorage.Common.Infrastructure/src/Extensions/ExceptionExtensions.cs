/*
 * Builds a readable text report of an exception chain, plus a hex form of HResult. Each exception
 * from the outermost to the innermost adds its own block. EasyStorageBaseException types report
 * their detail map, and all others report their Exception.Data.
 */
using EasyStorage.Common.Infrastructure.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EasyStorage.Common.Infrastructure.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Follows InnerException until it reaches null, so the outermost exception comes first and
        /// the deepest cause comes last.
        /// </summary>
        public static string FormatExceptionForClient(this Exception e)
        {
            StringBuilder result = new StringBuilder();
            for (var ex = e; ex != null; ex = ex.InnerException)
            {
                var easyEx = ex as EasyStorageBaseException;
                if (easyEx != null)
                {
                    // add base exception type
                    result.AppendLine(ex.GetType().FullName);
                    // add custom message
                    if (!string.IsNullOrWhiteSpace(easyEx.Message))
                    {
                        // Custom message line, indented with " - " under the type name.
                        result.AppendLine(" - " + ex.Message);
                    }
                    // add error details
                    if (easyEx.ErrorDataDictionary.Any())
                    {
                        // Details are printed as "Key: Value" pairs joined by ", ", for example "
                        // - Id: 5, Name: x".
                        result.AppendLine(
                            " - "
                            + easyEx.ErrorDataDictionary
                                .Select(d => d.Key + ": " + d.Value)
                                .JoinByCommaIfNotNull());
                    }
                }
                else
                {
                    // build up a little description using Exception.Data
                    result.AppendLine(
                        $"{ex.GetType()} - {ex.Message}{(ex.Data?.Count > 0 ? " - " + GetExceptionDataEntries(ex.Data).JoinByCommaIfNotNull() : string.Empty)}");
                }
            }
            // Returns an empty string for a null exception, since the loop never runs.
            return result.ToString();
        }


        /// <summary>
        /// Returns an empty list for null and otherwise one "key-value" string per Data entry.
        /// </summary>
        private static IEnumerable<string> GetExceptionDataEntries(IDictionary values)
        {
            var res = new List<string>();
            if (values == null)
            {
                return res;
            }

            IDictionaryEnumerator enumerator = values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                res.Add($"{enumerator.Key}-{enumerator.Value}");
            }

            return res;
        }

        /// <summary>
        /// Prints HResult as eight uppercase hex digits of its two's-complement bits, so
        /// -2147024809 becomes 0x80070057.
        /// </summary>
        public static string HresultToHexString(this Exception e)
        {
            return $"0x{e.HResult:X8}";
        }
    }
}
