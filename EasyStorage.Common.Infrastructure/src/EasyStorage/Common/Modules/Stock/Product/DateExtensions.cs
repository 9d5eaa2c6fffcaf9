/*
 * Formats a date by precision: Month gives MM/yyyy, with the slash replaced by the culture's date
 * separator; Year gives yyyy; any other value gives the culture's short date.
 */
using System;
using System.Globalization;

namespace EasyStorage.Common.Modules.Stock.Product;

public static class DateExtensions
{
    public static string FormatDate(this DateTime date, DatePrecision precision, CultureInfo culture)
    {
        return precision switch
        {
            DatePrecision.Month => date.ToString("MM/yyyy", culture),
            DatePrecision.Year => date.ToString("yyyy", culture),
            _ => date.ToString("d", culture)
        };
    }
}
