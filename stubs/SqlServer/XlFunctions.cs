// Part of the SQL Server stand-in (not a database server): the XL database's own functions.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServer;

/// <summary>
/// The functions of the XL database (schema CDN) that the XL worker's SQL calls, as SQLite functions, made from how
/// that SQL uses them: a timestamp (TS) counts the seconds since 1990-01-01, a Clarion date the days since
/// 1800-12-28, and a document's number is made of its type's symbol, its number, month (where not 0), year and
/// series (where given), e.g. <c>FS-7/2026/A</c>.
/// </summary>
public static class XlFunctions
{
    private static readonly DateTime TimestampStart = new(1990, 1, 1);
    private static readonly DateTime ClarionStart = new(1800, 12, 28);

    // Symbols of the document types that the worker's SQL numbers (its XlEntityTypeEnum); other types number with the type.
    private static readonly Dictionary<long, string> TypeSymbols = new()
    {
        [2001] = "WZ", [2033] = "FS", [1603] = "MMW", [1604] = "MMP", [1489] = "PZ", [1490] = "PZI", [1497] = "PZKOR",
        [1089] = "PM", [1601] = "WM", [1616] = "RW", [1617] = "PW", [960] = "ZS", [9472] = "ZS", [3584] = "RLS"
    };

    public static void Register(SqliteConnection connection)
    {
        connection.CreateFunction("DateToTS", (string? date) => date == null ? null : (long?)(SqlFunctions.Date(date) - TimestampStart).TotalSeconds);
        // The second argument is 0 in every call of the worker's SQL; it changes nothing here.
        connection.CreateFunction("TSToDate", (long? timestamp, long? _) =>
            timestamp == null ? null : TimestampStart.AddSeconds(timestamp.Value).ToString(SqlFunctions.DateFormat, CultureInfo.InvariantCulture));
        connection.CreateFunction("DateToClarion", (string? date) => date == null ? null : (long?)(SqlFunctions.Date(date).Date - ClarionStart).Days);
        // The document's source and sub-type (the second and third arguments) take no part in the number here.
        connection.CreateFunction("NumerDokumentu", (long? type, long? _, long? _, long? number, long? year, string? series, long? month) =>
            type == null ? null : TypeSymbols.GetValueOrDefault(type.Value, type.Value.ToString()) + "-" + number
                + (month is null or 0 ? "" : $"/{month:00}") + "/" + year + (string.IsNullOrWhiteSpace(series) ? "" : "/" + series));
    }
}
