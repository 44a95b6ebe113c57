// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// ColumnKind: the TDS data type chosen for one result column.
namespace SqlServerStandIn;

public enum ColumnKind { Int, BigInt, Float, NVarChar, VarBinary }
