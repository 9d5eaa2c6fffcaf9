// Part of the SQL Server stand-in (not a database server): its databases, in memory.
using Microsoft.Data.Sqlite;

namespace SqlServer;

/// <summary>
/// One in-memory SQLite database per database name, made on the first login to it from the data
/// folder's <c>&lt;name&gt;.sql</c> (its schema) and then its <c>&lt;name&gt;.*.sql</c> files in name order
/// (rows), and kept for the life of the process. Its connections take turns on the one SQLite
/// connection: a request holds it while it runs, a transaction until it ends.
/// </summary>
public sealed class Databases(string folder)
{
    private readonly Dictionary<string, Database> _open = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The database of that name, or null where the data folder has no schema for it.
    /// </summary>
    public Database? Open(string name)
    {
        lock (_open)
        {
            if (_open.TryGetValue(name, out var open)) return open;

            var files = Directory.GetFiles(folder, "*.sql")
                .Where(f => Path.GetFileName(f).StartsWith(name + ".", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileName(f).Length != name.Length + 4)
                .ThenBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .ToList();
            if (!files.Any(f => Path.GetFileName(f).Length == name.Length + 4)) return null;

            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            SqlFunctions.Register(connection);
            XlFunctions.Register(connection);
            foreach (var file in files)
            {
                using var command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(file);
                command.ExecuteNonQuery();
            }

            return _open[name] = new Database(name, connection);
        }
    }
}

public sealed record Database(string Name, SqliteConnection Connection)
{
    public SemaphoreSlim Turn { get; } = new(1, 1);
}
