// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// SqliteSession: the SQLite connection behind one client connection: database files made from the schema, owner databases attached, transactions, batches.
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class SqliteSession : IDisposable
{
    public static string DataDir;
    public static string Schema; // already converted to SQLite DDL
    static readonly object FileLock = new object();

    readonly SqliteConnection conn;
    readonly string db;
    readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    bool beginPending; // a TDS transaction has begun; SQLite's BEGIN waits for its first statement

    public SqliteSession(string database)
    {
        db = database;
        string path = Path.Combine(DataDir, db + ".db");
        EnsureFile(path);
        conn = Open(path);
        // Attach the owner databases that exist already, so that a transaction can use them.
        foreach (string f in Directory.GetFiles(DataDir, db + "__*.db"))
        {
            string owner = Path.GetFileNameWithoutExtension(f).Substring(db.Length + 2);
            if (owner.Length > 0 && owner.All(c => char.IsLetterOrDigit(c) || c == '_')) Attach(owner);
        }
    }

    bool InSqliteTransaction => SQLitePCL.raw.sqlite3_get_autocommit(conn.Handle) == 0;

    static SqliteConnection Open(string path)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false, DefaultTimeout = 10 }.ToString());
        c.Open();
        Exec(c, "PRAGMA journal_mode=WAL; PRAGMA busy_timeout=10000;");
        return c;
    }

    static void Exec(SqliteConnection c, string sql)
    {
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }

    // Creates the database file from the schema script on first use.
    static void EnsureFile(string path)
    {
        lock (FileLock)
        {
            if (File.Exists(path)) return;
            try
            {
                using var c = Open(path);
                if (!string.IsNullOrWhiteSpace(Schema)) Exec(c, "BEGIN;" + Schema + ";COMMIT;");
            }
            catch
            {
                SqliteConnection.ClearAllPools();
                foreach (string f in new[] { path, path + "-wal", path + "-shm" }) File.Delete(f);
                throw;
            }
        }
    }

    void Attach(string owner)
    {
        if (InSqliteTransaction) throw new InvalidOperationException($"Owner '{owner}' was first used inside a transaction; its database cannot be attached there.");
        string path = Path.Combine(DataDir, db + "__" + owner + ".db");
        EnsureFile(path);
        Exec(conn, $"ATTACH DATABASE '{path.Replace("'", "''")}' AS \"{owner}\"; PRAGMA \"{owner}\".journal_mode=WAL;");
        attached.Add(owner);
    }

    // Runs a T-SQL batch; hands each result set to onResult; returns SQLite's affected row count (-1 if none).
    public long Run(string tsql, Action<ResultSet> onResult)
    {
        var owners = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        string sql = SqlRewriter.Rewrite(tsql, owners);
        foreach (string o in owners) if (!attached.Contains(o)) Attach(o);
        if (beginPending) { Exec(conn, "BEGIN IMMEDIATE"); beginPending = false; }
        if (string.IsNullOrWhiteSpace(sql)) return -1;
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using var r = cmd.ExecuteReader();
        do { if (r.FieldCount > 0) onResult(ResultSet.Read(r)); } while (r.NextResult());
        return r.RecordsAffected;
    }

    public void Begin() => beginPending = true;

    public void Commit() { beginPending = false; if (InSqliteTransaction) Exec(conn, "COMMIT"); }

    public void Rollback() { beginPending = false; if (InSqliteTransaction) Exec(conn, "ROLLBACK"); }

    public void Dispose()
    {
        try { Rollback(); } catch (SqliteException) { }
        conn.Dispose();
    }
}
