// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// TdsWriter: builds one server response (a stream of TDS tokens, written from the MS-TDS spec) and sends it as tabular-result packets.
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsWriter
{
    public const ushort DoneFinal = 0x00, DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
    // SQL_Latin1_General_CP1_CI_AS (LCID 0x0409, comparison flags, sort id 52).
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    readonly MemoryStream buf = new MemoryStream();

    public void Byte(int b) => buf.WriteByte((byte)b);
    public void Bytes(byte[] b) => buf.Write(b, 0, b.Length);
    public void UShort(int v) { Byte(v); Byte(v >> 8); }
    public void UInt(uint v) { UShort((int)(v & 0xFFFF)); UShort((int)(v >> 16)); }
    public void ULong(ulong v) { UInt((uint)v); UInt((uint)(v >> 32)); }
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // Writes a token whose body starts with a USHORT length.
    void LengthPrefixed(int token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        byte[] b = inner.buf.ToArray();
        Byte(token); UShort(b.Length); Bytes(b);
    }

    public void EnvChange(int type, string newValue, string oldValue) =>
        LengthPrefixed(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });

    public void EnvChange(int type, byte[] newValue, byte[] oldValue) =>
        LengthPrefixed(0xE3, w => { w.Byte(type); w.Byte(newValue.Length); w.Bytes(newValue); w.Byte(oldValue.Length); w.Bytes(oldValue); });

    public void LoginAck() => LengthPrefixed(0xAD, w =>
    {
        w.Byte(1);                                       // interface: SQL_TSQL
        w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
        w.BVarChar("Microsoft SQL Server");
        w.Bytes(new byte[] { 16, 0, 0, 1 });             // server version 16.0.1
    });

    /// <summary>
    /// Every error carries state 1, severity 16 unless another is given, and the server name
    /// SqlServerStandIn, while SQL Server fills these from the actual error and instance.
    /// </summary>
    public void Error(int number, string message, int severity = 16) => LengthPrefixed(0xAA, w =>
    {
        w.UInt((uint)number); w.Byte(1); w.Byte(severity);
        w.UsVarChar(message.Length > 4000 ? message.Substring(0, 4000) : message);
        w.BVarChar("SqlServerStandIn"); w.BVarChar(""); w.UInt(1);
    });

    public void Done(ushort status, ushort curCmd = 0, long count = 0, int token = 0xFD)
    {
        Byte(token); UShort(status); UShort(curCmd); ULong((ulong)count);
    }

    // COLMETADATA, ROW tokens and the closing DONE (with row count) of one result set.
    public void Result(ResultSet rs, ushort doneStatus)
    {
        Byte(0x81); UShort(rs.Names.Length);
        for (int i = 0; i < rs.Names.Length; i++)
        {
            UInt(0); UShort(0x0001); // user type, flags: nullable
            switch (rs.Kinds[i])
            {
                case ColumnKind.Int: Byte(0x26); Byte(4); break;
                case ColumnKind.BigInt: Byte(0x26); Byte(8); break;
                case ColumnKind.Float: Byte(0x6D); Byte(8); break;
                // Every text column is described as nvarchar(max) with one fixed collation, and
                // every column as nullable, unlike SQL Server, which sends each column's declared
                // type, length and nullability.
                case ColumnKind.NVarChar: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
                case ColumnKind.VarBinary: Byte(0xA5); UShort(0xFFFF); break;
            }
            string name = rs.Names[i] ?? "";
            BVarChar(name.Length > 128 ? name.Substring(0, 128) : name);
        }
        foreach (var row in rs.Rows)
        {
            Byte(0xD1);
            for (int i = 0; i < row.Length; i++) Value(rs.Kinds[i], row[i]);
        }
        Done((ushort)(doneStatus | DoneCount), CmdSelect, rs.Rows.Count);
    }

    void Value(ColumnKind kind, object v)
    {
        switch (kind)
        {
            case ColumnKind.NVarChar: Plp(v == null ? null : Encoding.Unicode.GetBytes(AsString(v))); return;
            case ColumnKind.VarBinary: Plp(v == null ? null : v as byte[] ?? Encoding.UTF8.GetBytes(AsString(v))); return;
        }
        if (v == null) { Byte(0); return; }
        switch (kind)
        {
            case ColumnKind.Int: Byte(4); UInt((uint)AsLong(v)); break;
            case ColumnKind.BigInt: Byte(8); ULong((ulong)AsLong(v)); break;
            case ColumnKind.Float: Byte(8); ULong((ulong)BitConverter.DoubleToInt64Bits(AsDouble(v))); break;
        }
    }

    void Plp(byte[] data)
    {
        if (data == null) { ULong(ulong.MaxValue); return; }
        ULong((ulong)data.Length);
        if (data.Length > 0) { UInt((uint)data.Length); Bytes(data); }
        UInt(0);
    }

    static string AsString(object v) => v switch
    {
        string s => s,
        double d => d.ToString("R", CultureInfo.InvariantCulture),
        byte[] b => Encoding.UTF8.GetString(b),
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };

    static long AsLong(object v) => v switch
    {
        long l => l,
        double d => (long)d,
        string s when long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) => l,
        string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) => (long)d,
        _ => 0,
    };

    static double AsDouble(object v) => v switch
    {
        long l => l,
        double d => d,
        string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) => d,
        _ => 0,
    };

    // Sends everything written so far as one message of tabular-result (type 4) packets.
    public void Send(NetworkStream stream, int spid, int packetSize)
    {
        byte[] data = buf.ToArray();
        if (data.Length == 0) return;
        int offset = 0, id = 1;
        do
        {
            int n = Math.Min(packetSize - 8, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = 4; packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            packet[4] = (byte)(spid >> 8); packet[5] = (byte)spid; packet[6] = (byte)id++;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
            offset += n;
        } while (offset < data.Length);
        buf.SetLength(0);
    }
}
