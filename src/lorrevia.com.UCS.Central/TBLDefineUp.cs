using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// A22T: records that a definition changed, one row per kind of definition and scope (the whole owner, a node, or a tag list);
    /// each change counts the row's UpdateCount up and sets its UpdateTime, in the caller's transaction
    /// </summary>
    /// <description>
    ///    A22000  DefineUpID
    ///    A22001  NodeID (empty: the whole owner or a tag list)
    ///    A22002  DefineUpType (DefineUpTypeCode)
    ///    A22851  SelectTags (NULL: not a tag list)
    ///    A22902  UpdateTime / A22903 UpdateCount (number of changes)
    /// </description>
    public static class TBLDefineUp
    {
        /// <summary>
        /// Kind of definition that changed
        /// </summary>
        public enum DefineUpTypeCode
        {
            ErrorExcept = 100,
            Endpoint = 200,
        }

        #region UpdateDefineUp
        /// <summary>
        /// Records a change of the owner's definitions of the type
        /// </summary>
        public static void UpdateDefineUp(UCSDBTransactionOwner inUCSDBTransactionOwner, DefineUpTypeCode inDefineUpType)
        {
            // The whole-owner scope is the row with an empty NodeID and a NULL SelectTags.
            doUpdateDefineUp(string.Empty, null, inUCSDBTransactionOwner, inDefineUpType);
        }

        /// <summary>
        /// Records a change of a definition of the type that applies to the node, or (no node) to the nodes of the tags (sorted, as SelectTags holds them), or (neither) to the whole owner
        /// </summary>
        public static void UpdateDefineUp(string inNodeID, string[] inSelectTags, UCSDBTransactionOwner inUCSDBTransactionOwner, DefineUpTypeCode inDefineUpType)
        {
            // A node takes precedence, so any tags passed with it are ignored.
            if (!string.IsNullOrEmpty(inNodeID))
            {
                doUpdateDefineUp(inNodeID, null, inUCSDBTransactionOwner, inDefineUpType);
                return;
            }
            // A null or empty tag array falls back to the whole-owner row, so no row is ever keyed
            // by an empty tag list.
            if (inSelectTags == null || inSelectTags.Length == 0)
            {
                doUpdateDefineUp(string.Empty, null, inUCSDBTransactionOwner, inDefineUpType);
                return;
            }
            // The encoded tag list is part of the row's key and is compared for equality in the
            // WHERE.
            doUpdateDefineUp(string.Empty, new BSTRX(inSelectTags).Plain, inUCSDBTransactionOwner, inDefineUpType);
        }

        /// <summary>
        /// Counts up the scope's row, or inserts it with the first change
        /// </summary>
        private static void doUpdateDefineUp(string inNodeID, string inSelectTag_DBString, UCSDBTransactionOwner inUCSDBTransactionOwner, DefineUpTypeCode inDefineUpType)
        {
            UTCDateTime tmpNow = UTCDateTime.NowDateTime;
            // A NULL SelectTags must be matched with "is NULL" because "= NULL" never matches in
            // SQL, and every change would then insert a new row.
            string tmpWhere = " WHERE A22001 = " + DBTableSQLBase.SetDBString(inNodeID)
                + " and A22002 = " + DBTableSQLBase.SetDBInt((int)inDefineUpType)
                + " and " + (inSelectTag_DBString == null ? "A22851 is NULL" : "A22851 = " + DBTableSQLBase.SetDBBase64ExtensionString(inSelectTag_DBString));
            // The count is raised in SQL rather than read and rewritten, so it counts up from
            // whatever the row holds inside this transaction.
            int tmpUpCount = TBLBaseOwner.ExecuteNonQuery("UPDATE A22T SET A22902=" + DBTableSQLBase.SetDBUTCDateTime(tmpNow) + ",A22903=A22903+1" + tmpWhere,
                inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout);
            // Any matched row means the change is recorded, and the insert runs only for a scope
            // that has no row yet.
            if (tmpUpCount > 0)
            {
                return;
            }

            // The first change inserts the row with UpdateCount 1, the value the update path would
            // have reached.
            tmpUpCount = TBLBaseOwner.ExecuteNonQuery("insert into A22T (A22000,A22001,A22002,A22851,A22902,A22903) values ("
                + DBTableSQLBase.SetDBString(GUID.GetGUID()) + ","
                + DBTableSQLBase.SetDBString(inNodeID) + ","
                + DBTableSQLBase.SetDBInt((int)inDefineUpType) + ","
                + DBTableSQLBase.SetDBBase64ExtensionString_Null(inSelectTag_DBString) + ","
                + DBTableSQLBase.SetDBUTCDateTime(tmpNow) + ","
                + DBTableSQLBase.SetDBInt(1)
                + ")", inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout);
            // The exception is left to the caller, whose transaction also holds the definition
            // change.
            if (tmpUpCount != 1)
            {
                throw new SQLNonQueryException("Insert Error : UpCount=" + tmpUpCount.ToString());
            }
        }
        #endregion
    }
}
