// Part of the SQL Server stand-in (not a database server): the values of RPC parameters.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServer;

/// <summary>
/// Reads an RPC parameter's TYPE_INFO and value, as SqlClient sends them, into the value that SQLite
/// binds: integers and bits as long, decimals and floats as double, text as string, dates as text
/// in SQLite's form, binary as bytes, null as null.
/// </summary>
public static class TdsValues
{
    private static readonly DateTime SqlEpoch = new(1900, 1, 1);

    public static object? Read(BinaryReader reader)
    {
        var type = reader.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
            {
                reader.ReadByte();
                var bytes = reader.ReadBytes(reader.ReadByte());
                return bytes.Length == 0 ? null : Fixed(type, bytes);
            }
            case 0x6A: case 0x6C:
            {
                reader.ReadBytes(2);
                var scale = reader.ReadByte();
                var bytes = reader.ReadBytes(reader.ReadByte());
                if (bytes.Length == 0) return null;
                var value = (decimal)new BigInteger(bytes.AsSpan(1), isUnsigned: true) / (decimal)BigInteger.Pow(10, scale);
                return Number(bytes[0] == 0 ? -value : value);
            }
            case 0x28: case 0x2A:
            {
                var scale = type == 0x2A ? reader.ReadByte() : 0;
                var bytes = reader.ReadBytes(reader.ReadByte());
                if (bytes.Length == 0) return null;
                var time = new BigInteger(bytes.AsSpan(0, bytes.Length - 3), isUnsigned: true);
                var date = DateTime.MinValue.AddDays(bytes[^3] | bytes[^2] << 8 | bytes[^1] << 16);
                return Date(date.AddTicks((long)(time * BigInteger.Pow(10, 7 - scale))));
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
            {
                var maxLength = reader.ReadUInt16();
                if (type is not (0xA5 or 0xAD)) reader.ReadBytes(5);
                var bytes = maxLength == 0xFFFF ? Plp(reader) : Short(reader);
                return bytes == null ? null : Text(type, bytes);
            }
            case 0x63: case 0x23: case 0x22:
            {
                reader.ReadInt32();
                if (type != 0x22) reader.ReadBytes(5);
                var length = reader.ReadInt32();
                return length == -1 ? null : Text(type, reader.ReadBytes(length));
            }
            default:
                // Other types, among them time, datetimeoffset and xml, end here with error 8016,
                // though SQL Server takes them.
                throw new SqlServerError(8016, $"The stand-in does not take parameters of TDS type 0x{type:X2}.");
        }
    }

    private static object Fixed(byte type, byte[] bytes) => (type, bytes.Length) switch
    {
        (0x26 or 0x68, 1) => (long)bytes[0],
        (0x26, 2) => (long)BitConverter.ToInt16(bytes),
        (0x26, 4) => (long)BitConverter.ToInt32(bytes),
        (0x26, _) => BitConverter.ToInt64(bytes),
        (0x6D, 4) => (double)BitConverter.ToSingle(bytes),
        (0x6D, _) => BitConverter.ToDouble(bytes),
        (0x6E, 4) => Number(BitConverter.ToInt32(bytes) / 10000m),
        (0x6E, _) => Number(((long)BitConverter.ToInt32(bytes) << 32 | BitConverter.ToUInt32(bytes, 4)) / 10000m),
        (0x6F, 4) => Date(SqlEpoch.AddDays(BitConverter.ToUInt16(bytes)).AddMinutes(BitConverter.ToUInt16(bytes, 2))),
        (0x6F, _) => Date(SqlEpoch.AddDays(BitConverter.ToInt32(bytes)).AddMilliseconds(BitConverter.ToUInt32(bytes, 4) / 0.3)),
        _ => new Guid(bytes).ToString().ToUpperInvariant()
    };

    private static object Number(decimal value) => value == decimal.Truncate(value) ? (long)value : (double)value;

    private static string Date(DateTime value) =>
        value.ToString(value.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : SqlFunctions.DateFormat, CultureInfo.InvariantCulture);

    /// <summary>
    /// Single-byte text is read as Latin-1 whatever collation came with it, where SQL Server
    /// decodes it with that collation's code page.
    /// </summary>
    private static object Text(byte type, byte[] bytes) => type switch
    {
        0xE7 or 0xEF or 0x63 => Encoding.Unicode.GetString(bytes),
        0xA7 or 0xAF or 0x23 => Encoding.Latin1.GetString(bytes),
        _ => bytes
    };

    private static byte[]? Short(BinaryReader reader)
    {
        var length = reader.ReadUInt16();
        return length == 0xFFFF ? null : reader.ReadBytes(length);
    }

    /// <summary>
    /// A value of a (max) type: its total length (or null), then chunks up to an empty one.
    /// </summary>
    private static byte[]? Plp(BinaryReader reader)
    {
        if (reader.ReadUInt64() == ulong.MaxValue) return null;
        var value = new MemoryStream();
        for (var chunk = reader.ReadInt32(); chunk > 0; chunk = reader.ReadInt32()) value.Write(reader.ReadBytes(chunk));
        return value.ToArray();
    }
}
