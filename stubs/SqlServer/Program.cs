// Stand-in for SQL Server: it is no database server. It speaks the part of TDS that
// Microsoft.Data.SqlClient uses with the workers, on 127.0.0.1, and runs the T-SQL they send on
// in-memory SQLite databases, one per database name, made from the .sql files of its data folder.
//   dotnet SqlServer.dll --port <n> --data <folder>
using System.Net;
using System.Net.Sockets;
using SqlServer;

var port = 1433;
var folder = AppContext.BaseDirectory;
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--data") folder = Path.GetFullPath(args[i + 1]);
}

var databases = new Databases(folder);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Listening on 127.0.0.1:{port}, databases from {folder}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, databases).Run());
}
