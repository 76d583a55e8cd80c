// Stand-in for Microsoft SQL Server, for running and testing PrefDataImporter where no SQL Server can be had.
// It listens on 127.0.0.1, speaks TDS 7.4 (TdsSession) and runs the T-SQL it is sent on tables held in
// memory (SqlEngine). Options: --port (1433), --schema (a T-SQL script run at start), --database (PrefSuite).
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static void Main(string[] args)
    {
        var port = 1433;
        string schema = null;
        var database = "PrefSuite";
        for (var i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--schema": schema = args[i + 1]; break;
                case "--database": database = args[i + 1]; break;
                default: throw new ArgumentException("Unknown option " + args[i]);
            }
        }

        var engine = new SqlEngine(database);
        if (schema != null)
            engine.Execute(File.ReadAllText(schema), new Dictionary<string, object>());

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, database {database}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, engine).Run()) { IsBackground = true }.Start();
        }
    }
}
