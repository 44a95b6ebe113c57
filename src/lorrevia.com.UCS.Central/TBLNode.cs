/*
 * Maps node records between SQL Server table A01T, an encoded string form and in-memory settings.
 * Static getters build a SELECT, and doGetTBLNodes or doGetTBLNode turn each row into an instance
 * through SetRecord, which then calls doRepairHeartBeat to tidy the heartbeat settings. Insert,
 * Update and Delete build SQL text from the fields, treat column A01903 as a change counter that
 * must match, and then write or remove rows in related tables inside the caller's transaction.
 * Most settings are packed into one Information column as a 46-item BSTRX string, whose setter
 * fills defaults for items missing from shorter strings. The node kind is held only in
 * m_AllowSalesNodeType, and NodeType, SalesNodeType, CloudType, NodeOSType and UseAgent are
 * derived from it in a chain.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.INIStoreV2.UCSCTR;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// One row of A01T plus its unpacked settings. Unqualified members not declared here, such as
    /// SelectTag_DBString, GetSQLCommand, CommandTimeout and the SetDB/GetDB helpers, come from the
    /// base class chain.
    /// </summary>
    public class TBLNode : TBLBaseOwner_SelectTags
    {
        #region Member

        /// <summary>
        /// Has the same text as c_UniqueSelectFromNodeCD, so GetTBLNode_FromNodeCD and
        /// GetTBLNodeFromNodeCD run the same query. {0} receives the SetDBString output for the
        /// node code.
        /// </summary>
        private const string c_UniqueSelect_NodeCD = "Select * From A01T Where A01001 = {0}";

        /// <summary>
        /// Looks up by the primary key column A01000, which holds m_NodeID.
        /// </summary>
        private const string c_UniqueSelect = "Select * From A01T Where A01000 = {0}";
        /// <summary>
        /// UPDLOCK keeps an update lock on the rows read until the transaction ends. For this
        /// reason the lock variants only take a UCSDBTransactionOwner.
        /// </summary>
        private const string c_UniqueSelectLock = "Select * From A01T with (UPDLOCK) Where A01000 = {0}";

        private const string c_UniqueSelectFromNodeCD = "Select * From A01T Where A01001 = {0}";
        private const string c_UniqueSelectLockFromNodeCD = "Select * From A01T with (UPDLOCK) Where A01001 = {0}";
        /// <summary>
        /// TABLOCKX takes an exclusive lock on the whole A01T table for the rest of the
        /// transaction, not only on the matching row.
        /// </summary>
        private const string c_UniqueSelectTabLockFromNodeCD = "Select * From A01T with (TABLOCKX) Where A01001 = {0}";

        /// <summary>
        /// Primary key A01000. ClearRecord sets it to a new GUID, and only ClearRecord, SetRecord
        /// and the EncodeString setter change it. It is also the key CryptoP2 uses when the
        /// Information setter reads older cloud items.
        /// </summary>
        private string m_NodeID;
        /// <summary>
        /// Column A01001. It is the lookup key for the FromNodeCD queries and appears in brackets
        /// in EditedNodeName.
        /// </summary>
        private string m_NodeCD;
        private bool m_UseIntelligence;

        /// <summary>
        /// Columns A01801 and A01802. An end time equal to UTCDateTime.MaxDateTime is what makes
        /// NodeUnlimited true.
        /// </summary>
        private UTCDateTime m_PutMessageStartTime;
        private UTCDateTime m_PutMessageEndTime;
        /// <summary>
        /// InsertSQL sets both to the same instant, and UpdateSQL moves only the update time
        /// forward.
        /// </summary>
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        /// <summary>
        /// Column A01903, used as the change counter. Update and Delete only touch the row when the
        /// stored value equals the expected count, and UpdateSQL adds one to it.
        /// </summary>
        private int m_UpdateCount;
        /// <summary>
        /// From here through m_CloudOptionString and m_AllowSalesNodeType, none of these fields has
        /// its own column. All of them travel packed inside the Information string in column
        /// A01101.
        /// </summary>
        private string m_NodeName;
        private string m_Remarks;
        private bool m_IsEnablePutMessages;
        private bool m_IsMultiInstanceNode;
        /// <summary>
        /// A raw value of -1 is reported as 10 by StatisticsLimitDays. Information item 14 still
        /// writes the raw value.
        /// </summary>
        private int m_StatisticsLimitDays;
        /// <summary>
        /// MaxDateTime means no limit, and EditMonitorRejectTime then shows "Unlimited".
        /// </summary>
        private UTCDateTime m_MonitorRejectTime;
        private int m_EndpointWatchMaxNumber;
        private bool m_AllowAPIWatch;
        private bool m_UseAzureDeploymentIDWatch;
        private string m_TargetAzureDeploymentID;
        /// <summary>
        /// Information item 32. For AzureRole, AzureVM and Amazon nodes, the Information getter
        /// replaces it with the matching helper's EncodeString each time it runs.
        /// </summary>
        private string m_CloudOptionString;
        /// <summary>
        /// Created lazily by their properties and given this node. They stay null until first read.
        /// </summary>
        private TBLNode_AzureRole m_TBLNode_AzureRole;
        private TBLNode_AzureVM m_TBLNode_AzureVM;
        private TBLNode_Amazon m_TBLNode_Amazon;
        /// <summary>
        /// The one stored node kind. NodeType, SalesNodeType, CloudType, NodeOSType, UseAgent and
        /// the watch checks are all computed from it.
        /// </summary>
        private AllowSalesNodeTypeCode m_AllowSalesNodeType;

        #endregion Member

        #region GetRecords

        /// <summary>
        /// Runs caller-written SELECT text as given. The result must carry the A01T column names,
        /// because SetRecord reads them by name.
        /// </summary>
        public static TBLNode[] GetTBLNodes(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return doGetTBLNodes(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }

        /// <summary>
        /// Same as the overload above, but the command times out after inCommandTimeout.
        /// </summary>
        public static TBLNode[] GetTBLNodes(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLNodes(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }

        /// <summary>
        /// Runs inside the caller's transaction, so the rows read can see changes that transaction
        /// has not yet committed.
        /// </summary>
        public static TBLNode[] GetTBLNodes(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLNodes(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }

        public static TBLNode[] GetTBLNodes(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLNodes(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Takes ownership of the command and disposes it together with the reader. It returns an
        /// empty array, never null, when the query yields no rows.
        /// </summary>
        private static TBLNode[] doGetTBLNodes(SqlCommand incmd)
        {
            List<TBLNode> lst = new List<TBLNode>();
            using (incmd)
            using (SqlDataReader rdr = incmd.ExecuteReader())
            {
                // One instance per row. Each constructor call also runs doRepairHeartBeat through
                // SetRecord.
                while (rdr.Read())
                {
                    TBLNode val = new TBLNode(rdr);
                    lst.Add(val);
                }
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Returns null when no node has this code.
        /// </summary>
        public static TBLNode GetTBLNode_FromNodeCD(UCSDBConnectOwner inUCSDBConnectOwner, String inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect_NodeCD, SetDBString(inNodeCD)), inUCSDBConnectOwner));
        }

        public static TBLNode GetTBLNode_FromNodeCD(UCSDBTransactionOwner inUCSDBTransactionOwner, string inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect_NodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner));
        }

        /// <summary>
        /// Fetches by node ID and returns null when no row matches.
        /// </summary>
        public static TBLNode GetTBLNode(UCSDBConnectOwner inUCSDBConnectOwner, String inPrimaryKey)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
        }

        /// <summary>
        /// Same primary-key lookup with an explicit command timeout.
        /// </summary>
        public static TBLNode GetTBLNode(UCSDBConnectOwner inUCSDBConnectOwner, String inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
        }

        public static TBLNode GetTBLNode(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        public static TBLNode GetTBLNode(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Locks the row with UPDLOCK so that a later Update in the same transaction does not race
        /// another writer on this row.
        /// </summary>
        public static TBLNode GetTBLNodeWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        public static TBLNode GetTBLNodeWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Same query text as GetTBLNode_FromNodeCD, offered with timeout and transaction
        /// overloads.
        /// </summary>
        public static TBLNode GetTBLNodeFromNodeCD(UCSDBConnectOwner inUCSDBConnectOwner, String inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectFromNodeCD, SetDBString(inNodeCD)), inUCSDBConnectOwner));
        }

        public static TBLNode GetTBLNodeFromNodeCD(UCSDBConnectOwner inUCSDBConnectOwner, String inNodeCD, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectFromNodeCD, SetDBString(inNodeCD)), inUCSDBConnectOwner, inCommandTimeout));
        }

        public static TBLNode GetTBLNodeFromNodeCD(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner));
        }

        public static TBLNode GetTBLNodeFromNodeCD(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Node-code lookup that holds an update lock until the transaction ends.
        /// </summary>
        public static TBLNode GetTBLNodeFromNodeCDWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectLockFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner));
        }

        public static TBLNode GetTBLNodeFromNodeCDWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectLockFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Locks all of A01T exclusively while reading one node by code. Other sessions wait on any
        /// A01T access until the transaction finishes.
        /// </summary>
        public static TBLNode GetTBLNodeFromNodeCDWithTabLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectTabLockFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner));
        }

        public static TBLNode GetTBLNodeFromNodeCDWithTabLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inNodeCD, int inCommandTimeout)
        {
            return doGetTBLNode(GetSQLCommand(String.Format(c_UniqueSelectTabLockFromNodeCD, SetDBString(inNodeCD)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Reads at most one row. Any further rows are ignored, and null is returned when the
        /// result is empty.
        /// </summary>
        private static TBLNode doGetTBLNode(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader rdr = incmd.ExecuteReader())
            {
                // HasRows false means an empty result, so null is returned without calling Read.
                if (rdr.HasRows == false)
                {
                    return null;
                }
                if (rdr.Read() == false)
                {
                    return null;
                }
                return new TBLNode(rdr);
            }
        }

        #endregion GetRecords

        #region DBOperations

        /// <summary>
        /// Uses the inherited default CommandTimeout.
        /// </summary>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }

        /// <summary>
        /// Requires exactly one affected row, and any other count throws SQLNonQueryException.
        /// InsertSQL stamps the create and update times before the command runs, so those stay set
        /// even if it throws.
        /// </summary>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int upCount = cmd.ExecuteNonQuery();
                if (upCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + upCount);
                }
            }
            // Runs only after the A01T row is written, in the same transaction. A failure in
            // either step can therefore be rolled back together by the caller.
            InsertRelation(inUCSDBTransactionOwner, inCommandTimeout);
        }

        /// <summary>
        /// Builds the INSERT text and, as a side effect, stamps m_CreateTime and m_UpdateTime.
        /// A01903 takes the current m_UpdateCount, which is 0 for a record from the parameterless
        /// constructor.
        /// </summary>
        private String InsertSQL()
        {
            m_CreateTime = UTCDateTime.NowDateTime;
            // The update time gets the same instant as the create time, so a new row shows equal
            // create and update stamps.
            m_UpdateTime.DateTime = m_CreateTime.DateTime;
            return "insert into A01T" +
                " (" +
                   "A01000" +
                   ",A01001" +
                   ",A01002" +
                   ",A01101" +
                   ",A01202" +
                   ",A01203" +
                   ",A01801" +
                   ",A01802" +
                   ",A01851" +
                   ",A01901" +
                   ",A01902" +
                   ",A01903" +
                " ) values (" +
                   SetDBString(m_NodeID) +
                   "," + SetDBString(m_NodeCD) +
                   "," + SetDBBoolString(m_UseIntelligence) +
                   "," + SetDBString(Information) +
                   "," + SetDBInt(HeartBeatIntervalMinutes) +
                   "," + SetDBInt(HeartBeatRepeatMinutes) +
                   "," + SetDBUTCDateTime(m_PutMessageStartTime) +
                   "," + SetDBUTCDateTime(m_PutMessageEndTime) +
                   "," + SetDBBase64ExtensionString_Null(this.SelectTag_DBString) +
                   "," + SetDBUTCDateTime(m_CreateTime) +
                   "," + SetDBUTCDateTime(m_UpdateTime) +
                   "," + SetDBInt(m_UpdateCount) +
                " )";
        }

        /// <summary>
        /// Every inserted node gets a TBLMonitorNode built from it, written with the same
        /// transaction and timeout.
        /// </summary>
        private void InsertRelation(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            TBLMonitorNode val = new TBLMonitorNode(this);
            val.Insert(inUCSDBTransactionOwner, inCommandTimeout);
        }

        /// <summary>
        /// Expects the database row still to carry this instance's own m_UpdateCount.
        /// </summary>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Update(inUCSDBTransactionOwner, m_UpdateCount, CommandTimeout);
        }

        /// <summary>
        /// Lets the caller supply the count the row must still hold, for example a value read
        /// earlier.
        /// </summary>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }

        /// <summary>
        /// Optimistic update. UpdateSQL raises m_UpdateCount and m_UpdateTime before the command
        /// runs, and both are put back when the row count is not 1 or anything throws. For example,
        /// with m_UpdateCount 4 and inUpCount 4, the SQL sets A01903=5 WHERE A01903=4. Success
        /// leaves 5 in memory, while a row changed elsewhere matches nothing and restores 4.
        /// </summary>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            int beforeValue = m_UpdateCount;
            // Snapshot taken as a new UTCDateTime from the DateTime value, since UpdateSQL assigns
            // a fresh value to m_UpdateTime.
            UTCDateTime beforeValue_updateTime = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    int upCount = cmd.ExecuteNonQuery();
                    if (upCount != 1)
                    {
                        // Zero rows means the node is gone or its count has moved on. The values
                        // are restored before throwing, and the catch below restores them again,
                        // which leaves the same values.
                        m_UpdateCount = beforeValue;
                        m_UpdateTime = beforeValue_updateTime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + upCount);
                    }
                }
            }
            catch
            {
                // Covers failures from building or executing the command, so memory never keeps a
                // count the database did not accept.
                m_UpdateCount = beforeValue;
                m_UpdateTime = beforeValue_updateTime;
                throw;
            }
        }

        /// <summary>
        /// Changes state before any SQL runs. The SET uses the already-raised m_UpdateCount, while
        /// the WHERE checks inUpCount. A01000 is never changed, because it identifies the row.
        /// </summary>
        private String UpdateSQL(int inUpCount)
        {
            m_UpdateCount++;
            m_UpdateTime = UTCDateTime.NowDateTime;
            return "UPDATE A01T" +
                " SET" +
                   " A01001=" + SetDBString(m_NodeCD) +
                   ",A01002=" + SetDBBoolString(m_UseIntelligence) +
                   ",A01101=" + SetDBString(Information) +
                   ",A01202=" + SetDBInt(HeartBeatIntervalMinutes) +
                   ",A01203=" + SetDBInt(HeartBeatRepeatMinutes) +
                   ",A01801=" + SetDBUTCDateTime(m_PutMessageStartTime) +
                   ",A01802=" + SetDBUTCDateTime(m_PutMessageEndTime) +
                   ",A01851=" + SetDBBase64ExtensionString_Null(SelectTag_DBString) +
                   ",A01901=" + SetDBUTCDateTime(m_CreateTime) +
                   ",A01902=" + SetDBUTCDateTime(m_UpdateTime) +
                   ",A01903=" + SetDBInt(m_UpdateCount) +
                   " WHERE A01000 = " + SetDBString(m_NodeID) +
                   " and   A01903 = " + SetDBInt(inUpCount);
        }

        /// <summary>
        /// Deletes only if the row still holds this instance's m_UpdateCount.
        /// </summary>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Delete(inUCSDBTransactionOwner, m_UpdateCount);
        }

        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            // Uses INICentralENV.DBCleanCommandTimeoutSeconds instead of CommandTimeout. That
            // timeout is then passed to every dependent delete as well.
            Delete(inUCSDBTransactionOwner, inUpCount, INICentralENV.DBCleanCommandTimeoutSeconds);
        }

        /// <summary>
        /// Removes the A01T row by ID and expected count, then the related rows. A count mismatch
        /// throws before any related table is touched.
        /// </summary>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand("Delete from A01T WHERE A01000 = " + SetDBString(m_NodeID) + " and A01903 = " + SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int upCount = cmd.ExecuteNonQuery();
                if (upCount != 1)
                {
                    throw new SQLNonQueryException("Delete Error : UpCount=" + upCount);
                }
            }
            DeleteRelation(m_NodeID, inUCSDBTransactionOwner, inCommandTimeout);
        }

        /// <summary>
        /// Removes rows tied to the node ID from each listed table. Each table matches on its own
        /// column, and the affected counts are not checked, so tables with no rows for the node are
        /// simply skipped.
        /// </summary>
        private static void DeleteRelation(String inPrimaryKey, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From A03T Where A03001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From A11T Where A11001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From A21T Where A21001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From A31T Where A31000 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From A99T Where A99000 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From B01T Where B01101 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From B02T Where B02000 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From B03T Where B03001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From B04T Where B04000 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From C01T Where C01001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From C02T Where C02001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            // Must run after the C02T delete above. It removes D01T rows with D01002 = 100 that no
            // C02T row references any more, and TABLOCKX locks all of D01T while doing so.
            TBLBaseOwner.ExecuteNonQuery("DELETE From D01T with (TABLOCKX) WHERE D01002 = 100 and NOT EXISTS(SELECT NULL FROM C02T WHERE C02000 = D01001)", inUCSDBTransactionOwner, inCommandTimeout);
            // Must follow the D01T cleanup. It removes D02T rows whose D01T parent no longer
            // exists, again under an exclusive table lock.
            TBLBaseOwner.ExecuteNonQuery("DELETE From D02T with (TABLOCKX) WHERE NOT EXISTS(SELECT NULL FROM D01T WHERE D01000 = D02001)", inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From J01T Where J01001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From J11T Where J11001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From J13T Where J13001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From J97T Where J97001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From J99T Where J99001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From V01T Where V01000 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From V12T Where V12002 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From V22T Where V22002 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From V23T Where V23004 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From S21T Where S21001 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            TBLBaseOwner.ExecuteNonQuery(String.Format("Delete From S33T Where S33002 = {0}", SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
        }

        #endregion DBOperations

        #region Constructer

        /// <summary>
        /// Rebuilds a node from the EncodeString format. Unlike the reader constructor, it does not
        /// run ClearRecord or doRepairHeartBeat.
        /// </summary>
        public TBLNode(String inEncodeString)
        {
            EncodeString = inEncodeString;
        }

        /// <summary>
        /// New, unsaved node with a fresh ID and default settings.
        /// </summary>
        public TBLNode()
        {
            ClearRecord();
        }

        public TBLNode(SqlDataReader inSqlReader)
        {
            SetRecord(inSqlReader);
        }

        private void ClearRecord()
        {
            m_NodeID = GUID.GetGUID();
            m_NodeCD = String.Empty;
            m_UseIntelligence = false;
            // An empty Information string takes the setter's default branch. That branch zeroes
            // the heartbeat minutes and turns heartbeat watch and repeat off.
            Information = String.Empty;
            // These two lines must follow the Information assignment, or its reset would leave
            // both minutes at 0. A new node therefore ends with intervals 15 and 60 while
            // UseHeartBeatWatch stays false.
            HeartBeatIntervalMinutes = 15;
            HeartBeatRepeatMinutes = 60;
            m_PutMessageStartTime = UTCDateTime.NowDateTime;
            // MaxDateTime makes NodeUnlimited true for a new node.
            m_PutMessageEndTime = UTCDateTime.MaxDateTime;
            SelectTag_DBString = null;
            // Placeholder values until InsertSQL stamps real times.
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }

        /// <summary>
        /// Loads one reader row. The order matters: m_NodeID and A01203 are read before
        /// Information, because the Information setter uses m_NodeID as the CryptoP2 key and reads
        /// HeartBeatRepeatMinutes when item 37 is missing.
        /// </summary>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            m_NodeID = GetDBString(inSqlReader["A01000"]);
            m_NodeCD = GetDBString(inSqlReader["A01001"]);
            m_UseIntelligence = GetDBBoolString(inSqlReader["A01002"]);
            HeartBeatIntervalMinutes = GetDBInt(inSqlReader["A01202"]);
            HeartBeatRepeatMinutes = GetDBInt(inSqlReader["A01203"]);
            m_PutMessageStartTime = GetDBUTCDateTime(inSqlReader["A01801"]);
            m_PutMessageEndTime = GetDBUTCDateTime(inSqlReader["A01802"]);
            // A null default is passed, so a column with no tag data leaves SelectTag_DBString
            // null.
            SelectTag_DBString = GetDBBase64ExtensionString_Null(inSqlReader["A01851"], null);
            Information = GetDBString(inSqlReader["A01101"]);
            m_CreateTime = GetDBUTCDateTime(inSqlReader["A01901"]);
            m_UpdateTime = GetDBUTCDateTime(inSqlReader["A01902"]);
            m_UpdateCount = GetDBInt(inSqlReader["A01903"]);
            // Runs last, because UseAgent depends on m_AllowSalesNodeType, which the Information
            // setter has only just filled.
            doRepairHeartBeat();
        }

        /// <summary>
        /// Tidies the heartbeat settings after a database load, so that invalid values read as
        /// disabled. For example, with an agent node, interval 15 and repeat -5, UseHeartBeatRepeat
        /// becomes false and the repeat becomes 0, while the watch stays as stored. With interval
        /// 0, the watch is turned off and the repeat settings are left as loaded.
        /// </summary>
        private void doRepairHeartBeat()
        {
            #region エージェント情報収集をしない場合にはハートビート設定を全て無効にする
            // UseAgent is true only for Windows and Linux OS types, so network devices and
            // SQLAzure nodes lose every heartbeat setting here.
            if (UseAgent == false)
            {
                UseHeartBeatWatch = false;
                HeartBeatIntervalMinutes = 0;
                UseHeartBeatRepeat = false;
                HeartBeatRepeatMinutes = 0;
                return;
            }
            #endregion エージェント情報収集をしない場合にはハートビート設定を全て無効にする

            //ハートビート間隔が不正な場合にはダウン監視を無効化する
            if (HeartBeatIntervalMinutes < 1)
            {
                UseHeartBeatWatch = false;
                HeartBeatIntervalMinutes = 0;
                return;
            }

            // Reached only when the interval is at least 1 minute.
            if (HeartBeatRepeatMinutes < 1)
            {
                //停止状態の再通知設定が不正な場合には再通知設定を無効にする
                UseHeartBeatRepeat = false;
                HeartBeatRepeatMinutes = 0;
            }
        }
        #endregion Constructer

        #region Property

        /// <summary>
        /// Transfer form for the whole node: a 12-item BSTRX written in Base64Extension style. The
        /// settings in Information are nested whole as item 3. Item 11 carries
        /// SelectTag_EncodeString rather than the database form of the tags.
        /// </summary>
        public String EncodeString
        {
            get
            {
                BSTRX val = new BSTRX(12);
                val[0] = m_NodeID;
                val[1] = m_NodeCD;
                val[2] = m_UseIntelligence.ToString();
                val[3] = Information;
                // Items 4 and 5 repeat the heartbeat minutes, which are also held in columns
                // A01202 and A01203.
                val[4] = HeartBeatIntervalMinutes.ToString();
                val[5] = HeartBeatRepeatMinutes.ToString();
                val[6] = m_PutMessageStartTime.SaveDateTimeWithMillisec;
                val[7] = m_PutMessageEndTime.SaveDateTimeWithMillisec;
                val[8] = m_CreateTime.SaveDateTimeWithMillisec;
                val[9] = m_UpdateTime.SaveDateTimeWithMillisec;
                val[10] = m_UpdateCount.ToString();
                val[11] = SelectTag_EncodeString;
                return val.Base64Extension;
            }
            // Parses each item with bool.Parse, Int32.Parse and UTCDateTime.Parse, so a malformed
            // item throws partway and leaves the fields before it already assigned.
            set
            {
                BSTRX val = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                m_NodeID = val[0];
                m_NodeCD = val[1];
                m_UseIntelligence = bool.Parse(val[2]);
                // Runs before items 4 and 5 are applied. Any heartbeat minutes the Information
                // setter resets are then overwritten, and its item-37 fallback reads the
                // HeartBeatRepeatMinutes held before this call.
                Information = val[3];
                HeartBeatIntervalMinutes = Int32.Parse(val[4]);
                HeartBeatRepeatMinutes = Int32.Parse(val[5]);
                m_PutMessageStartTime = UTCDateTime.Parse(val[6]);
                m_PutMessageEndTime = UTCDateTime.Parse(val[7]);
                m_CreateTime = UTCDateTime.Parse(val[8]);
                m_UpdateTime = UTCDateTime.Parse(val[9]);
                m_UpdateCount = Int32.Parse(val[10]);
                // An 11-item string carries no select tags, so they are cleared rather than left
                // from before.
                if (val.Items.Length < 12)
                {
                    SelectTag_EncodeString = String.Empty;
                    return;
                }
                SelectTag_EncodeString = val[11];
            }
        }

        /// <summary>
        /// Read-only, because the ID is the key in every WHERE clause used by Update and Delete.
        /// </summary>
        public String NodeID { get { return m_NodeID; } }

        public String NodeCD
        {
            get { return m_NodeCD; }
            set { m_NodeCD = value; }
        }

        public bool UseIntelligence
        {
            get { return m_UseIntelligence; }
            set { m_UseIntelligence = value; }
        }

        public UTCDateTime PutMessageStartTime
        {
            get { return m_PutMessageStartTime; }
            set { m_PutMessageStartTime = value; }
        }

        /// <summary>
        /// Builds a yyyyMMddHHmm digit string from the local date and time, then appends 00000, so
        /// seconds and milliseconds of the input are dropped. Hour 14 and minute 5 contribute 1405
        /// to the string.
        /// </summary>
        public void SetPutMessageStartLocalTime(DateTime inLocalDateTime)
        {
            m_PutMessageStartTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00")
                                                    + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "00000", true);
        }

        /// <summary>
        /// Formats through UTCDateTime.ToDisplayLocalDateTime. The stored value is unchanged.
        /// </summary>
        public String EditPutMessageStartTime()
        {
            return m_PutMessageStartTime.ToDisplayLocalDateTime();
        }

        public UTCDateTime PutMessageEndTime
        {
            get { return m_PutMessageEndTime; }
            set { m_PutMessageEndTime = value; }
        }

        /// <summary>
        /// Same minute-level digits as the start setter, but with 59999 appended instead of 00000,
        /// so a start and end built from the same minute differ only in that suffix.
        /// </summary>
        public void SetPutMessageEndLocalTime(DateTime inLocalDateTime)
        {
            m_PutMessageEndTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00")
                                                  + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "59999", true);
        }

        /// <summary>
        /// Marks the node as unlimited, so NodeUnlimited returns true.
        /// </summary>
        public void SetPutMessageEndTimeMaximum()
        {
            m_PutMessageEndTime = UTCDateTime.MaxDateTime;
        }

        /// <summary>
        /// Compares the DateTime values rather than the objects, so any end time that carries the
        /// same value as MaxDateTime counts as unlimited.
        /// </summary>
        public bool NodeUnlimited
        {
            get
            {
                if (m_PutMessageEndTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The fixed text "Unlimited" replaces the date for an end time with no limit.
        /// </summary>
        public String EditPutMessageEndTime()
        {
            if (NodeUnlimited)
            {
                return "Unlimited";
            }
            return m_PutMessageEndTime.ToDisplayLocalDateTime();
        }

        /// <summary>
        /// Set only by InsertSQL, SetRecord and the EncodeString setter.
        /// </summary>
        public UTCDateTime CreateTime { get { return m_CreateTime; } }

        public UTCDateTime UpdateTime { get { return m_UpdateTime; } }

        /// <summary>
        /// The count Update and Delete send as the expected value by default.
        /// </summary>
        public int UpdateCount { get { return m_UpdateCount; } }

        /// <summary>
        /// Packs most settings into a 46-item BSTRX string stored in column A01101 and as
        /// EncodeString item 3. Several items are written as fixed constants or empty strings, and
        /// item 1 is derived from NodeType. The getter also has a side effect: it refreshes
        /// m_CloudOptionString from the cloud helper matching CloudType.
        /// </summary>
        private String Information
        {
            get
            {
                BSTRX val = new BSTRX(46);
                val[0] = m_NodeName;
                // Derived from m_AllowSalesNodeType. The setter uses it only to pick a sales type
                // for strings with fewer than 32 items.
                val[1] = ((int)NodeType).ToString();
                val[2] = String.Empty;
                val[3] = String.Empty;
                val[4] = String.Empty;
                val[5] = m_Remarks;
                val[6] = bool.TrueString;
                val[7] = bool.FalseString;
                val[8] = bool.FalseString;
                val[9] = bool.FalseString;
                val[10] = bool.TrueString;
                val[11] = m_IsEnablePutMessages.ToString();
                val[12] = bool.FalseString;
                val[13] = m_IsMultiInstanceNode.ToString();
                // Writes the raw field, so a stored -1 stays -1 here although StatisticsLimitDays
                // reports 10.
                val[14] = m_StatisticsLimitDays.ToString();
                val[15] = m_MonitorRejectTime.SaveDateTimeWithMillisec;
                val[16] = UseHeartBeatWatch.ToString();
                val[17] = bool.TrueString;
                val[18] = m_EndpointWatchMaxNumber.ToString();
                val[19] = m_AllowAPIWatch.ToString();
                val[20] = "0";
                val[21] = m_UseAzureDeploymentIDWatch.ToString();
                val[22] = m_TargetAzureDeploymentID;
                val[23] = "100";//（旧フォローアップ状態）デプロイメントスロット種別
                val[24] = false.ToString();//（旧フォローアップ状態）Production のAPI監視
                val[25] = false.ToString();//（旧フォローアップ状態）Staging のAPI監視
                val[26] = String.Empty;//（旧フォローアップ状態）証明書ID
                val[27] = String.Empty;//（旧フォローアップ状態）証明書パスワード
                val[28] = String.Empty;//（旧フォローアップ状態）AzureSubscriptionID
                val[29] = String.Empty;//（旧フォローアップ状態）Azureサービス名
                val[30] = String.Empty;//（旧フォローアップ状態）Azure役割名
                // Derived through SalesNodeType, so AzureRole190 and AzureRole290 are written as
                // Windows and Linux.
                val[31] = ((int)SalesNodeType).ToString();
                // Reading these helper properties creates the helper on first use. Nodes of other
                // cloud types keep whatever m_CloudOptionString already holds.
                if (CloudType == CloudTypeCode.AzureRole)
                {
                    m_CloudOptionString = TBLNode_AzureRole.EncodeString;
                }
                else if (CloudType == CloudTypeCode.AzureVM)
                {
                    m_CloudOptionString = TBLNode_AzureVM.EncodeString;
                }
                else if (CloudType == CloudTypeCode.Amazon)
                {
                    m_CloudOptionString = TBLNode_Amazon.EncodeString;
                }
                val[32] = m_CloudOptionString;//クラウド固有設定
                // Item 33 is what the setter restores m_AllowSalesNodeType from when the string
                // has at least 34 items.
                val[33] = ((int)m_AllowSalesNodeType).ToString();
                val[34] = UseMail.ToString();
                val[35] = UsePhone.ToString();
                val[36] = true.ToString();
                val[37] = UseHeartBeatRepeat.ToString();
                val[38] = AllowAgentResource.ToString();
                val[39] = AllowAgentProcess.ToString();
                val[40] = AllowAgentLog.ToString();
                val[41] = PingWatchMaxNumber.ToString();
                val[42] = HttpWatchMaxNumber.ToString();
                val[43] = TCPPortWatchMaxNumber.ToString();
                val[44] = AllowPhoneCall.ToString();
                val[45] = UseKicker.ToString();
                return val.Base64Extension;
            }
            // Each check compares the item count with the count at which an item first exists, and
            // items the string lacks get defaults. For example, a 31-item string parses items 11
            // to 22. It then takes its sales type from item 1, copies items 23 to 30 into the
            // AzureRole helper, and defaults mail, phone, agent flags and UseKicker.
            set
            {
                // The empty-string defaults differ from the short-string defaults: here heartbeat
                // watch is off, while a string without item 16 turns it on.
                if (value.Length == 0)
                {
                    m_NodeName = String.Empty;
                    m_Remarks = String.Empty;
                    m_IsEnablePutMessages = true;
                    m_IsMultiInstanceNode = false;
                    m_StatisticsLimitDays = 10;
                    m_MonitorRejectTime = UTCDateTime.MaxDateTime;
                    m_AllowSalesNodeType = AllowSalesNodeTypeCode.NetworkDevice;
                    UseHeartBeatWatch = false;
                    HeartBeatIntervalMinutes = 0;
                    UseHeartBeatRepeat = false;
                    HeartBeatRepeatMinutes = 0;
                    m_EndpointWatchMaxNumber = 0;
                    m_AllowAPIWatch = false;
                    m_UseAzureDeploymentIDWatch = false;
                    m_TargetAzureDeploymentID = String.Empty;
                    m_CloudOptionString = String.Empty;
                    UseMail = true;
                    UsePhone = true;
                    AllowAgentResource = true;
                    AllowAgentProcess = true;
                    AllowAgentLog = true;
                    // EndpointWatchMaxNumber was set to 0 just above, so all three limits become
                    // 0.
                    PingWatchMaxNumber = EndpointWatchMaxNumber;
                    HttpWatchMaxNumber = EndpointWatchMaxNumber;
                    TCPPortWatchMaxNumber = EndpointWatchMaxNumber;
                    AllowPhoneCall = true;
                    UseKicker = false;
                    return;
                }
                BSTRX val = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                m_NodeName = val[0];
                // Parsed for every non-empty string, but used only when item 31 is absent.
                NodeTypeCode nodeTypeCode = (NodeTypeCode)Int32.Parse(val[1]);
                m_Remarks = val[5];
                if (val.Items.Length < 12)
                {
                    m_IsEnablePutMessages = true;
                }
                else
                {
                    m_IsEnablePutMessages = bool.Parse(val[11]);
                }
                if (val.Items.Length < 14)
                {
                    m_IsMultiInstanceNode = false;
                }
                else
                {
                    m_IsMultiInstanceNode = bool.Parse(val[13]);
                }
                if (val.Items.Length < 15)
                {
                    m_StatisticsLimitDays = 10;
                }
                else
                {
                    m_StatisticsLimitDays = Int32.Parse(val[14]);
                }
                if (val.Items.Length < 16)
                {
                    m_MonitorRejectTime = UTCDateTime.MaxDateTime;
                }
                else
                {
                    m_MonitorRejectTime = UTCDateTime.Parse(val[15]);
                }

                // A string written before item 16 existed gets heartbeat watch on.
                if (val.Items.Length < 17)
                {
                    UseHeartBeatWatch = true;
                }
                else
                {
                    UseHeartBeatWatch = bool.Parse(val[16]);
                }

                // Items 18 to 22 are read only when the string has at least 31 items, not as soon
                // as each one exists.
                if (val.Items.Length < 31)
                {
                    m_EndpointWatchMaxNumber = 0;
                    m_AllowAPIWatch = false;
                    m_UseAzureDeploymentIDWatch = false;
                    m_TargetAzureDeploymentID = String.Empty;
                }
                else
                {
                    m_EndpointWatchMaxNumber = Int32.Parse(val[18]);
                    m_AllowAPIWatch = bool.Parse(val[19]);
                    m_UseAzureDeploymentIDWatch = bool.Parse(val[21]);
                    m_TargetAzureDeploymentID = val[22];
                }
                SalesNodeTypeCode tmpSalesNode;
                // Without item 31, the sales type is inferred from the old NodeTypeCode in item 1.
                if (val.Items.Length < 32)
                {
                    tmpSalesNode = doSetSalesNodeType(nodeTypeCode);
                }
                else
                {
                    // AzureRole190 and AzureRole290 are stored as Windows and Linux, so these two
                    // codes never reach m_AllowSalesNodeType by this path.
                    int tmpSalesNode_int = Int32.Parse(val[31]);
                    if (tmpSalesNode_int == (int)SalesNodeTypeCode.AzureRole190)
                    {
                        tmpSalesNode = SalesNodeTypeCode.Windows;
                    }
                    else if (tmpSalesNode_int == (int)SalesNodeTypeCode.AzureRole290)
                    {
                        tmpSalesNode = SalesNodeTypeCode.Linux;
                    }
                    else
                    {
                        tmpSalesNode = (SalesNodeTypeCode)tmpSalesNode_int;
                    }
                }
                // Without item 32 the cloud option string is empty. A string of 31 or 32 items
                // still carries the older Azure role values in items 23 to 30, so they are moved
                // into the helper here.
                if (val.Items.Length < 33)
                {
                    m_CloudOptionString = String.Empty;
                    if (val.Items.Length >= 31)
                    {
                        TBLNode_AzureRole.FollowupAzureDeploymentSlotType = (FollowupAzureDeploymentSlotTypeCode)Int32.Parse(val[23]);
                        TBLNode_AzureRole.UseAPIWatch_Production = bool.Parse(val[24]);
                        TBLNode_AzureRole.UseAPIWatch_Staging = bool.Parse(val[25]);
                        // Keyed by m_NodeID, so the ID must be assigned before Information.
                        // SetRecord and the EncodeString setter both do this.
                        CryptoP2 val2 = new CryptoP2(m_NodeID);
                        TBLNode_AzureRole.CertificateID = val2.Decode(val[26]);
                        TBLNode_AzureRole.CertificatePassword = val2.Decode(val[27]);
                        TBLNode_AzureRole.SubscriptionID = val2.Decode(val[28]);
                        TBLNode_AzureRole.HostedServiceName = val2.Decode(val[29]);
                        TBLNode_AzureRole.RoleName = val2.Decode(val[30]);
                    }
                }
                else
                {
                    m_CloudOptionString = val[32];
                }
                // Without item 33, the allowed type comes from the sales type found above. For
                // example, Agent_Linux in item 1 of a 31-item string gives Linux, then
                // AllowSalesNodeTypeCode.Linux.
                if (val.Items.Length < 34)
                {
                    m_AllowSalesNodeType = doSetAllowSalesNodeType(tmpSalesNode);
                }
                else
                {
                    m_AllowSalesNodeType = (AllowSalesNodeTypeCode)Int32.Parse(val[33]);
                }
                if (val.Items.Length < 36)
                {
                    UseMail = true;
                    UsePhone = true;
                }
                else
                {
                    UseMail = bool.Parse(val[34]);
                    UsePhone = bool.Parse(val[35]);
                }
                // Without item 37, repeat is on whenever HeartBeatRepeatMinutes is not 0. That
                // value is whatever the property holds when this setter runs.
                if (val.Items.Length < 38)
                {
                    if (HeartBeatRepeatMinutes == 0)
                    {
                        UseHeartBeatRepeat = false;
                    }
                    else
                    {
                        UseHeartBeatRepeat = true;
                    }
                }
                else
                {
                    UseHeartBeatRepeat = bool.Parse(val[37]);
                }
                // This group of items 38 to 44 is read only when the string has at least 45 items.
                if (val.Items.Length < 45)
                {
                    AllowAgentResource = true;
                    AllowAgentProcess = true;
                    AllowAgentLog = true;
                    // Uses the endpoint limit just read from item 18, or 0 for strings under 31
                    // items.
                    PingWatchMaxNumber = EndpointWatchMaxNumber;
                    HttpWatchMaxNumber = EndpointWatchMaxNumber;
                    TCPPortWatchMaxNumber = EndpointWatchMaxNumber;
                    AllowPhoneCall = true;
                }
                else
                {
                    AllowAgentResource = bool.Parse(val[38]);
                    AllowAgentProcess = bool.Parse(val[39]);
                    AllowAgentLog = bool.Parse(val[40]);
                    PingWatchMaxNumber = Int32.Parse(val[41]);
                    HttpWatchMaxNumber = Int32.Parse(val[42]);
                    TCPPortWatchMaxNumber = Int32.Parse(val[43]);
                    AllowPhoneCall = bool.Parse(val[44]);
                }
                // A string without item 45 leaves the kicker off.
                if (val.Items.Length < 46)
                {
                    UseKicker = false;
                    return;
                }
                UseKicker = bool.Parse(val[45]);
            }
        }

        ///<summary>送付ノード種別を決定する</summary>
        private static SalesNodeTypeCode doSetSalesNodeType(NodeTypeCode inNodeType)
        {
            // Maps the older NodeTypeCode to a sales type. Any code not listed becomes
            // NetworkDevice, and no branch yields WindowsOnAzureVM or LinuxOnAzureVM, which come
            // only from a stored item 31.
            if (inNodeType == NodeTypeCode.Agent_Windows)
            {
                return SalesNodeTypeCode.Windows;
            }
            if (inNodeType == NodeTypeCode.Agent_Azure)
            {
                return SalesNodeTypeCode.WindowsOnAzureRole;
            }
            if (inNodeType == NodeTypeCode.Agent_WindowsAmazon)
            {
                return SalesNodeTypeCode.WindowsOnAmazon;
            }
            if (inNodeType == NodeTypeCode.Agent_Linux)
            {
                return SalesNodeTypeCode.Linux;
            }
            if (inNodeType == NodeTypeCode.Agent_LinuxAmazon)
            {
                return SalesNodeTypeCode.LinuxOnAmazon;
            }
            if (inNodeType == NodeTypeCode.Agent_LinuxAmazon)
            {
                return SalesNodeTypeCode.LinuxOnAmazon;
            }
            if (inNodeType == NodeTypeCode.Agent_SQLAzure)
            {
                return SalesNodeTypeCode.SQLAzure;
            }
            return SalesNodeTypeCode.NetworkDevice;
        }

        ///<summary>送付許可ノード種別を決定する</summary>
        private static AllowSalesNodeTypeCode doSetAllowSalesNodeType(SalesNodeTypeCode inSalesNodeType)
        {
            // One-to-one mapping for eight sales types. Every other value, including AzureRole190
            // and AzureRole290, becomes NetworkDevice.
            if (inSalesNodeType == SalesNodeTypeCode.Windows)
            {
                return AllowSalesNodeTypeCode.Windows;
            }
            if (inSalesNodeType == SalesNodeTypeCode.WindowsOnAzureRole)
            {
                return AllowSalesNodeTypeCode.WindowsOnAzureRole;
            }
            if (inSalesNodeType == SalesNodeTypeCode.WindowsOnAzureVM)
            {
                return AllowSalesNodeTypeCode.WindowsOnAzureVM;
            }
            if (inSalesNodeType == SalesNodeTypeCode.WindowsOnAmazon)
            {
                return AllowSalesNodeTypeCode.WindowsOnAmazon;
            }
            if (inSalesNodeType == SalesNodeTypeCode.Linux)
            {
                return AllowSalesNodeTypeCode.Linux;
            }
            if (inSalesNodeType == SalesNodeTypeCode.LinuxOnAzureVM)
            {
                return AllowSalesNodeTypeCode.LinuxOnAzureVM;
            }
            if (inSalesNodeType == SalesNodeTypeCode.LinuxOnAmazon)
            {
                return AllowSalesNodeTypeCode.LinuxOnAmazon;
            }
            if (inSalesNodeType == SalesNodeTypeCode.SQLAzure)
            {
                return AllowSalesNodeTypeCode.SQLAzure;
            }
            return AllowSalesNodeTypeCode.NetworkDevice;
        }

        public String NodeName
        {
            get
            {
                return m_NodeName;
            }
            set
            {
                m_NodeName = value;
            }
        }
        /// <summary>
        /// Derived and read-only. Several stored kinds collapse to one code: WindowsOnAzureVM and
        /// AzureRole190 give Agent_Windows, and LinuxOnAzureVM and AzureRole290 give Agent_Linux.
        /// Mapping NodeType back through doSetSalesNodeType can therefore yield a different kind.
        /// </summary>
        public NodeTypeCode NodeType
        {
            get
            {
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.Windows)
                {
                    return NodeTypeCode.Agent_Windows;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAzureRole)
                {
                    return NodeTypeCode.Agent_Azure;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAzureVM)
                {
                    return NodeTypeCode.Agent_Windows;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAmazon)
                {
                    return NodeTypeCode.Agent_WindowsAmazon;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.AzureRole190)
                {
                    return NodeTypeCode.Agent_Windows;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.Linux)
                {
                    return NodeTypeCode.Agent_Linux;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.LinuxOnAzureVM)
                {
                    return NodeTypeCode.Agent_Linux;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.LinuxOnAmazon)
                {
                    return NodeTypeCode.Agent_LinuxAmazon;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.AzureRole290)
                {
                    return NodeTypeCode.Agent_Linux;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.SQLAzure)
                {
                    return NodeTypeCode.Agent_SQLAzure;
                }
                return NodeTypeCode.NetworkDevice;
            }
        }
        /// <summary>
        /// Display label from the INISystemValues singleton for the stored kind, followed by the
        /// single- or multi-instance label.
        /// </summary>
        public String EditNodeType
        {
            get
            {
                INISystemValues val = INISystemValues.GetInstance();
                String nodeTypeString = val.EditNodeType(m_AllowSalesNodeType);
                if (m_IsMultiInstanceNode)
                {
                    return doEditInstanceType(nodeTypeString, val.Node_Display_MultiInstance);
                }
                return doEditInstanceType(nodeTypeString, val.Node_Display_SingleInstance);
            }
        }

        /// <summary>
        /// An empty instance label returns the type text alone, with no trailing space. Type
        /// "Linux" with label "Multi" gives "Linux Multi".
        /// </summary>
        private String doEditInstanceType(String inNodeTypeString, String inInstanceTypeString)
        {
            if (inInstanceTypeString.Length == 0)
            {
                return inNodeTypeString;
            }
            return inNodeTypeString + " " + inInstanceTypeString;
        }

        /// <summary>
        /// Node code in brackets directly before the name, with no space: code N1 and name Web give
        /// "[N1]Web".
        /// </summary>
        public String EditedNodeName
        {
            get
            {
                return "[" + m_NodeCD + "]" + m_NodeName;
            }
        }

        public String Remarks
        {
            get
            {
                return m_Remarks;
            }
            set
            {
                m_Remarks = value;
            }
        }

        /// <summary>
        /// Uses the property, not the field, so a stored -1 counts as 10 days and statistics are
        /// on. Only 0 turns them off.
        /// </summary>
        public bool UseStatistics
        {
            get
            {
                if (StatisticsLimitDays == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsEnablePutMessages
        {
            get
            {
                return m_IsEnablePutMessages;
            }

            set
            {
                m_IsEnablePutMessages = value;
            }
        }

        public bool IsMultiInstanceNode
        {
            get
            {
                return m_IsMultiInstanceNode;
            }

            set
            {
                m_IsMultiInstanceNode = value;
            }
        }

        /// <summary>
        /// The getter maps -1 to 10, and the setter stores any value as given.
        /// </summary>
        public int StatisticsLimitDays
        {
            get
            {
                if (m_StatisticsLimitDays == -1)
                {
                    return 10;
                }
                else
                {
                    return m_StatisticsLimitDays;
                }
            }

            set
            {
                m_StatisticsLimitDays = value;
            }
        }

        public UTCDateTime MonitorRejectTime
        {
            get { return m_MonitorRejectTime; }
            set { m_MonitorRejectTime = value; }
        }

        /// <summary>
        /// Uses the 59999 suffix, like the end-time setter, so the limit covers the whole chosen
        /// minute in the same way.
        /// </summary>
        public void SetMonitorRejectLocalTime(DateTime inLocalDateTime)
        {
            m_MonitorRejectTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00")
                + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "59999", true);
        }

        public void SetMonitorRejectTimeMaximum()
        {
            m_MonitorRejectTime = UTCDateTime.MaxDateTime;
        }

        /// <summary>
        /// Same Unlimited rule as EditPutMessageEndTime, applied to the reject time.
        /// </summary>
        public String EditMonitorRejectTime()
        {
            if (m_MonitorRejectTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
            {
                return "Unlimited";
            }
            return m_MonitorRejectTime.ToDisplayLocalDateTime();
        }

        /// <summary>
        /// Information item 18. When a string lacks items 41 to 43, it also becomes the ping, HTTP
        /// and TCP port limits.
        /// </summary>
        public int EndpointWatchMaxNumber
        {
            get
            {
                return m_EndpointWatchMaxNumber;
            }
            set
            {
                m_EndpointWatchMaxNumber = value;
            }
        }

        public bool AllowAPIWatch
        {
            get
            {
                return m_AllowAPIWatch;
            }
            set
            {
                m_AllowAPIWatch = value;
            }
        }

        public bool UseAzureDeploymentIDWatch
        {
            get
            {
                return m_UseAzureDeploymentIDWatch;
            }
            set
            {
                m_UseAzureDeploymentIDWatch = value;
            }
        }

        public String TargetAzureDeploymentID
        {
            get
            {
                return m_TargetAzureDeploymentID;
            }
            set
            {
                m_TargetAzureDeploymentID = value;
            }
        }

        /// <summary>
        /// Derived from the stored kind. AzureRole190 maps to Windows, AzureRole290 maps to Linux,
        /// and unknown kinds map to NetworkDevice.
        /// </summary>
        public SalesNodeTypeCode SalesNodeType
        {
            get
            {
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.Windows)
                {
                    return SalesNodeTypeCode.Windows;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAzureRole)
                {
                    return SalesNodeTypeCode.WindowsOnAzureRole;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAzureVM)
                {
                    return SalesNodeTypeCode.WindowsOnAzureVM;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.WindowsOnAmazon)
                {
                    return SalesNodeTypeCode.WindowsOnAmazon;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.AzureRole190)
                {
                    return SalesNodeTypeCode.Windows;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.Linux)
                {
                    return SalesNodeTypeCode.Linux;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.LinuxOnAzureVM)
                {
                    return SalesNodeTypeCode.LinuxOnAzureVM;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.LinuxOnAmazon)
                {
                    return SalesNodeTypeCode.LinuxOnAmazon;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.AzureRole290)
                {
                    return SalesNodeTypeCode.Linux;
                }
                if (m_AllowSalesNodeType == AllowSalesNodeTypeCode.SQLAzure)
                {
                    return SalesNodeTypeCode.SQLAzure;
                }
                return SalesNodeTypeCode.NetworkDevice;
            }
        }

        /// <summary>
        /// Decides which cloud helper the Information getter encodes into the cloud option string.
        /// Kinds outside the five listed give Other.
        /// </summary>
        public CloudTypeCode CloudType
        {
            get
            {
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAzureRole)
                {
                    return CloudTypeCode.AzureRole;
                }
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAzureVM)
                {
                    return CloudTypeCode.AzureVM;
                }
                if (SalesNodeType == SalesNodeTypeCode.LinuxOnAzureVM)
                {
                    return CloudTypeCode.AzureVM;
                }
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAmazon)
                {
                    return CloudTypeCode.Amazon;
                }
                if (SalesNodeType == SalesNodeTypeCode.LinuxOnAmazon)
                {
                    return CloudTypeCode.Amazon;
                }
                return CloudTypeCode.Other;
            }
        }

        /// <summary>
        /// A value set here for an AzureRole, AzureVM or Amazon node is replaced the next time
        /// Information is read.
        /// </summary>
        public String CloudOptionString
        {
            get
            {
                return m_CloudOptionString;
            }
            set
            {
                m_CloudOptionString = value;
            }
        }

        /// <summary>
        /// Created on first read with this node. The Information setter may fill it from the older
        /// items 23 to 30.
        /// </summary>
        public TBLNode_AzureRole TBLNode_AzureRole
        {
            get
            {
                if (m_TBLNode_AzureRole == null)
                {
                    m_TBLNode_AzureRole = new TBLNode_AzureRole(this);
                }
                return m_TBLNode_AzureRole;
            }
        }

        public TBLNode_AzureVM TBLNode_AzureVM
        {
            get
            {
                if (m_TBLNode_AzureVM == null)
                {
                    m_TBLNode_AzureVM = new TBLNode_AzureVM(this);
                }
                return m_TBLNode_AzureVM;
            }
        }

        public TBLNode_Amazon TBLNode_Amazon
        {
            get
            {
                if (m_TBLNode_Amazon == null)
                {
                    m_TBLNode_Amazon = new TBLNode_Amazon(this);
                }
                return m_TBLNode_Amazon;
            }
        }

        /// <summary>
        /// Changing it changes every derived type property. Through UseAgent, it also changes how
        /// doRepairHeartBeat treats the heartbeat settings at the next load.
        /// </summary>
        public AllowSalesNodeTypeCode AllowSalesNodeType
        {
            get
            {
                return m_AllowSalesNodeType;
            }
            set
            {
                m_AllowSalesNodeType = value;
            }
        }

        /// <summary>
        /// Groups sales types by OS: four Windows kinds, three Linux kinds, SQLAzure, and
        /// NetworkDevice for all others.
        /// </summary>
        public NodeOSTypeCode NodeOSType
        {
            get
            {
                if (SalesNodeType == SalesNodeTypeCode.Windows)
                {
                    return NodeOSTypeCode.Windows;
                }
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAzureRole)
                {
                    return NodeOSTypeCode.Windows;
                }
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAzureVM)
                {
                    return NodeOSTypeCode.Windows;
                }
                if (SalesNodeType == SalesNodeTypeCode.WindowsOnAmazon)
                {
                    return NodeOSTypeCode.Windows;
                }
                if (SalesNodeType == SalesNodeTypeCode.Linux)
                {
                    return NodeOSTypeCode.Linux;
                }
                if (SalesNodeType == SalesNodeTypeCode.LinuxOnAzureVM)
                {
                    return NodeOSTypeCode.Linux;
                }
                if (SalesNodeType == SalesNodeTypeCode.LinuxOnAmazon)
                {
                    return NodeOSTypeCode.Linux;
                }
                if (SalesNodeType == SalesNodeTypeCode.SQLAzure)
                {
                    return NodeOSTypeCode.SQLAzure;
                }
                return NodeOSTypeCode.NetworkDevice;
            }
        }

        /// <summary>
        /// Only Windows and Linux nodes count as running an agent.
        /// </summary>
        public bool UseAgent
        {
            get
            {
                if (NodeOSType == NodeOSTypeCode.Windows)
                {
                    return true;
                }
                if (NodeOSType == NodeOSTypeCode.Linux)
                {
                    return true;
                }
                return false;
            }
        }

        public bool UseMail { get; set; }

        public bool UsePhone { get; set; }

        /// <summary>
        /// Stored only in Information item 16. doRepairHeartBeat turns it off when the interval is
        /// under 1.
        /// </summary>
        public bool UseHeartBeatWatch { get; set; }

        /// <summary>
        /// Has its own column, A01202, and is also EncodeString item 4.
        /// </summary>
        public int HeartBeatIntervalMinutes { get; set; }

        /// <summary>
        /// Information item 37. It falls back on the repeat minutes for strings without that item.
        /// </summary>
        public bool UseHeartBeatRepeat { get; set; }

        /// <summary>
        /// Column A01203 and EncodeString item 5. SetRecord reads it before Information so the
        /// item-37 fallback sees the loaded value.
        /// </summary>
        public int HeartBeatRepeatMinutes { get; set; }

        /// <summary>
        /// Only single-instance Windows nodes report ping watching.
        /// </summary>
        public bool UsePing
        {
            get
            {
                if (NodeOSType == NodeOSTypeCode.Windows && IsMultiInstanceNode == false)
                {
                    return true;
                }
                return false;
            }
        }

        public bool UseHttp
        {
            get
            {
                if (NodeOSType == NodeOSTypeCode.Windows && IsMultiInstanceNode == false)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Single-instance Windows nodes only, and only when the owner allows TCP port watching.
        /// </summary>
        public bool UseTCPPort(TBLOwner inTBLOwner)
        {
            if (NodeOSType != NodeOSTypeCode.Windows)
            {
                return false;
            }
            if (IsMultiInstanceNode)
            {
                return false;
            }
            return inTBLOwner.AllowTCPPortWatch;
        }

        /// <summary>
        /// Windows and Linux nodes follow the owner's AllowCustomWatch flag, and all others return
        /// false.
        /// </summary>
        public bool UseCustomWatch(TBLOwner inTBLOwner)
        {
            if (NodeOSType == NodeOSTypeCode.Windows)
            {
                return inTBLOwner.AllowCustomWatch;
            }
            if (NodeOSType == NodeOSTypeCode.Linux)
            {
                return inTBLOwner.AllowCustomWatch;
            }
            return false;
        }

        public bool AllowAgentResource { get; set; }

        /// <summary>
        /// Resolves the node flag against the owner through doGetAllowAgent.
        /// </summary>
        public bool GetAllowAgentResource(TBLOwner inTBLOwner)
        {
            return doGetAllowAgent(inTBLOwner, AllowAgentResource);
        }

        /// <summary>
        /// Non-agent nodes always get false. When the owner does not use agent-watch control, every
        /// agent feature is allowed whatever the node says, and only otherwise does the node's own
        /// flag decide. For example, a Linux node with AllowAgentLog false still gets true if
        /// UseControlAgentWatch is false.
        /// </summary>
        private bool doGetAllowAgent(TBLOwner inTBLOwner, bool inNodeSetting)
        {
            if ((NodeOSType != NodeOSTypeCode.Windows) && (NodeOSType != NodeOSTypeCode.Linux))
            {
                return false;
            }
            if (inTBLOwner.INIOwnerAttribute.UseControlAgentWatch == false)
            {
                return true;
            }
            return inNodeSetting;
        }

        public bool AllowAgentProcess { get; set; }

        public bool GetAllowAgentProcess(TBLOwner inTBLOwner)
        {
            return doGetAllowAgent(inTBLOwner, AllowAgentProcess);
        }

        public bool AllowAgentLog { get; set; }

        public bool GetAllowAgentLog(TBLOwner inTBLOwner)
        {
            return doGetAllowAgent(inTBLOwner, AllowAgentLog);
        }

        /// <summary>
        /// Information items 41 to 43. Strings without them default to EndpointWatchMaxNumber.
        /// </summary>
        public int PingWatchMaxNumber { get; set; }

        public int HttpWatchMaxNumber { get; set; }

        public int TCPPortWatchMaxNumber { get; set; }

        public bool AllowPhoneCall { get; set; }

        /// <summary>
        /// Information item 45, false when the string lacks it.
        /// </summary>
        public bool UseKicker { get; set; }

        #endregion Property

        #region Paging

        /// <summary>
        /// Paged read over a connection with the default CommandTimeout.
        /// </summary>
        public static TBLNode[] GetTBLNodePage(String inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return GetTBLNodePage(inSelect, inRowNumber, inOffset, inUCSDBConnectOwner, CommandTimeout);
        }

        /// <summary>
        /// PageControl.GetPageControlSelectString rewrites the caller's SELECT for the given row
        /// count and offset before it runs.
        /// </summary>
        public static TBLNode[] GetTBLNodePage(String inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            List<TBLNode> lst = new List<TBLNode>();
            using (SqlCommand cmd = GetSQLCommand(PageControl.GetPageControlSelectString(inSelect, inRowNumber, inOffset), inUCSDBConnectOwner, inCommandTimeout))
            {
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        lst.Add(new TBLNode(rdr));
                        rdr.NextResult();
                    }
                }
            }
            return lst.ToArray();
        }
        #endregion
    }
}
