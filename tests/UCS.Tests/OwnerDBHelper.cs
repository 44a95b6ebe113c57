using System;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;

namespace UCS.Tests
{
    /// <summary>
    /// Small helpers of the owner-DB table tests
    /// </summary>
    internal static class OwnerDBHelper
    {
        /// <summary>
        /// Runs the work in a transaction on the connection and commits it
        /// </summary>
        public static void Commit(UCSDBConnectOwner inConnect, Action<UCSDBTransactionOwner> inWork)
        {
            using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(inConnect))
            {
                // If the work throws, Commit is skipped and the exception leaves the using block.
                inWork(tmpTransaction);
                tmpTransaction.Commit();
            }
        }

        /// <summary>
        /// Every public property of a record as one string (dates to the millisecond; EncodeString left out)
        /// </summary>
        public static string Fields(object inRecord)
        {
            // Indexers are skipped because GetValue needs their arguments; sorting by name keeps
            // the string stable whatever order reflection returns.
            return string.Join("|", inRecord.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.Name != "EncodeString")
                .OrderBy(p => p.Name).Select(p => p.Name + "=" + Format(p.GetValue(inRecord))));
        }

        private static string Format(object inValue)
        {
            if (inValue is UTCDateTime)
            {
                return ((UTCDateTime)inValue).SaveDateTimeWithMillisec;
            }
            // Strings are IEnumerable, so they are excluded here; null is neither and formats as
            // an empty string.
            if (inValue is IEnumerable && !(inValue is string))
            {
                return "[" + string.Join(";", ((IEnumerable)inValue).Cast<object>()) + "]";
            }
            return Convert.ToString(inValue);
        }

        /// <summary>
        /// Rows of the owner's table
        /// </summary>
        public static int Count(UCSDBConnectOwner inConnect, string inTable)
        {
            // inTable is joined into the SQL unquoted, so it must be a plain table name.
            using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select count(*) From " + inTable, inConnect))
            {
                return Convert.ToInt32(tmpCommand.ExecuteScalar());
            }
        }
    }
}
