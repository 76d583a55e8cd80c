using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrefDataImporter.Tests
{
    /// <summary>
    /// The SQL Server stand-in of stubs/SqlServer, started on a free port with the PrefSuite schema.
    /// </summary>
    internal sealed class StandInServer : IDisposable
    {
        private readonly Process process;

        public StandInServer()
        {
            Port = FreePort();
            var root = Root();
            // For an output folder bin/Debug/x this yields Debug, picking the stub built in the
            // same configuration.
            var configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            var start = new ProcessStartInfo("dotnet")
            {
                Arguments = string.Format("\"{0}\" --port {1} --schema \"{2}\"",
                    Path.Combine(root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServer.dll"), Port,
                    Path.Combine(root, "001_PrefDataImporter", "sql", "PrefSuite.sql")),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            // Blocks until the stub writes its first line, taken as the sign it is ready before
            // any connection is tried.
            process.StandardOutput.ReadLine();
            ConnectionString = ConnectionStringFor(Port);
        }

        public int Port { get; }

        public string ConnectionString { get; }

        /// <summary>
        /// With pooling off, every SqlConnection opens its own connection, and tests edit the
        /// Connect Timeout=5 text to shorten failures.
        /// </summary>
        public static string ConnectionStringFor(int port)
        {
            return string.Format("Data Source=127.0.0.1,{0};Initial Catalog=PrefSuite;User ID=sa;Password=clave;Pooling=false;Connect Timeout=5", port);
        }

        /// <summary>
        /// Port 0 lets the system choose a free port, which is read and then released for the
        /// server to take.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Root()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up parent by parent until a folder holds the solution file.
            while (!File.Exists(Path.Combine(directory.FullName, "PrefDataImporter.sln")))
                directory = directory.Parent;
            return directory.FullName;
        }

        /// <summary>The rows of a query, each value as it came back.</summary>
        public List<object[]> Query(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // NULL columns arrive as DBNull.Value, which tests compare against
                        // directly.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public void Dispose()
        {
            process.Kill();
            // Waiting after Kill makes sure the process has ended before the next test starts its
            // own server.
            process.WaitForExit();
            process.Dispose();
        }
    }
}
