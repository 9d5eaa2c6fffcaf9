// Part of the SQL Server stand-in (not a database server): one client connection, in TDS.
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServer;

/// <summary>
/// One client connection: PRELOGIN (no encryption), LOGIN7 into the database it names, then SQL
/// batches, sp_executesql calls and the transaction manager's begin, commit and rollback.
/// </summary>
public sealed class TdsSession(TcpClient client, Databases databases)
{
    private const byte SqlBatch = 0x01;
    private const byte Rpc = 0x03;
    private const byte Attention = 0x06;
    private const byte TransactionManager = 0x0E;
    private const byte Login7 = 0x10;
    private const byte PreLogin = 0x12;
    private const ushort SpExecuteSql = 10;

    private static long s_lastTransaction;

    private readonly NetworkStream _stream = client.GetStream();
    private int _packetSize = 4096;
    private Database? _database;
    private bool _hasTurn;
    private byte[]? _transaction;

    public async Task Run()
    {
        try
        {
            while (await ReadMessage() is var (type, reset, payload))
            {
                var response = new TdsResponse();
                switch (type)
                {
                    case PreLogin: AnswerPreLogin(response); break;
                    case Login7: AnswerLogin(payload, response); break;
                    // Each request is answered in full before the next message is read, so an
                    // attention finds nothing to cancel and only gets the acknowledging DONE.
                    case Attention: response.Done(TdsResponse.DoneToken, TdsResponse.DoneAttention, 0, 0); break;
                    default: await AnswerRequest(type, reset, payload, response); break;
                }
                await Send(response.ToArray());
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            EndTransaction("ROLLBACK");
            LeaveTurn();
            client.Dispose();
        }
    }

    private static void AnswerPreLogin(TdsResponse response)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID and MARS, then their data.
        byte[][] options = [[16, 0, 0, 0, 0, 0], [2], [0], [], [0]];
        var header = new List<byte>();
        var data = new List<byte>();
        for (var i = 0; i < options.Length; i++)
        {
            var offset = options.Length * 5 + 1 + data.Count;
            header.AddRange([(byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length]);
            data.AddRange(options[i]);
        }
        header.Add(0xFF);
        response.Raw([.. header, .. data]);
    }

    private void AnswerLogin(byte[] login, TdsResponse response)
    {
        _packetSize = Math.Clamp(BitConverter.ToInt32(login, 8), 512, 32767);
        // The password is never read, so any user logs in to a database that opens, where SQL
        // Server would check the login.
        var user = LoginText(login, 40);
        var name = LoginText(login, 68);
        _database = databases.Open(name);
        if (_database == null)
        {
            response.Error(4060, 11, $"Cannot open database \"{name}\" requested by the login. The login failed.");
            response.Error(18456, 14, $"Login failed for user '{user}'.");
            response.Done(TdsResponse.DoneToken, TdsResponse.DoneError, 0, 0);
            return;
        }

        response.EnvChange(1, _database.Name, "master");
        response.CollationChange();
        response.EnvChange(4, _packetSize.ToString(), "4096");
        response.LoginAck();
        response.Done(TdsResponse.DoneToken, 0, 0, 0);
    }

    private static string LoginText(byte[] login, int at) =>
        Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), BitConverter.ToUInt16(login, at + 2) * 2);

    private async Task AnswerRequest(byte type, bool reset, byte[] payload, TdsResponse response)
    {
        var reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
        reader.ReadBytes(reader.ReadInt32() - 4);
        var done = type == Rpc ? TdsResponse.DoneProcToken : TdsResponse.DoneToken;

        // Each database serves one session at a time, held from its first request until it ends
        // outside a transaction; others wait up to 30 seconds and then get error 1222, where SQL
        // Server would run them side by side under its own locks.
        if (_database == null || !await TakeTurn())
        {
            response.Error(1222, 16, "Lock request time out period exceeded.");
            response.Done(done, TdsResponse.DoneError, 0, 0);
            return;
        }

        try
        {
            // A reset only rolls back an open transaction; SQL Server would also clear the
            // session's settings and temporary objects.
            if (reset)
            {
                EndTransaction("ROLLBACK");
                response.EnvChange(18, [], []);
            }

            switch (type)
            {
                case SqlBatch:
                    new Batch(_database.Connection, response, TdsResponse.DoneToken, Variables())
                        .Run(Encoding.Unicode.GetString(payload, (int)reader.BaseStream.Position, payload.Length - (int)reader.BaseStream.Position));
                    response.Done(done, 0, 0, 0);
                    break;
                case Rpc:
                    ExecuteSql(reader, response);
                    response.ReturnStatus(0);
                    response.Done(done, 0, 0, 0);
                    break;
                case TransactionManager:
                    Transaction(reader, response);
                    response.Done(done, 0, 0, 0);
                    break;
                default:
                    throw new SqlServerError(0, $"The stand-in does not answer TDS messages of type {type}.");
            }
        }
        catch (Exception ex) when (ex is SqlServerError or SqliteException)
        {
            response.Error((ex as SqlServerError)?.Number ?? 50000, 16, ex.Message);
            response.Done(done, TdsResponse.DoneError, 0, 0);
        }
        finally
        {
            if (_transaction == null) LeaveTurn();
        }
    }

    /// <summary>
    /// An RPC of sp_executesql: the statement, the parameters' declarations, then their values.
    /// </summary>
    private void ExecuteSql(BinaryReader reader, TdsResponse response)
    {
        var nameLength = reader.ReadUInt16();
        var procedure = nameLength == 0xFFFF ? reader.ReadUInt16() : 0;
        var name = nameLength == 0xFFFF ? "" : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
        // Only sp_executesql runs; any other procedure, named or given by id, gets error 2812 even
        // where SQL Server would have it.
        if (procedure != SpExecuteSql && !name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            throw new SqlServerError(2812, $"Could not find stored procedure '{name}'.");
        }
        reader.ReadUInt16();

        var variables = Variables();
        var parameters = new List<(string Name, object? Value)>();
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            var parameterName = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
            reader.ReadByte();
            parameters.Add((parameterName, TdsValues.Read(reader)));
        }
        foreach (var (parameterName, value) in parameters.Skip(2)) variables[parameterName] = value;

        new Batch(_database!.Connection, response, TdsResponse.DoneInProcToken, variables).Run((string)parameters[0].Value!);
    }

    /// <summary>
    /// The transaction manager's requests that SqlClient sends for a transaction: begin, commit, rollback.
    /// </summary>
    private void Transaction(BinaryReader reader, TdsResponse response)
    {
        switch (reader.ReadUInt16())
        {
            case 5:
                EndTransaction("ROLLBACK");
                _transaction = BitConverter.GetBytes(Interlocked.Increment(ref s_lastTransaction));
                Run("BEGIN");
                response.EnvChange(8, _transaction, []);
                break;
            case 7:
                response.EnvChange(9, [], _transaction ?? []);
                EndTransaction("COMMIT");
                break;
            case 8:
                response.EnvChange(10, [], _transaction ?? []);
                EndTransaction("ROLLBACK");
                break;
            default:
                throw new SqlServerError(0, "The stand-in answers only begin, commit and rollback of a transaction.");
        }
    }

    private void EndTransaction(string end)
    {
        if (_transaction == null) return;
        _transaction = null;
        Run(end);
    }

    private void Run(string sql)
    {
        using var command = _database!.Connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }

    private static Dictionary<string, object?> Variables() => new(StringComparer.OrdinalIgnoreCase);

    private async Task<bool> TakeTurn()
    {
        if (!_hasTurn) _hasTurn = await _database!.Turn.WaitAsync(TimeSpan.FromSeconds(30));
        return _hasTurn;
    }

    private void LeaveTurn()
    {
        if (!_hasTurn) return;
        _hasTurn = false;
        _database!.Turn.Release();
    }

    /// <summary>
    /// One message: its packets' type, whether the client asks for its connection to be reset, and
    /// their data; null when the client has gone.
    /// </summary>
    private async Task<(byte Type, bool Reset, byte[] Payload)?> ReadMessage()
    {
        var payload = new MemoryStream();
        var header = new byte[8];
        byte type = 0;
        var reset = false;
        do
        {
            if (!await ReadExactly(header)) return null;
            type = header[0];
            reset |= (header[1] & 0x08) != 0;
            var data = new byte[(header[2] << 8 | header[3]) - 8];
            if (!await ReadExactly(data)) return null;
            payload.Write(data);
        } while ((header[1] & 0x01) == 0);

        return (type, reset, payload.ToArray());
    }

    private async Task<bool> ReadExactly(byte[] buffer)
    {
        try
        {
            await _stream.ReadExactlyAsync(buffer);
            return true;
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }

    private async Task Send(byte[] data)
    {
        var packetId = 1;
        var offset = 0;
        do
        {
            var length = Math.Min(_packetSize - 8, data.Length - offset);
            var last = offset + length == data.Length;
            var packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((length + 8) >> 8);
            packet[3] = (byte)(length + 8);
            // Bytes 4 and 5, the SPID, stay 0, where SQL Server puts the session's id.
            packet[6] = (byte)packetId++;
            Array.Copy(data, offset, packet, 8, length);
            await _stream.WriteAsync(packet);
            offset += length;
        } while (offset < data.Length);
    }
}
