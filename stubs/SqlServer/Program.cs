// SQL Server stand-in (SQL Server can't be had here): loads db/*.sql into a fresh PostgreSQL
// database, then answers TDS clients on 127.0.0.1, handing every batch to PostgreSQL.
// Usage: SqlServer <port> <db folder> <PostgreSQL connection string> <database name>
using System.Net;
using System.Net.Sockets;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    static async Task<int> Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string dbFolder = args[1];
        var admin = new NpgsqlConnectionStringBuilder(args[2]) { Pooling = false };
        string database = args[3];

        using (var conn = new NpgsqlConnection(admin.ConnectionString))
        {
            conn.Open();
            // Each start drops and rebuilds the database from the scripts, so earlier data is
            // lost; SQL Server keeps its databases across restarts.
            new NpgsqlCommand($"drop database if exists \"{database}\" with (force)", conn).ExecuteNonQuery();
            new NpgsqlCommand($"create database \"{database}\"", conn).ExecuteNonQuery();
        }
        var target = new NpgsqlConnectionStringBuilder(args[2]) { Database = database };
        string connectionString = target.ConnectionString;

        using (var conn = new NpgsqlConnection(connectionString))
        {
            conn.Open();
            new NpgsqlCommand(TSql.CompatibilitySql, conn).ExecuteNonQuery();
            var translator = new TSql(conn);
            foreach (string file in Directory.GetFiles(dbFolder, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (string batch in TSql.SplitGo(File.ReadAllText(file)))
                {
                    foreach (var result in translator.Execute(batch))
                    {
                        if (result.Error != null)
                        {
                            Console.Error.WriteLine($"{Path.GetFileName(file)}: {result.Error}\n{batch}");
                            return 1;
                        }
                    }
                }
            }
        }

        // Only loopback clients can connect, while SQL Server can also listen on other addresses.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, PostgreSQL database {database}");
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => new TdsSession(client, connectionString).Run());
        }
    }
}
