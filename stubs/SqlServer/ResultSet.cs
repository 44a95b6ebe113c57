// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// ResultSet: one buffered result set (column names, TDS column kinds, rows) read from SQLite.
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class ResultSet
{
    public string[] Names;
    public ColumnKind[] Kinds;
    public List<object[]> Rows = new List<object[]>();

    // Reads the reader's current result set to its end.
    public static ResultSet Read(SqliteDataReader reader)
    {
        int n = reader.FieldCount;
        var rs = new ResultSet { Names = new string[n], Kinds = new ColumnKind[n] };
        var declared = new ColumnKind?[n];
        for (int i = 0; i < n; i++)
        {
            rs.Names[i] = reader.GetName(i);
            declared[i] = FromDeclaredType(reader.GetDataTypeName(i));
        }
        while (reader.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rs.Rows.Add(row);
        }
        for (int i = 0; i < n; i++) rs.Kinds[i] = declared[i] ?? FromValues(rs.Rows, i);
        return rs;
    }

    // Maps a T-SQL declared type (the column's decltype) to a TDS kind; null when there is none to go by.
    static ColumnKind? FromDeclaredType(string decl)
    {
        // Microsoft.Data.Sqlite names a column without decltype after its value's storage class in upper case.
        if (decl == null || decl == "INTEGER" || decl == "REAL" || decl == "TEXT" || decl == "BLOB") return null;
        string t = decl.Trim().Trim('[', ']', '"').ToLowerInvariant();
        int p = t.IndexOf('(');
        if (p >= 0) t = t.Substring(0, p).Trim().Trim('[', ']', '"');
        switch (t)
        {
            case "bigint": return ColumnKind.BigInt;
            case "int": case "integer": return ColumnKind.Int;
            case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney": return ColumnKind.Float;
            case "nvarchar": case "nchar": case "varchar": case "char": case "ntext": case "text": return ColumnKind.NVarChar;
            case "varbinary": case "binary": case "image": return ColumnKind.VarBinary;
            default: return null;
        }
    }

    // For expression columns: the kind of the first non-null value (int32 if every integer fits).
    static ColumnKind FromValues(List<object[]> rows, int i)
    {
        object first = rows.Select(r => r[i]).FirstOrDefault(v => v != null);
        switch (first)
        {
            case long:
                return rows.All(r => !(r[i] is long l) || (l >= int.MinValue && l <= int.MaxValue)) ? ColumnKind.Int : ColumnKind.BigInt;
            case double: return ColumnKind.Float;
            case byte[]: return ColumnKind.VarBinary;
            default: return ColumnKind.NVarChar;
        }
    }
}
