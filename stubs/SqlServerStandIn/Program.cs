// Stand-in for Microsoft SQL Server, used only for tests and examples on machines without SQL Server.
// It listens on a loopback port, speaks TDS to Mono's SqlClient and translates every statement to
// PostgreSQL, where the data lives. Text comparisons (=, <>, LIKE, IN) ignore letter case, as the collation it
// announces (Chinese_PRC_CI_AS) does: character columns get the case-insensitive ICU collation standin_ci, and
// LIKE becomes ILIKE.
//
//   dotnet run --project stubs/SqlServerStandIn -- [--port 14330] [--pg "<Npgsql connection string>"]
//       [--database Security] schema1.sql schema2.sql ...
//
// At start the PostgreSQL database (the name in lower case) is made afresh, helper functions are
// created in it, and the schema files (T-SQL; statements separated by newlines, ';' or GO lines) run
// through the same translation as client batches. Then "listening on 127.0.0.1:PORT" is printed.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    static int Main(string[] args)
    {
        int port = 14330;
        string pg = Environment.GetEnvironmentVariable("STANDIN_PG");
        if (string.IsNullOrEmpty(pg)) pg = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
        string database = "Security";
        var files = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--pg": pg = args[++i]; break;
                case "--database": database = args[++i]; break;
                default: files.Add(args[i]); break;
            }
        }
        foreach (var f in files.Where(f => !File.Exists(f))) { Console.Error.WriteLine($"[stand-in] schema file not found: {f}"); return 2; }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        string dbName = database.ToLowerInvariant();
        var admin = new NpgsqlConnectionStringBuilder(pg) { Database = "postgres", Pooling = false };
        using (var c = new NpgsqlConnection(admin.ConnectionString))
        {
            c.Open();
            using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{dbName}\" WITH (FORCE)", c);
            drop.ExecuteNonQuery();
            using var create = new NpgsqlCommand($"CREATE DATABASE \"{dbName}\"", c);
            create.ExecuteNonQuery();
        }
        string dbConn = new NpgsqlConnectionStringBuilder(pg) { Database = dbName }.ConnectionString;

        int failures = 0;
        using (var loader = new Session(dbConn, database))
        {
            using (var c = new NpgsqlConnection(dbConn))
            {
                c.Open();
                using var helpers = new NpgsqlCommand(Session.HelperSql, c);
                helpers.ExecuteNonQuery();
            }
            foreach (var file in files)
            {
                foreach (var chunk in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    loader.Errors.Clear();
                    loader.RunBatch(chunk, new Scope(), new TokenWriter(), false);
                    foreach (var e in loader.Errors) { Console.Error.WriteLine($"[stand-in] schema file {file}: {e}"); failures++; }
                }
            }
        }
        if (failures > 0) Console.Error.WriteLine($"[stand-in] {failures} schema statement(s) failed");

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() =>
            {
                try
                {
                    using var session = new Session(dbConn, database);
                    session.Serve(client);
                }
                catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) { }
                catch (Exception ex) { Console.Error.WriteLine("[stand-in] connection ended: " + ex); }
                finally { client.Close(); }
            }) { IsBackground = true }.Start();
        }
    }
}
