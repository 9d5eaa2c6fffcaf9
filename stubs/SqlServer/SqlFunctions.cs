// Part of the SQL Server stand-in (not a database server): T-SQL's functions that SQLite lacks.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServer;

/// <summary>
/// The T-SQL functions that the workers' SQL calls and SQLite has not, as SQLite functions. Dates
/// are kept as SQLite keeps them, as text.
/// </summary>
public static class SqlFunctions
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    public static void Register(SqliteConnection connection)
    {
        connection.CreateFunction("getdate", () => DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture), isDeterministic: false);
        connection.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), isDeterministic: false);
        connection.CreateFunction("datediff", (string part, string? start, string? end) => start == null || end == null ? null : DateDiff(part, Date(start), Date(end)));
    }

    /// <summary>
    /// The number of the part's boundaries crossed from start to end, as T-SQL's DATEDIFF counts them.
    /// </summary>
    private static long? DateDiff(string part, DateTime start, DateTime end) => part.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => end.Year - start.Year,
        "month" or "mm" or "m" => (end.Year - start.Year) * 12 + end.Month - start.Month,
        "day" or "dd" or "d" => (end.Date - start.Date).Days,
        "hour" or "hh" => Ticks(start, end, TimeSpan.TicksPerHour),
        "minute" or "mi" or "n" => Ticks(start, end, TimeSpan.TicksPerMinute),
        "second" or "ss" or "s" => Ticks(start, end, TimeSpan.TicksPerSecond),
        "millisecond" or "ms" => Ticks(start, end, TimeSpan.TicksPerMillisecond),
        _ => throw new SqlServerError(155, $"'{part}' is not a recognized datediff option.")
    };

    private static long Ticks(DateTime start, DateTime end, long unit) => end.Ticks / unit - start.Ticks / unit;

    internal static DateTime Date(string text) =>
        ResultSet.ParseDate(text) ?? throw new SqlServerError(241, "Conversion failed when converting date and/or time from character string.");
}
