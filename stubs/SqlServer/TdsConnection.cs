// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// TdsConnection: one client connection: reads TDS messages (PRELOGIN, LOGIN7, SQL batch, transaction manager, attention) and answers them.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class TdsConnection
{
    const int PreLogin = 18, Login7 = 16, SqlBatch = 1, TransactionManager = 14, Attention = 6;
    static int nextSpid = 50;
    static long nextTransaction;
    static readonly Regex FirstWord = new Regex(@"^\s*(\w+)", RegexOptions.CultureInvariant);

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly int spid = Interlocked.Increment(ref nextSpid);
    int packetSize = 4096;
    SqliteSession session;
    byte[] transaction; // descriptor of the open transaction, or null

    public TdsConnection(TcpClient client) { this.client = client; stream = client.GetStream(); }

    public void Run()
    {
        try
        {
            while (ReadMessage(out int type, out int status, out byte[] data))
            {
                var w = new TdsWriter();
                // RESETCONNECTION (0x08) without RESETCONNECTIONSKIPTRAN (0x10): end an open transaction.
                if ((status & 0x18) == 0x08 && session != null) { session.Rollback(); transaction = null; }
                switch (type)
                {
                    case PreLogin: WritePreLogin(w); break;
                    // Any login name and password are accepted here, unlike SQL Server, which
                    // authenticates them.
                    case Login7: if (!Login(w, data)) { w.Send(stream, spid, packetSize); return; } break;
                    case SqlBatch: Batch(w, Encoding.Unicode.GetString(data, SkipHeaders(data), data.Length - SkipHeaders(data))); break;
                    case TransactionManager: TransactionRequest(w, data, SkipHeaders(data)); break;
                    // An attention is only acknowledged, because batches here run to completion
                    // before the next message is read; SQL Server instead cancels the running
                    // request.
                    case Attention: w.Done(TdsWriter.DoneAttn); break;
                    // Other message types, RPC requests among them, get error 50000 here, whereas
                    // SQL Server serves them.
                    default: w.Error(50000, $"The SQL Server stand-in does not support TDS message type {type}."); w.Done(TdsWriter.DoneError); break;
                }
                w.Send(stream, spid, packetSize);
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
        finally
        {
            session?.Dispose();
            client.Close();
        }
    }

    // Reads one message (all its packets); false when the client has gone.
    bool ReadMessage(out int type, out int status, out byte[] data)
    {
        type = status = 0;
        var body = new MemoryStream();
        var header = new byte[8];
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header)) { data = null; return false; }
            int length = (header[2] << 8) | header[3];
            if (first) { type = header[0]; status = header[1]; first = false; }
            var payload = new byte[Math.Max(0, length - 8)];
            if (!ReadExactly(payload)) { data = null; return false; }
            body.Write(payload, 0, payload.Length);
            if ((header[1] & 1) != 0) break;
        }
        data = body.ToArray();
        return true;
    }

    bool ReadExactly(byte[] b)
    {
        int got = 0;
        while (got < b.Length)
        {
            int n = stream.Read(b, got, b.Length - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }

    // ALL_HEADERS: a DWORD total length that includes itself.
    static int SkipHeaders(byte[] d) => d.Length >= 4 ? Math.Min(d.Length, (int)BitConverter.ToUInt32(d, 0)) : 0;

    static void WritePreLogin(TdsWriter w)
    {
        // Options VERSION, ENCRYPTION, INSTOPT, MARS: 4 entries of 5 bytes, a terminator, then their data.
        byte[][] values = { new byte[] { 16, 0, 0, 1, 0, 0 }, new byte[] { 2 /* ENCRYPT_NOT_SUP */ }, new byte[] { 0 }, new byte[] { 0 } };
        byte[] tokens = { 0, 1, 2, 4 };
        int offset = tokens.Length * 5 + 1;
        for (int i = 0; i < tokens.Length; i++)
        {
            w.Byte(tokens[i]); w.Byte(offset >> 8); w.Byte(offset); w.Byte(0); w.Byte(values[i].Length);
            offset += values[i].Length;
        }
        w.Byte(0xFF);
        foreach (var v in values) w.Bytes(v);
    }

    bool Login(TdsWriter w, byte[] d)
    {
        int requested = BitConverter.ToInt32(d, 8);
        int ib = BitConverter.ToUInt16(d, 68), cch = BitConverter.ToUInt16(d, 70);
        string database = cch > 0 ? Encoding.Unicode.GetString(d, ib, cch * 2) : "master";
        try
        {
            if (database.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || database.Contains("..")) throw new ArgumentException("invalid database name");
            // A database that does not exist yet is created from the schema here, unlike SQL
            // Server, which refuses the login with error 4060.
            session = new SqliteSession(database);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"login to {database} failed: {e.Message}");
            w.Error(4060, $"Cannot open database \"{database}\" requested by the login. {e.Message}", 11);
            w.Done(TdsWriter.DoneError);
            return false;
        }
        w.EnvChange(1, database, "master");
        w.EnvChange(7, TdsWriter.Collation, Array.Empty<byte>());
        w.LoginAck();
        int size = requested >= 512 && requested <= 32767 ? requested : 4096;
        w.EnvChange(4, size.ToString(), "4096");
        w.Done(TdsWriter.DoneFinal);
        w.Send(stream, spid, packetSize);
        packetSize = size;
        return true;
    }

    void Batch(TdsWriter w, string sql)
    {
        try
        {
            if (SqlRewriter.MatchCursor(sql, out string select, out int start, out int end)) Cursor(w, select, start, end);
            else
            {
                long affected = session.Run(sql, rs => w.Result(rs, TdsWriter.DoneMore));
                string word = FirstWord.Match(SqlRewriter.Rewrite(sql, new HashSet<string>())).Groups[1].Value.ToLowerInvariant();
                ushort cmd = word == "insert" ? TdsWriter.CmdInsert : word == "update" ? TdsWriter.CmdUpdate : word == "delete" ? TdsWriter.CmdDelete : (ushort)0;
                if (cmd != 0 && affected >= 0) w.Done(TdsWriter.DoneCount, cmd, affected);
                else w.Done(TdsWriter.DoneFinal);
            }
        }
        catch (Exception e)
        {
            w.Error(ErrorNumber(e), e.Message);
            w.Done(TdsWriter.DoneError);
        }
    }

    static int ErrorNumber(Exception e)
    {
        if (!(e is SqliteException se)) return 50000;
        // Only these SQLite errors are mapped to SQL Server numbers; every other error comes back
        // as 50000 rather than SQL Server's own number.
        if (se.SqliteExtendedErrorCode == 1555 || se.SqliteExtendedErrorCode == 2067) return 2627; // PRIMARYKEY, UNIQUE
        if (se.Message.Contains("no such table")) return 208;
        if (se.Message.Contains("no such column")) return 207;
        if (se.Message.Contains("syntax error")) return 102;
        return 50000;
    }

    // The PageControl batch: a SCROLL cursor, FETCH ABSOLUTE start, then FETCH NEXT while @curRow < end; one result set per FETCH.
    void Cursor(TdsWriter w, string select, int start, int end)
    {
        ResultSet all = null;
        session.Run(select, rs => all ??= rs);
        if (all == null) throw new InvalidOperationException("The cursor's statement returned no result set.");
        int n = all.Rows.Count;
        void Fetch(int row) => w.Result(new ResultSet
        {
            Names = all.Names, Kinds = all.Kinds,
            Rows = row >= 1 && row <= n ? new List<object[]> { all.Rows[row - 1] } : new List<object[]>(),
        }, TdsWriter.DoneMore);

        int pos = start > 0 ? Math.Min(start, n + 1) : start < 0 ? (-start <= n ? n + 1 + start : 0) : 0; // 0 before first, n+1 after last
        Fetch(pos);
        for (int cur = start + 1; cur < end; cur++)
        {
            bool found = pos < n;
            pos = found ? pos + 1 : n + 1;
            Fetch(pos);
            if (!found) break;
        }
        w.Done(TdsWriter.DoneFinal);
    }

    void TransactionRequest(TdsWriter w, byte[] d, int at)
    {
        int request = BitConverter.ToUInt16(d, at);
        try
        {
            switch (request)
            {
                case 5: // TM_BEGIN_XACT
                    session.Begin();
                    transaction = BitConverter.GetBytes(Interlocked.Increment(ref nextTransaction));
                    w.EnvChange(8, transaction, Array.Empty<byte>());
                    break;
                case 7: // TM_COMMIT_XACT
                    session.Commit();
                    w.EnvChange(9, Array.Empty<byte>(), transaction ?? new byte[8]);
                    transaction = null;
                    break;
                case 8: // TM_ROLLBACK_XACT
                    session.Rollback();
                    w.EnvChange(10, Array.Empty<byte>(), transaction ?? new byte[8]);
                    transaction = null;
                    break;
                default:
                    // Only begin, commit and rollback are handled, while SQL Server also serves
                    // other requests such as save points.
                    throw new NotSupportedException($"The SQL Server stand-in does not support transaction manager request {request}.");
            }
            w.Done(TdsWriter.DoneFinal);
        }
        catch (Exception e)
        {
            w.Error(ErrorNumber(e), e.Message);
            w.Done(TdsWriter.DoneError);
        }
    }
}
