/*
 * Maps rows of table Z31T to TBLSharedDB objects and writes them back, each row describing a
 * database by host, port, database name, login and an enabled flag. The static Get methods build a
 * SELECT, run it on a connection or a transaction, and turn each row into an object through
 * SetRecord. Insert, Update and Delete build SQL from the object's fields and throw unless exactly
 * one row is affected. Update and Delete match on both the key Z31000 and the update counter
 * Z31903, so a row changed by another writer since it was read is not matched and the call fails.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlClient;

// BRGCommon
using lorrevia.com.Bridge.Common;

// BRGDBCommon
using lorrevia.com.Bridge.DB;

// UCSCommon
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Each instance holds one Z31T row, either fresh from the parameterless constructor (new key,
    /// default values) or loaded from a reader; GetSQLCommand and CommandTimeout come from
    /// TBLBaseCommon.
    /// </summary>
    public class TBLSharedDB : TBLBaseCommon
    {
        #region TBLSharedDB Static Method

        #region TBLSharedDB TBLSharedDB GetTBLSharedDBs(inUCSDBConnectCommon);
        //=============================================================
        // TBLSharedDB TBLSharedDB GetTBLSharedDBs(inUCSDBConnectCommon)
        //=============================================================
        public static TBLSharedDB[] GetTBLSharedDBs(string inSelect,
            UCSDBConnectCommon inUCSDBConnectCommon)
        {
            // The select text is run as given, so the caller supplies the whole statement, and it
            // must return every Z31T column that SetRecord reads by name.
            return doGetTBLSharedDBs(GetSQLCommand(inSelect, inUCSDBConnectCommon));
        }
        //=============================================================
        public static TBLSharedDB[] GetTBLSharedDBs(string inSelect,
            UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
        {
            return doGetTBLSharedDBs(GetSQLCommand(inSelect, inUCSDBConnectCommon,
                inCommandTimeout));
        }
        //=============================================================
        public static TBLSharedDB[] GetTBLSharedDBs(string inSelect,
            UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            return doGetTBLSharedDBs(GetSQLCommand(inSelect, inUCSDBTransactionCommon));
        }
        //=============================================================
        public static TBLSharedDB[] GetTBLSharedDBs(string inSelect,
            UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            return doGetTBLSharedDBs(GetSQLCommand(inSelect, inUCSDBTransactionCommon,
                inCommandTimeout));
        }
        //=============================================================
        private static TBLSharedDB[] doGetTBLSharedDBs(SqlCommand incmd)
        {
            // Shared by all four GetTBLSharedDBs overloads, which differ only in how the
            // SqlCommand is created.
            List<TBLSharedDB> vTBLSharedDBs = new List<TBLSharedDB>();

            // The command is disposed here along with the reader, so callers must not reuse it
            // after this call.
            using (incmd)
            using (SqlDataReader reader = incmd.ExecuteReader())
            {
                // Each row becomes its own object, in the order the query returns; an empty result
                // gives an empty array, not null.
                while (reader.Read() == true)
                {
                    TBLSharedDB newTBLSharedDB = new TBLSharedDB(reader);
                    vTBLSharedDBs.Add(newTBLSharedDB);
                }
            }
            return vTBLSharedDBs.ToArray();
        }
        #endregion

        #region TBLSharedDB[] GetEnabledTBLSharedDBs(inUCSDBConnectCommon);
        //===========================================================
        // TBLSharedDB [] GetEnabledTBLSharedDBs(inUCSDBConnectCommon)
        //===========================================================
        public static TBLSharedDB[] GetEnabledTBLSharedDBs(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            List<TBLSharedDB> vTBLSharedDBs = new List<TBLSharedDB>();

            // Loads every row sorted by Z31001, the SharedCD column, and filters in memory, so the
            // result keeps that order and leaves out rows whose Information data marks them
            // disabled.
            TBLSharedDB[] vSharedDBs = GetTBLSharedDBs("Select * From Z31T Order by Z31001", inUCSDBConnectCommon);

            foreach (TBLSharedDB vTBLSharedDB in vSharedDBs)
            {
                if (vTBLSharedDB.Enable == true)
                {
                    vTBLSharedDBs.Add(vTBLSharedDB);
                }
            }

            return vTBLSharedDBs.ToArray();
        }
        #endregion

        #region TBLSharedDB GetTBLSharedDB(inUCSDBConnectCommon, inPrimaryKey);
        //=================================================================
        // TBLSharedDB GetTBLSharedDB(inUCSDBConnectCommon, inPrimaryKey)
        //=================================================================
        public static TBLSharedDB GetTBLSharedDB(UCSDBConnectCommon inUCSDBConnectCommon,
            string inPrimaryKey)
        {
            // The key goes through SetDBString before being placed into the WHERE clause of
            // c_UniqueSelect.
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBConnectCommon));
        }
        //=================================================================
        public static TBLSharedDB GetTBLSharedDB(UCSDBConnectCommon inUCSDBConnectCommon,
            string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBConnectCommon, inCommandTimeout));
        }
        //=================================================================
        public static TBLSharedDB GetTBLSharedDB(UCSDBTransactionCommon inUCSDBTransactionCommon,
            string inPrimaryKey)
        {
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBTransactionCommon));
        }
        //=================================================================
        public static TBLSharedDB GetTBLSharedDB(UCSDBTransactionCommon inUCSDBTransactionCommon,
            string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBTransactionCommon, inCommandTimeout));
        }
        //=====================================================================
        public static TBLSharedDB GetTBLSharedDBWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon,
            string inPrimaryKey)
        {
            // The UPDLOCK hint makes SQL Server hold an update lock on the row until the
            // transaction ends, which is why only transaction overloads exist; a caller can read
            // the row and then Update it without another locking reader getting in between.
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBTransactionCommon));
        }
        //=================================================================
        public static TBLSharedDB GetTBLSharedDBWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon,
            string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLSharedDB(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)),
                inUCSDBTransactionCommon, inCommandTimeout));
        }
        //=================================================================
        private static TBLSharedDB doGetTBLSharedDB(SqlCommand incmd)
        {
            // Used by every single-row lookup; returns null when the key matches nothing.
            using (incmd)
            using (SqlDataReader reader = incmd.ExecuteReader())
            {
                if (reader.HasRows == false)
                {
                    return null;
                }

                // Only the first row is read; since Z31000 is matched by equality, at most one row
                // is expected.
                if (reader.Read() == false)
                {
                    return null;
                }

                return new TBLSharedDB(reader);
            }
        }
        #endregion

        #endregion

        #region TBLSharedDB Records Property
        //============================
        // TBLSharedDB Records Property
        //============================

        public string SharedID { get { return m_SharedID; } }
        /// <summary>
        /// SharedCD also feeds AnotherCD1st and AnotherCD2nd, so changing it changes both derived
        /// codes.
        /// </summary>
        public string SharedCD
        {
            get { return m_SharedCD; }
            set { m_SharedCD = value; }
        }
        /// <summary>
        /// Derived on every call and never stored; for SharedCD "ABC" this gives "[AUTO]ABC_010",
        /// and AnotherCD2nd gives "[AUTO]ABC_020".
        /// </summary>
        public string AnotherCD1st { get { return "[AUTO]" + m_SharedCD + "_010"; } }
        public string AnotherCD2nd { get { return "[AUTO]" + m_SharedCD + "_020"; } }
        /// <summary>
        /// Stored through the Base64 extension helpers in InsertSQL and UpdateSQL and read back
        /// with the matching getter in SetRecord, unlike the other string columns.
        /// </summary>
        public string FQDN
        {
            get { return m_FQDN; }
            set { m_FQDN = value; }
        }
        /// <summary>
        /// Starts at 1433, the default SQL Server port, for new records.
        /// </summary>
        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }
        public string DBName
        {
            get { return m_DBName; }
            set { m_DBName = value; }
        }
        public string UserCD
        {
            get { return m_UserCD; }
            set { m_UserCD = value; }
        }
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
        /// <summary>
        /// Packs values into the Z31401 column: the getter writes two items, "False" and then the
        /// Enable flag, and the setter reads the flag back from the second item.
        /// </summary>
        private string Information
        {
            get
            {
                BSTRX vBSTRX = new BSTRX(2);
                vBSTRX[0] = Boolean.FalseString;
                vBSTRX[1] = this.Enable.ToString();
                return vBSTRX.Base64Extension;
            }
            set
            {
                // Parses the stored column text; SetRecord passes an empty string when the column
                // is NULL.
                BSTRX vBSTRX = new BSTRX(value);

                // Data with fewer than two items has no stored flag, so the record is treated as
                // enabled.
                if (vBSTRX.Items.Length < 2)
                {
                    this.Enable = true;
                }
                else
                {
                    // Boolean.Parse throws on text that is not "True" or "False" (case ignored),
                    // so a bad second item fails the whole row load.
                    this.Enable = Boolean.Parse(vBSTRX[1]);
                }
            }
        }
        /// <summary>
        /// Not a column of its own; it is kept only inside the Information data in Z31401.
        /// </summary>
        public bool Enable { get; set; }
        public bool IsEnableNewOwner
        {
            get { return m_IsEnableNewOwner; }
            set { m_IsEnableNewOwner = value; }
        }
        /// <summary>
        /// CreateTime, UpdateTime and UpdateCount have no setters; they change only through
        /// ClearRecord, SetRecord, InsertSQL and UpdateSQL.
        /// </summary>
        public UTCDateTime CreateTime { get { return m_CreateTime; } }
        public UTCDateTime UpdateTime { get { return m_UpdateTime; } }
        public int UpdateCount { get { return m_UpdateCount; } }
        #endregion

        #region TBLSharedDB Record Variable
        //=============================
        // TBLSharedDB Record Variable
        //=============================
        private const string c_UniqueSelect = "Select * From Z31T Where Z31000 = {0}";
        /// <summary>
        /// Same lookup as c_UniqueSelect with the UPDLOCK table hint; {0} takes the already quoted
        /// key.
        /// </summary>
        private const string c_UniqueSelectLock = "Select * From Z31T with (UPDLOCK) Where Z31000 = {0}";

        /// <summary>
        /// Primary key Z31000, set to a new GUID by ClearRecord and not changed by any public
        /// member.
        /// </summary>
        private string m_SharedID;
        private string m_SharedCD;
        private string m_FQDN;
        private int m_Port;
        private string m_DBName;
        private string m_UserCD;
        private string m_Password;
        private bool m_IsEnableNewOwner;
        private UTCDateTime m_CreateTime;
        private UTCDateTime m_UpdateTime;
        /// <summary>
        /// Row version in Z31903: UpdateSQL raises it by one, and Update and Delete use the
        /// caller's value to match the row.
        /// </summary>
        private int m_UpdateCount;
        #endregion

        #region int GetOwnerCount(inTBLDBConnectCommon);
        //======================================
        // int GetOwnerCount(inTBLDBConnectCommon)
        //======================================
        public int GetOwnerCount(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            // Loads every Z01T owner row and counts in memory, so the cost grows with the size of
            // the owner table.
            return doGetOwnerCount(TBLOwner.GetTBLOwners("Select * From Z01T",
                inUCSDBConnectCommon));
        }
        //======================================
        private int doGetOwnerCount(TBLOwner[] inTBLOwners)
        {
            int count = 0;
            foreach (TBLOwner vTBLOwner in inTBLOwners)
            {
                // Matches only on database name with an exact, case-sensitive string compare; FQDN
                // and Port are not compared.
                if (vTBLOwner.OwnerDB_DBName == DBName)
                {
                    count++;
                }
            }

            return count;
        }
        //======================================
        public int GetOwnerCount(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            return doGetOwnerCount(TBLOwner.GetTBLOwners("Select * From Z01T",
                inUCSDBTransactionCommon));
        }
        #endregion

        #region Public void Insert(inUCSDBConnectCommon, ...);
        //===========================================
        // Public void Insert(inUCSDBConnectCommon...)
        //===========================================
        public void Insert(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            // Uses the shared default timeout from TBLBaseCommon.
            Insert(inUCSDBConnectCommon, TBLBaseCommon.CommandTimeout);
        }
        //===========================================
        public void Insert(UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
        {
            // InsertSQL stamps the create and update times on this object before the command runs,
            // so they stay set even if the insert then fails.
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBConnectCommon,
                inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();

                // Exactly one affected row counts as success; any other count, including zero,
                // throws with that count in the message.
                if (upcnt == 1)
                {
                    return;
                }

                throw new SQLNonQueryException("Insert Error : UpCount=" + upcnt.ToString());
            }
        }
        //===========================================
        // Public void Insert(...UCSDBTransactionCommon...)
        //===========================================
        public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            Insert(inUCSDBTransactionCommon, TBLBaseCommon.CommandTimeout);
        }
        //===========================================
        public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionCommon,
                inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();

                if (upcnt == 1)
                {
                    return;
                }

                throw new SQLNonQueryException("Insert Error : UpCount=" + upcnt.ToString());
            }
        }
        //===========================================
        private string InsertSQL()
        {
            // The create and update times are set to one shared moment, so a newly inserted row
            // has equal Z31901 and Z31902.
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime.DateTime = m_CreateTime.DateTime;

            // Column order must match the values below; UpdateCount is written as it stands, which
            // is 0 for an object from the parameterless constructor.
            return "insert into Z31T (Z31000,Z31001,Z31101,Z31102,Z31201,Z31202,Z31203," +
                "Z31301,Z31401,Z31901,Z31902,Z31903) " +
                "values (" +
                DBTableSQLBase.SetDBString(m_SharedID) + "," +
                DBTableSQLBase.SetDBString(m_SharedCD) + "," +
                DBTableSQLBase.SetDBBase64ExtensionString(m_FQDN) + "," +
                DBTableSQLBase.SetDBInt(m_Port) + "," +
                DBTableSQLBase.SetDBString(m_DBName) + "," +
                DBTableSQLBase.SetDBString(m_UserCD) + "," +
                DBTableSQLBase.SetDBString(m_Password) + "," +
                DBTableSQLBase.SetDBBoolString(m_IsEnableNewOwner) + "," +
                DBTableSQLBase.SetDBString(this.Information) + "," +
                DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + "," +
                DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + "," +
                DBTableSQLBase.SetDBInt(m_UpdateCount) +
                ")";
        }
        #endregion

        #region Public void Update(inUCSDBConnectCommon, inUpCount, ...);
        //========================================================
        // Public void Update(inUCSDBConnectCommon, inUpCount...)
        //========================================================
        public void Update(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount)
        {
            // inUpCount is the counter value the caller expects the row to hold now; it goes into
            // the WHERE clause, not the SET list.
            Update(inUCSDBConnectCommon, inUpCount, TBLBaseCommon.CommandTimeout);
        }
        //========================================================
        public void Update(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount,
            int inCommandTimeout)
        {
            // Snapshot taken before UpdateSQL changes the counter and time, so they can be put
            // back if the update does not go through.
            int befCount = m_UpdateCount;
            // Copied into a new instance, so the saved time does not follow later changes to
            // m_UpdateTime.
            UTCDateTime befTime = new UTCDateTime(m_UpdateTime.DateTime);

            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBConnectCommon,
                                inCommandTimeout))
                {
                    int upCount = cmd.ExecuteNonQuery();

                    // Zero rows means the key is gone or the row's counter no longer equals
                    // inUpCount, that is, it changed after it was read.
                    if (upCount == 1)
                    {
                        return;
                    }

                    // Restores the in-memory counter and time so the object still agrees with the
                    // database and the same call can be retried after reloading.
                    m_UpdateCount = befCount;
                    m_UpdateTime = befTime;

                    throw new SQLNonQueryException("Update Error : UpCount=" + upCount.ToString());
                }
            }
            catch
            {
                // Also covers errors thrown by building or running the command; the rethrow keeps
                // the original exception.
                m_UpdateCount = befCount;
                m_UpdateTime = befTime;
                throw;
            }
        }
        //========================================================
        public void Update(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            // Uses the counter loaded with the object, so the update succeeds only if nobody has
            // changed the row since it was read.
            Update(inUCSDBConnectCommon, m_UpdateCount);
        }
        //========================================================

        //========================================================
        // Public void Update(inUCSDBTransactionCommon, inUpCount, ...);
        //========================================================
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
        {
            Update(inUCSDBTransactionCommon, inUpCount, TBLBaseCommon.CommandTimeout);
        }
        //========================================================
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount,
            int inCommandTimeout)
        {
            int befCount = m_UpdateCount;
            UTCDateTime befTime = new UTCDateTime(m_UpdateTime.DateTime);

            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionCommon,
                                inCommandTimeout))
                {
                    int upCount = cmd.ExecuteNonQuery();

                    if (upCount == 1)
                    {
                        return;
                    }

                    m_UpdateCount = befCount;
                    m_UpdateTime = befTime;

                    throw new SQLNonQueryException("Update Error : UpCount=" + upCount.ToString());
                }
            }
            catch
            {
                m_UpdateCount = befCount;
                m_UpdateTime = befTime;
                throw;
            }
        }
        //========================================================
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            // Matches the row on the counter this object currently holds, the same as the
            // connection overload.
            Update(inUCSDBTransactionCommon, m_UpdateCount, TBLBaseCommon.CommandTimeout);
        }
        //========================================================

        #region string UpdateSQL(inUpCount);
        //===================================
        // string UpdateSQL(inUpCount)
        //===================================
        private string UpdateSQL(int inUpCount)
        {
            // Modifies the object before any SQL runs, so each call raises the counter by one;
            // Update relies on its snapshot to undo this when the write fails. Example: counter 3
            // gives SET Z31903=4 WHERE Z31903=3.
            m_UpdateCount++;
            m_UpdateTime = UTCDateTime.NowDateTime;

            // Every column except the key is rewritten, including CreateTime, which keeps the
            // value loaded from the row.
            return "UPDATE Z31T SET Z31001=" +
                DBTableSQLBase.SetDBString(m_SharedCD) + "," +
                "Z31101=" + DBTableSQLBase.SetDBBase64ExtensionString(m_FQDN) + "," +
                "Z31102="+ DBTableSQLBase.SetDBInt(m_Port) + "," +
                "Z31201=" + DBTableSQLBase.SetDBString(m_DBName) + "," +
                "Z31202=" + DBTableSQLBase.SetDBString(m_UserCD) + "," +
                "Z31203=" + DBTableSQLBase.SetDBString(m_Password) + "," +
                "Z31301=" + DBTableSQLBase.SetDBBoolString(m_IsEnableNewOwner) + "," +
                "Z31401=" + DBTableSQLBase.SetDBString(this.Information) + "," +
                "Z31901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + "," +
                "Z31902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + "," +
				"Z31903="+ DBTableSQLBase.SetDBInt(m_UpdateCount) +
				" WHERE Z31000 = " + DBTableSQLBase.SetDBString(m_SharedID) +
                " and   Z31903 = " + DBTableSQLBase.SetDBInt(inUpCount);
        }
        #endregion

        #endregion

        #region void Delete(inUCSDBConnectCommon, inUpCount(, ...));
        //==================================================
        // void Delete(inUCSDBConnectCommon, inUpCount)
        //==================================================
        public void Delete(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount)
        {
            Delete(inUCSDBConnectCommon, inUpCount, TBLBaseCommon.CommandTimeout);
        }
        //==================================================
        public void Delete(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount,
            int inCommandTimeout)
        {
            // Like Update, the row is matched on key and counter, so a row changed by someone else
            // after reading is left in place and the call throws.
            string vSQL = "Delete from Z31T where Z31000 = " +
                DBTableSQLBase.SetDBString(m_SharedID) +
                " and Z31903 = " + DBTableSQLBase.SetDBInt(inUpCount);

            using (SqlCommand cmd = GetSQLCommand(vSQL, inUCSDBConnectCommon, inCommandTimeout))
            {
                int upCount = cmd.ExecuteNonQuery();

                // A result of zero rows means the row was deleted or changed elsewhere; the
                // object's own fields are not touched either way.
                if (upCount == 1)
                {
                    return;
                }

                throw new SQLNonQueryException("Delete Error : UpCount=" + upCount.ToString());
            }
        }
        //==================================================
        // void Delete(inUCSDBConnectCommon(, ...));
        //==================================================
        public void Delete(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            // Uses the counter held by the object, which a successful Update keeps in step with
            // the row.
            Delete(inUCSDBConnectCommon, m_UpdateCount);
        }
        //==================================================
        // void Delete(inUCSDBTransactionCommon, inUpCount(, ...));
        //==================================================
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
        {
            Delete(inUCSDBTransactionCommon, inUpCount, TBLBaseCommon.CommandTimeout);
        }
        //==================================================
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount,
            int inCommandTimeout)
        {
            string vSQL = "Delete from Z31T where Z31000 = " +
                DBTableSQLBase.SetDBString(m_SharedID) +
                " and Z31903 = " + DBTableSQLBase.SetDBInt(inUpCount);

            using (SqlCommand cmd = GetSQLCommand(vSQL, inUCSDBTransactionCommon, inCommandTimeout))
            {
                int upCount = cmd.ExecuteNonQuery();

                if (upCount == 1)
                {
                    return;
                }

                throw new SQLNonQueryException("Delete Error : UpCount=" + upCount.ToString());
            }
        }
        //==================================================
        // void Delete(inUCSDBTransactionCommon(, ...));
        //==================================================
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            Delete(inUCSDBTransactionCommon, m_UpdateCount);
        }
        #endregion

        #region TBLSharedDB Constructor
        //=============================
        // TBLSharedDB Constructor
        //=============================
        public TBLSharedDB()
        {
            // Gives a new record with defaults, ready for Insert.
            ClearRecord();
        }
        //=============================
        public TBLSharedDB(SqlDataReader inSqlReader)
        {
            SetRecord(inSqlReader);
        }
        #endregion

        #region ClearRecord(), SetRecord(inSqlReader)
        //===============================
        // ClearRecord()からの代入部分
        //===============================
        private void ClearRecord()
        {
            // A new GUID for each new object, so two unsaved records never share a key.
            m_SharedID = GUID.GetGUID();
            m_SharedCD = String.Empty;
            m_FQDN = String.Empty;
            m_Port = 1433;
            m_DBName = String.Empty;
            m_UserCD = String.Empty;
            m_Password = String.Empty;
            // New records start enabled, the same value the Information setter picks when no flag
            // is stored.
            this.Enable = true;
            m_IsEnableNewOwner = false;
            // Both times stay at the initial value until InsertSQL stamps the real time.
            m_CreateTime = UTCDateTime.InitialDateTime;
            m_UpdateTime = UTCDateTime.InitialDateTime;
            m_UpdateCount = 0;
        }
        //===============================
        // SetRecord(inSqlReader)からの代入部分
        //===============================
        private void SetRecord(SqlDataReader inSqlReader)
        {
            // Columns are read by name, so any SELECT used to build objects must return all of
            // Z31000 to Z31903.
            m_SharedID = DBSQLControl.GetDBString(inSqlReader["Z31000"]);
            m_SharedCD = DBSQLControl.GetDBString(inSqlReader["Z31001"]);
            m_FQDN = DBSQLControl.GetDBBase64ExtensionString(inSqlReader["Z31101"]);
            m_Port = DBSQLControl.GetDBInt(inSqlReader["Z31102"]);
            m_DBName = DBSQLControl.GetDBString(inSqlReader["Z31201"]);
            m_UserCD = DBSQLControl.GetDBString(inSqlReader["Z31202"]);
            m_Password = DBSQLControl.GetDBString(inSqlReader["Z31203"]);
            m_IsEnableNewOwner = DBSQLControl.GetDBBoolString(inSqlReader["Z31301"]);
            // Goes through the Information setter, which sets Enable, rather than a field; a NULL
            // column becomes an empty string first.
            this.Information = DBSQLControl.GetDBString_Null(inSqlReader["Z31401"],
                String.Empty);
            m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z31901"]);
            m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z31902"]);
            // Loading the stored counter is what lets the later Update or Delete match this exact
            // version of the row.
            m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["Z31903"]);
        }
        #endregion
    }
}
