// Part of the SQL Server stand-in (not a database server): a query's rows, typed for TDS.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServer;

public enum ColumnKind { Int, Bit, Float, Decimal, DateTime, Text, Binary }

public sealed record ResultColumn(string Name, ColumnKind Kind, int Size = 0, int Scale = 0);

/// <summary>
/// The rows of one SQLite query, each column typed from its declared type in the schema, or from its
/// values where it has none (an expression) or where a value does not fit the declared type.
/// </summary>
public sealed class ResultSet
{
    // The storage classes that SQLite names for a value of a column that has no declared type.
    private static readonly string[] StorageClasses = ["INTEGER", "REAL", "TEXT", "BLOB"];

    public List<ResultColumn> Columns { get; } = [];
    public List<object?[]> Rows { get; } = [];

    public static ResultSet Read(SqliteDataReader reader)
    {
        var declared = new string?[reader.FieldCount];
        var raw = new List<object?[]>();
        while (reader.Read())
        {
            var row = new object?[reader.FieldCount];
            for (var i = 0; i < row.Length; i++)
            {
                row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                declared[i] ??= reader.GetDataTypeName(i);
            }
            raw.Add(row);
        }

        var result = new ResultSet();
        for (var i = 0; i < reader.FieldCount; i++)
        {
            var values = raw.Select(r => r[i]).ToList();
            var type = declared[i] ?? (raw.Count == 0 ? reader.GetDataTypeName(i) : null);
            var kind = DeclaredKind(type) is { } fromSchema && values.All(v => v == null || Convert(fromSchema, v) != null)
                ? fromSchema
                : ValueKind(values);
            var converted = values.Select(v => v == null ? null : Convert(kind, v)).ToList();
            result.Columns.Add(new ResultColumn(reader.GetName(i), kind,
                kind == ColumnKind.Int && converted.All(v => v == null || (long)v is >= int.MinValue and <= int.MaxValue) ? 4 : 8,
                kind == ColumnKind.Decimal ? converted.Select(v => v == null ? 0 : Scale((decimal)v)).DefaultIfEmpty(0).Max() : 0));
            for (var r = 0; r < raw.Count; r++) raw[r][i] = converted[r];
        }

        result.Rows.AddRange(raw);
        return result;
    }

    private static ColumnKind? DeclaredKind(string? type)
    {
        if (type == null || StorageClasses.Contains(type)) return null;

        return type.ToLowerInvariant() switch
        {
            "int" or "integer" or "smallint" or "tinyint" or "bigint" => ColumnKind.Int,
            "bit" => ColumnKind.Bit,
            "decimal" or "numeric" or "money" or "smallmoney" => ColumnKind.Decimal,
            "float" or "real" or "double" => ColumnKind.Float,
            "datetime" or "datetime2" or "smalldatetime" or "date" => ColumnKind.DateTime,
            "varbinary" or "binary" or "image" or "blob" => ColumnKind.Binary,
            _ => ColumnKind.Text
        };
    }

    private static ColumnKind ValueKind(List<object?> values)
    {
        var present = values.Where(v => v != null).ToList();
        if (present.Count == 0 || present.Any(v => v is string)) return ColumnKind.Text;
        if (present.Any(v => v is byte[])) return ColumnKind.Binary;
        return present.Any(v => v is double) ? ColumnKind.Float : ColumnKind.Int;
    }

    /// <summary>
    /// The value as the kind's type, or null where it does not fit.
    /// </summary>
    private static object? Convert(ColumnKind kind, object value) => (kind, value) switch
    {
        (ColumnKind.Int or ColumnKind.Bit, long l) => l,
        (ColumnKind.Int or ColumnKind.Bit, double d) when d == Math.Floor(d) => (long)d,
        (ColumnKind.Float, long or double) => System.Convert.ToDouble(value),
        (ColumnKind.Decimal, long or double) => System.Convert.ToDecimal(value),
        (ColumnKind.DateTime, string s) => ParseDate(s),
        (ColumnKind.Binary, byte[] b) => b,
        (ColumnKind.Text, byte[] b) => System.Convert.ToHexString(b),
        (ColumnKind.Text, _) => System.Convert.ToString(value, CultureInfo.InvariantCulture),
        _ => null
    };

    public static DateTime? ParseDate(string text) =>
        DateTime.TryParseExact(text, ["yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm"],
            CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            ? date
            : null;

    private static int Scale(decimal value) => Math.Min(10, (decimal.GetBits(value / 1.000000000000000000000000000000000m)[3] >> 16) & 0xFF);
}
