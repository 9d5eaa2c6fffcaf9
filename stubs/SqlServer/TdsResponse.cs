// Part of the SQL Server stand-in (not a database server): the tokens of a TDS answer.
using System.Numerics;
using System.Text;

namespace SqlServer;

/// <summary>
/// One answer to the client, token by token, as TDS 7.4 lays them out; the session sends it in packets.
/// </summary>
public sealed class TdsResponse
{
    public const byte DoneToken = 0xFD;
    public const byte DoneProcToken = 0xFE;
    public const byte DoneInProcToken = 0xFF;
    public const ushort DoneMore = 0x01;
    public const ushort DoneError = 0x02;
    public const ushort DoneCount = 0x10;
    public const ushort DoneAttention = 0x20;

    // Latin1_General_CI_AS: the collation of every text column and of the database.
    private static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    private readonly MemoryStream _buffer = new();
    private readonly BinaryWriter _writer;

    public TdsResponse() => _writer = new BinaryWriter(_buffer, Encoding.Unicode);

    public byte[] ToArray() => _buffer.ToArray();

    public void Raw(byte[] data) => _writer.Write(data);

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Token(0xE3, w => { w.Write(type); BVarChar(w, newValue); BVarChar(w, oldValue); });

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
        Token(0xE3, w => { w.Write(type); w.Write((byte)newValue.Length); w.Write(newValue); w.Write((byte)oldValue.Length); w.Write(oldValue); });

    public void CollationChange() => EnvChange(7, Collation, []);

    public void LoginAck() => Token(0xAD, w =>
    {
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        BVarChar(w, "SqlServer stand-in");
        w.Write(new byte[] { 16, 0, 0, 0 });
    });

    public void Error(int number, byte severity, string message) => Token(0xAA, w =>
    {
        w.Write(number);
        w.Write((byte)1);
        w.Write(severity);
        w.Write((ushort)message.Length);
        w.Write(Encoding.Unicode.GetBytes(message));
        BVarChar(w, "127.0.0.1");
        BVarChar(w, "");
        w.Write(1);
    });

    public void Done(byte token, ushort status, ushort command, long count)
    {
        _writer.Write(token);
        _writer.Write(status);
        _writer.Write(command);
        _writer.Write(count);
    }

    public void ReturnStatus(int value)
    {
        _writer.Write((byte)0x79);
        _writer.Write(value);
    }

    /// <summary>
    /// COLMETADATA and a ROW for each row.
    /// </summary>
    public void Result(ResultSet result)
    {
        _writer.Write((byte)0x81);
        _writer.Write((ushort)result.Columns.Count);
        foreach (var column in result.Columns)
        {
            _writer.Write(0);
            // Every column is flagged nullable, with user type 0 before it, whatever the SQL
            // declared; SQL Server sets this flag from each column's nullability.
            _writer.Write((ushort)0x0001);
            TypeInfo(column);
            BVarChar(_writer, column.Name.Length > 255 ? column.Name[..255] : column.Name);
        }

        foreach (var row in result.Rows)
        {
            _writer.Write((byte)0xD1);
            for (var i = 0; i < row.Length; i++) Value(result.Columns[i], row[i]);
        }
    }

    private void TypeInfo(ResultColumn column)
    {
        switch (column.Kind)
        {
            case ColumnKind.Int: _writer.Write((byte)0x26); _writer.Write((byte)column.Size); break;
            case ColumnKind.Bit: _writer.Write((byte)0x68); _writer.Write((byte)1); break;
            case ColumnKind.Float: _writer.Write((byte)0x6D); _writer.Write((byte)8); break;
            // Decimals always go out at precision 38, binary columns as varbinary(max) and all
            // other kinds, text among them, as nvarchar(max), whatever precision or length the SQL
            // declared.
            case ColumnKind.Decimal: _writer.Write(new byte[] { 0x6A, 17, 38, (byte)column.Scale }); break;
            case ColumnKind.DateTime: _writer.Write((byte)0x6F); _writer.Write((byte)8); break;
            case ColumnKind.Binary: _writer.Write((byte)0xA5); _writer.Write(ushort.MaxValue); break;
            default: _writer.Write((byte)0xE7); _writer.Write(ushort.MaxValue); _writer.Write(Collation); break;
        }
    }

    private void Value(ResultColumn column, object? value)
    {
        if (value == null && column.Kind is not (ColumnKind.Text or ColumnKind.Binary))
        {
            _writer.Write((byte)0);
            return;
        }

        switch (column.Kind)
        {
            case ColumnKind.Int when column.Size == 4: _writer.Write((byte)4); _writer.Write((int)(long)value!); break;
            case ColumnKind.Int: _writer.Write((byte)8); _writer.Write((long)value!); break;
            case ColumnKind.Bit: _writer.Write((byte)1); _writer.Write((byte)((long)value! != 0 ? 1 : 0)); break;
            case ColumnKind.Float: _writer.Write((byte)8); _writer.Write((double)value!); break;
            case ColumnKind.Decimal:
                var scaled = new BigInteger(decimal.Round((decimal)value! * Pow10(column.Scale)));
                _writer.Write((byte)17);
                _writer.Write((byte)(scaled.Sign < 0 ? 0 : 1));
                var bytes = new byte[16];
                BigInteger.Abs(scaled).TryWriteBytes(bytes, out _, isUnsigned: true);
                _writer.Write(bytes);
                break;
            case ColumnKind.DateTime:
                var dateTime = (DateTime)value!;
                _writer.Write((byte)8);
                _writer.Write((dateTime.Date - new DateTime(1900, 1, 1)).Days);
                _writer.Write((uint)Math.Min(25919999, Math.Round(dateTime.TimeOfDay.TotalMilliseconds * 0.3)));
                break;
            case ColumnKind.Binary: Plp(value as byte[]); break;
            default: Plp(value == null ? null : Encoding.Unicode.GetBytes((string)value)); break;
        }
    }

    /// <summary>
    /// A value of a (max) type: its length, one chunk and the terminator; null as the PLP null length.
    /// </summary>
    private void Plp(byte[]? bytes)
    {
        if (bytes == null)
        {
            _writer.Write(ulong.MaxValue);
            return;
        }

        _writer.Write((ulong)bytes.Length);
        if (bytes.Length > 0)
        {
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }
        _writer.Write(0);
    }

    private static decimal Pow10(int scale)
    {
        var result = 1m;
        for (var i = 0; i < scale; i++) result *= 10;
        return result;
    }

    private void Token(byte token, Action<BinaryWriter> body)
    {
        using var content = new MemoryStream();
        using (var writer = new BinaryWriter(content, Encoding.Unicode, leaveOpen: true)) body(writer);
        _writer.Write(token);
        _writer.Write((ushort)content.Length);
        _writer.Write(content.ToArray());
    }

    private static void BVarChar(BinaryWriter writer, string value)
    {
        writer.Write((byte)value.Length);
        writer.Write(Encoding.Unicode.GetBytes(value));
    }
}
