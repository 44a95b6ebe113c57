// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// Program: command line (--port N --data DIR --schema FILE), the listener on 127.0.0.1, one thread per client connection.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = -1;
        string data = null, schema = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": data = args[i + 1]; break;
                case "--schema": schema = args[i + 1]; break;
            }
        }
        if (port < 0 || data == null || schema == null)
        {
            Console.Error.WriteLine("usage: SqlServer --port N --data DIR --schema FILE");
            return 2;
        }
        SqliteSession.DataDir = Path.GetFullPath(data);
        Directory.CreateDirectory(SqliteSession.DataDir);
        SqliteSession.Schema = SqlRewriter.ConvertSchema(File.ReadAllText(schema));

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening {((IPEndPoint)listener.LocalEndpoint).Port}");
        Console.Out.Flush();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(new TdsConnection(client).Run) { IsBackground = true }.Start();
        }
    }
}
