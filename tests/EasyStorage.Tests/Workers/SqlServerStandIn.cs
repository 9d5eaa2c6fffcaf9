/*
 * Starts the SqlServer executable from the stubs build output as a child process on a free port,
 * serving one database built from a copied schema file and the rows a test supplies. It exposes a
 * connection string for the worker and a Dapper query helper for checking rows afterwards. Dispose
 * kills the process and then removes its temporary data folder.
 */
using System.Diagnostics;
using Dapper;
using EasyStorage.Tests.Driver;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Tests.Workers;

/// <summary>
/// The SQL Server stand-in (stubs/SqlServer) as a process of its own on a free port, serving one database made
/// from the stand-in's schema of that name and the rows that a test puts in.
/// </summary>
public sealed class SqlServerStandIn : IDisposable
{
    /// <summary>
    /// Each instance gets its own folder, so databases running side by side never share files.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("easystorage-sqlserver-").FullName;
    private readonly Process _process;

    public SqlServerStandIn(string database, string rows)
    {
        var standIn = DriverProcesses.BuildOutput("stubs/SqlServer");
        // Both files are named after the database and placed in the folder that is later passed as
        // --data.
        File.Copy(Path.Combine(standIn, database + ".sql"), Path.Combine(_folder, database + ".sql"));
        File.WriteAllText(Path.Combine(_folder, database + ".rows.sql"), rows);

        var port = DriverProcesses.FreePort();
        // ArgumentList passes each argument as it is, so a temporary path containing spaces needs
        // no quoting.
        var startInfo = new ProcessStartInfo(Path.Combine(standIn, OperatingSystem.IsWindows() ? "SqlServer.exe" : "SqlServer")) { RedirectStandardOutput = true };
        foreach (var argument in new[] { "--port", port.ToString(), "--data", _folder }) startInfo.ArgumentList.Add(argument);
        _process = Process.Start(startInfo)!;
        // ReadLine blocks until the first line of output. A null at end of output, or any first
        // line other than Listening, means the server did not come up.
        if (_process.StandardOutput.ReadLine()?.StartsWith("Listening") != true) throw new InvalidOperationException("The SQL Server stand-in did not start.");

        ConnectionString = $"Server=127.0.0.1,{port};Database={database};User Id=sa;Password=none;Encrypt=False;Connect Timeout=10";
    }

    public string ConnectionString { get; }

    public async Task<List<T>> Query<T>(string sql, object? parameters = null)
    {
        await using var connection = new SqlConnection(ConnectionString);
        // ToList reads every row before the connection is disposed.
        return (await connection.QueryAsync<T>(sql, parameters)).ToList();
    }

    public void Dispose()
    {
        // The process tree must have exited before the folder is deleted, since its files may
        // still be open.
        _process.Kill(entireProcessTree: true);
        _process.WaitForExit();
        Directory.Delete(_folder, recursive: true);
    }
}
