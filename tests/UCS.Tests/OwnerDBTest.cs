using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;

namespace UCS.Tests
{
    /// <summary>
    /// Base of the owner-DB table tests: each test opens its own owner DB on the SQL Server stand-in
    /// </summary>
    public abstract class OwnerDBTest
    {
        /// <summary>
        /// Shared by every test of the collection; each test separates its data by inserting a new
        /// owner, not by resetting the server.
        /// </summary>
        protected readonly SqlServerFixture m_Fixture;

        protected OwnerDBTest(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// A connection to a new owner's own (empty) owner DB
        /// </summary>
        protected UCSDBConnectOwner Open(out TBLOwner outOwner)
        {
            // Each call inserts a fresh owner under a new, unshared DB name, so a test starts with
            // empty owner tables and never sees another test's rows.
            outOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            return new UCSDBConnectOwner(SqlServerFixture.AppName, outOwner);
        }

        protected UCSDBConnectOwner Open()
        {
            TBLOwner tmpOwner;
            return Open(out tmpOwner);
        }

        /// <summary>
        /// Runs the work in a transaction and commits it
        /// </summary>
        protected static void Commit(UCSDBConnectOwner inConnect, Action<UCSDBTransactionOwner> inWork)
        {
            using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(inConnect))
            {
                inWork(tmpTransaction);
                // Commit is reached only if the work returns; if it throws, the transaction is
                // disposed without a commit.
                tmpTransaction.Commit();
            }
        }

        /// <summary>
        /// Rows of the table whose column holds the value
        /// </summary>
        protected static int Count(UCSDBConnectOwner inConnect, string inTable, string inColumn, string inValue)
        {
            // Table and column go into the SQL as written; only the value is quoted by
            // SetDBString.
            using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select count(*) From " + inTable + " Where " + inColumn + " = " + DBTableSQLBase.SetDBString(inValue), inConnect))
            {
                return Convert.ToInt32(tmpCommand.ExecuteScalar());
            }
        }
    }
}
