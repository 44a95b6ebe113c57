/*
 * Maps one row of table S21T to an object and reads, inserts, updates and deletes that row using
 * SQL text built with the DBControl formatting helpers. Reading a row goes through the reader
 * constructor and SetRecord, while the parameterless constructor calls ClearRecord, which gives
 * the object a new GUID key and default values. Eleven watch and permission settings share column
 * S21003: the private Information property packs them into one BSTRX string on write and unpacks
 * them on read. Updates and deletes treat S21903 as a concurrency counter, and any statement that
 * does not affect exactly one row raises SQLNonQueryException.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Uses GetSQLCommand and TBLBaseOwner.CommandTimeout from the base class, because it defines
    /// neither itself; every public overload comes in a connection form and a transaction form.
    /// </summary>
    public class TBLNodePriceJunction : TBLBaseOwner
    {
        //非Lock共通of UniqueSelectSQLコマンド
        private const string c_UniqueSelect = "Select * From S21T Where S21000 = {0}";

      //Lock付of UniqueSelectSQLコマンド
        private const string c_UniqueSelectLock = "Select * From S21T with (UPDLOCK) Where S21000 = {0}";    

        #region [-変数-] 
        //-変数
        private string m_NodePriceJunctionID ;
        /// <summary>
        /// Stored in column S21001 and written by both InsertSQL and UpdateSQL.
        /// </summary>
        private string m_NodeID ;
        /// <summary>
        /// Has no column of its own; it is persisted as item 1 of the encoded Information string.
        /// </summary>
        private int m_StatisticsLimitDays ;
        /// <summary>
        /// Persisted as item 2 of Information; ClearRecord and the Information defaults also copy
        /// it into the Ping, Http and TCP watch limits.
        /// </summary>
        private int m_EndpointWatchMaxNumber ;
        /// <summary>
        /// Persisted as item 3 of Information.
        /// </summary>
        private bool m_AllowAPIWatch ;
        /// <summary>
        /// Column S21101; ClearRecord sets it to UTCDateTime.MinDateTime, so a new record's window
        /// is unbounded at the start.
        /// </summary>
        private UTCDateTime m_ServiceStartTime ;
        private UTCDateTime m_ServiceEndTime ;
        /// <summary>
        /// Column S21901; InsertSQL stamps it, and UpdateSQL writes the held value back unchanged.
        /// </summary>
        private UTCDateTime m_CreateTime ;
        private UTCDateTime m_UpdateTime ;
        /// <summary>
        /// Column S21903, the concurrency counter; UpdateSQL increments it and both Update and
        /// Delete match on it in their WHERE clauses.
        /// </summary>
        private int m_UpdateCount ;
        #endregion
    
        #region [-SELECT系-] 
        // 指定条件で全件取得
        public static TBLNodePriceJunction[] GetTBLNodePriceJunctions(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Runs the caller's select text as given; SetRecord reads columns S21000, S21001,
            // S21003, S21101, S21102, S21901, S21902 and S21903 by name, so the select must return
            // all of them.
            return doGetTBLNodePriceJunctions(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }

        // 指定条件で全件取得
        public static TBLNodePriceJunction[] GetTBLNodePriceJunctions(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLNodePriceJunctions(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }

        // 指定条件で全件取得
        public static TBLNodePriceJunction[] GetTBLNodePriceJunctions(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLNodePriceJunctions(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }

        // 指定条件で全件取得
        public static TBLNodePriceJunction[] GetTBLNodePriceJunctions(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLNodePriceJunctions(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }

        //プライベート
        private static TBLNodePriceJunction[] doGetTBLNodePriceJunctions(SqlCommand incmd)
        {
            // No rows yields an empty array, not null.
            List<TBLNodePriceJunction> lst = new List<TBLNodePriceJunction>();
            // Disposes the command it receives, so a caller cannot reuse a command after passing
            // it in.
            using (incmd)
            using (SqlDataReader sdr = incmd.ExecuteReader())
            {
                while (sdr.Read())
                {
                    TBLNodePriceJunction c = new TBLNodePriceJunction(sdr);
                    lst.Add(c);
                }
            }
            return lst.ToArray();
        }


        // 指定条件で1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunction(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
        {
            // The key goes through DBControl.SetDBString before it replaces {0} in c_UniqueSelect.
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
        }

        // 指定条件で1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunction(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
        }

        // 指定条件で1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunction(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        // 指定条件で1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunction(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        // 指定条件でLock付1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunctionWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            // The UPDLOCK variant exists only with a transaction owner, because SQL Server holds
            // the update lock until that transaction ends.
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelectLock, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        // 指定条件でLock付1件取得、該当無い場合null返却
        public static TBLNodePriceJunction GetTBLNodePriceJunctionWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLNodePriceJunction(GetSQLCommand(string.Format(c_UniqueSelectLock, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        //プライベート
        private static TBLNodePriceJunction doGetTBLNodePriceJunction(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader sdr = incmd.ExecuteReader())
            {
                // Returns null when the key matches no row.
                if (!sdr.HasRows)
                {
                    return null;
                }
                if (!sdr.Read())
                {
                    return null;
                }
                // Only the first row is materialised; if more rows match, the rest are ignored.
                return new TBLNodePriceJunction(sdr);
            }
        } 

       # endregion

       #region [-サーバー処理系(Insert、Update、Delete)-] 

        //[-Insert系-] 
        public void Insert(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Delegates with the default timeout from the base class.
            Insert(inUCSDBConnectOwner, TBLBaseOwner.CommandTimeout);
        }

        public void Insert(UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            // Evaluating InsertSQL stamps CreateTime and UpdateTime on the object before the
            // statement runs, so the object keeps those stamps even if the insert fails.
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBConnectOwner, inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();
                // Exactly one inserted row counts as success; any other count raises
                // SQLNonQueryException carrying that count.
                if (upcnt == 1)
                {
                    return;
                }
                throw new SQLNonQueryException("Insert Error : UpCount=" + upcnt.ToString());
            }
        }

        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout);
        }

        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();
                if (upcnt == 1)
                {
                    return;
                }
                throw new SQLNonQueryException("Insert Error : UpCount=" + upcnt.ToString());
            }
        }


        //[-Update系-] 
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
            Update(inUCSDBConnectOwner, inUpCount, TBLBaseOwner.CommandTimeout);
        }

        /// <summary>
        /// inUpCount is the counter value the row must still hold for the update to apply.
        /// </summary>
        public void Update(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount, int inCommandTimeout)
        {
            // Saves the counter and the time first, because UpdateSQL changes both while it builds
            // the statement text.
            int wrkupcnt = m_UpdateCount;
            UTCDateTime wrkupdt = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBConnectOwner, inCommandTimeout))
                {
                    int upcnt = cmd.ExecuteNonQuery();
                    // Zero rows means the key is gone or another writer has already moved S21903
                    // on. Example: the object is loaded with count 3, another writer updates the
                    // row to 4, and this statement with "S21903 = 3" matches nothing.
                    if (upcnt != 1)
                    {
                        m_UpdateCount = wrkupcnt;
                        m_UpdateTime = wrkupdt;
                        throw new SQLNonQueryException("Update Error : UpCount=" + upcnt.ToString());
                    }
                }
            }
            catch 
            {
                m_UpdateCount = wrkupcnt;
                m_UpdateTime = wrkupdt;
                throw;
            }
        }


        public void Update(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Passes the object's own counter, so the update succeeds only if the row has not
            // changed since this object last read or wrote it.
            Update(inUCSDBConnectOwner, m_UpdateCount);
        }


        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, TBLBaseOwner.CommandTimeout);
        }

        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            int wrkupcnt = m_UpdateCount;
            UTCDateTime wrkupdt = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    int upcnt = cmd.ExecuteNonQuery();
                    if (upcnt != 1)
                    {
                        m_UpdateCount = wrkupcnt;
                        m_UpdateTime = wrkupdt;
                        throw new SQLNonQueryException("Update Error : UpCount=" + upcnt.ToString());
                    }
                }
            }
            catch 
            {
                m_UpdateCount = wrkupcnt;
                m_UpdateTime = wrkupdt;
                throw;
            }
        }

        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Same check as the connection form: the row must still hold this object's current
            // counter.
            Update(inUCSDBTransactionOwner, m_UpdateCount, TBLBaseOwner.CommandTimeout);
        }


        //[-Delete系-] 
        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount)
        {
           Delete(inUCSDBConnectOwner, inUpCount, TBLBaseOwner.CommandTimeout); 
        }

        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner, int inUpCount, int inCommandTimeout)
        {
            // Deletes only when both the key and the counter match; the object's own fields are
            // left unchanged.
            using (SqlCommand cmd = GetSQLCommand("Delete from S21T where S21000 = " + DBControl.SetDBString(m_NodePriceJunctionID) + " and S21903 = " + DBControl.SetDBInt(inUpCount), inUCSDBConnectOwner, inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();
            	if (upcnt == 1)
            	{
            	    return;
            	}
            	throw new SQLNonQueryException("Delete Error : UpCount=" + upcnt.ToString());
            }
        }


        public void Delete(UCSDBConnectOwner inUCSDBConnectOwner)
        {
            // Uses the object's current counter, so a row changed by another writer is not deleted
            // and the call throws.
            Delete(inUCSDBConnectOwner, m_UpdateCount);   
        }


        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Delete(inUCSDBTransactionOwner, inUpCount, TBLBaseOwner.CommandTimeout);
        }

        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand("Delete from S21T where S21000 = " + DBControl.SetDBString(m_NodePriceJunctionID) + " and S21903 = " + DBControl.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int upcnt = cmd.ExecuteNonQuery();
            	if (upcnt == 1)
            	{
            	    return;
            	}
            	throw new SQLNonQueryException("Delete Error : UpCount=" + upcnt.ToString());
            }
        }


        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Delete(inUCSDBTransactionOwner, m_UpdateCount);
        }

        #endregion

        //ｺﾝｽﾄﾗｸﾀ系
        public TBLNodePriceJunction()
        {
            // Gives the object a fresh GUID key and default values, ready for Insert.
            ClearRecord();
        }

        public TBLNodePriceJunction(SqlDataReader inSqlReader)
        {
            // Fills every persisted field from the current row of the reader; the caller must
            // already have advanced the reader with Read.
            SetRecord(inSqlReader) ;
        }


		#region [-レコードセット-] 
		//-レコードセット系
		    private string InsertSQL()
		    {
		        // CreateTime and UpdateTime are set to the same instant.
		        m_CreateTime = UTCDateTime.NowDateTime ;
                m_UpdateTime.DateTime = m_CreateTime.DateTime;
		        // The values must stay in the same order as the column list; m_UpdateCount is
		        // written as it stands, which is 0 for an object from ClearRecord.
		        return "insert into S21T (S21000,S21001,S21003,S21101,S21102,S21901,S21902,S21903) values (" 
                	+ DBControl.SetDBString(m_NodePriceJunctionID) + ","
                	+ DBControl.SetDBString(m_NodeID) + ","
                	+ DBControl.SetDBString(Information) + ","
                	+ DBControl.SetDBUTCDateTime(m_ServiceStartTime) + ","
                	+ DBControl.SetDBUTCDateTime(m_ServiceEndTime) + ","
                	+ DBControl.SetDBUTCDateTime(m_CreateTime) + ","
                	+ DBControl.SetDBUTCDateTime(m_UpdateTime) + ","
                	+ DBControl.SetDBInt(m_UpdateCount)
                	+ ")";
        	}

		    /// <summary>
		    /// Both builds the statement and advances the object's state: the counter is
		    /// incremented and UpdateTime is stamped before the text is produced.
		    /// </summary>
		    private string UpdateSQL(int inUpCount)
		    {
		        // Example: inUpCount 3 and m_UpdateCount 3 produce "S21903=4 ... and S21903 = 3",
		        // so the row moves from 3 to 4 only if it still holds 3.
		        m_UpdateCount ++;
                m_UpdateTime = UTCDateTime.NowDateTime;
		        return "UPDATE S21T SET "
                 + "S21001=" + DBControl.SetDBString(m_NodeID) + ","
                 + "S21003=" + DBControl.SetDBString(Information) + ","
                 + "S21101=" + DBControl.SetDBUTCDateTime(m_ServiceStartTime) + ","
                 + "S21102=" + DBControl.SetDBUTCDateTime(m_ServiceEndTime) + ","
                 + "S21901=" + DBControl.SetDBUTCDateTime(m_CreateTime) + ","
                 + "S21902=" + DBControl.SetDBUTCDateTime(m_UpdateTime) + ","
                 + "S21903=" + DBControl.SetDBInt(m_UpdateCount) + " WHERE S21000 = " + DBControl.SetDBString(m_NodePriceJunctionID) + "" 
                 + " and " + "   S21903 = " + DBControl.SetDBInt(inUpCount) + "";
            }

		    /// <summary>
		    /// Produces the defaults for a brand-new record; the key is not empty, because a new
		    /// GUID is generated here.
		    /// </summary>
		    private void ClearRecord()
        	{
                m_NodePriceJunctionID = GUID.GetGUID();   //新規
                m_NodeID = String.Empty;
                m_StatisticsLimitDays = 0;
                m_EndpointWatchMaxNumber = 0;
                m_AllowAPIWatch = false;
                AllowAgentResource = true;
                AllowAgentProcess = true;
                AllowAgentLog = true;
                // Reads EndpointWatchMaxNumber after it has been zeroed above, so all three watch
                // limits start at 0; moving these lines earlier would change that.
                PingWatchMaxNumber = EndpointWatchMaxNumber ;
                HttpWatchMaxNumber = EndpointWatchMaxNumber ;
                TCPPortWatchMaxNumber = m_EndpointWatchMaxNumber ;
                AllowPhoneCall = true;
                // MinDateTime to MaxDateTime leaves the service window open on both sides.
                m_ServiceStartTime = UTCDateTime.MinDateTime;
                m_ServiceEndTime = UTCDateTime.MaxDateTime;
                // Initial values remain until InsertSQL stamps real times.
                m_CreateTime = UTCDateTime.InitialDateTime ;
                m_UpdateTime = UTCDateTime.InitialDateTime ;
                m_UpdateCount = 0 ;
           	}

		    private void SetRecord(SqlDataReader inSqlReader)
		    {
                m_NodePriceJunctionID = DBControl.GetDBString(inSqlReader["S21000"]);
                m_NodeID = DBControl.GetDBString(inSqlReader["S21001"]);
                // Assigning this runs the Information setter, which unpacks the watch settings or,
                // for an empty value, applies the defaults.
                Information = DBControl.GetDBString(inSqlReader["S21003"]);
                m_ServiceStartTime = DBControl.GetDBUTCDateTime(inSqlReader["S21101"]);
                m_ServiceEndTime = DBControl.GetDBUTCDateTime(inSqlReader["S21102"]);
                m_CreateTime = DBControl.GetDBUTCDateTime(inSqlReader["S21901"]);
                m_UpdateTime = DBControl.GetDBUTCDateTime(inSqlReader["S21902"]);
                m_UpdateCount = DBControl.GetDBInt(inSqlReader["S21903"]);
            }
        
		//-PublicProperty：DB変更対象フィールドはget付(ReadOnly)
		    public string NodePriceJunctionID
		    {
        		// Read-only; it is assigned only by ClearRecord from a new GUID or by SetRecord
        		// from S21000, and every WHERE clause uses it.
        		get { return m_NodePriceJunctionID; } 
        	}

		    public string NodeID
		    {
        		get { return m_NodeID; } 
        		set { m_NodeID = value; } 
        	}

            /// <summary>
            /// Packs the settings into column S21003 and unpacks them again; slot 0 is always
            /// empty, and bool.ToString produces "True" or "False", which bool.Parse reads back.
            /// </summary>
            private string Information
            {
                get
                {
                    return new BSTRX(11)
                                    { 
                                        [0] = String.Empty,
                                        [1] = m_StatisticsLimitDays.ToString(),
                                        [2] = m_EndpointWatchMaxNumber.ToString(),
                                        [3] = m_AllowAPIWatch.ToString(),
                                        [4] = AllowAgentResource.ToString(),
                                        [5] = AllowAgentProcess.ToString(),
                                        [6] = AllowAgentLog.ToString(),
                                        [7] = PingWatchMaxNumber.ToString(),
                                        [8] = HttpWatchMaxNumber.ToString(),
                                        [9] = TCPPortWatchMaxNumber.ToString(),
                                        [10] = AllowPhoneCall.ToString()
                                    }
                                    .Base64Extension;
                }

                set
                {
                    // An empty column value gives the same defaults as ClearRecord, with the three
                    // watch limits taking the zeroed EndpointWatchMaxNumber.
                    if (value.Length == 0)
                    {
                        m_StatisticsLimitDays = 0;
                        m_EndpointWatchMaxNumber = 0;
                        m_AllowAPIWatch = false;
                        AllowAgentResource = true;
                        AllowAgentProcess = true;
                        AllowAgentLog = true;
                        PingWatchMaxNumber = EndpointWatchMaxNumber;
                        HttpWatchMaxNumber = EndpointWatchMaxNumber;
                        TCPPortWatchMaxNumber = m_EndpointWatchMaxNumber;
                        AllowPhoneCall = true;
                    }
                    else
                    {
                        // int.Parse and bool.Parse raise FormatException on an item that does not
                        // parse.
                        BSTRX tWrkBSTRX = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                        m_StatisticsLimitDays = int.Parse(tWrkBSTRX[1]);
                        m_EndpointWatchMaxNumber = int.Parse(tWrkBSTRX[2]);
                        m_AllowAPIWatch = bool.Parse(tWrkBSTRX[3]);

                        // A string with four or fewer items carries only the first three settings.
                        // Example: items "", "30", "5", "True" give StatisticsLimitDays 30,
                        // EndpointWatchMaxNumber 5, AllowAPIWatch true, Ping, Http and TCP limits
                        // of 5, and the remaining flags true.
                        if (tWrkBSTRX.Items.Length > 4)
                        {
                            AllowAgentResource = bool.Parse(tWrkBSTRX[4]);
                            AllowAgentProcess = bool.Parse(tWrkBSTRX[5]);
                            AllowAgentLog = bool.Parse(tWrkBSTRX[6]);
                            PingWatchMaxNumber = int.Parse(tWrkBSTRX[7]);
                            HttpWatchMaxNumber = int.Parse(tWrkBSTRX[8]);
                            TCPPortWatchMaxNumber = int.Parse(tWrkBSTRX[9]);
                            AllowPhoneCall = bool.Parse(tWrkBSTRX[10]);
                        }
                        else
                        {
                            AllowAgentResource = true;
                            AllowAgentProcess = true;
                            AllowAgentLog = true;
                            PingWatchMaxNumber = EndpointWatchMaxNumber;
                            HttpWatchMaxNumber = EndpointWatchMaxNumber;
                            TCPPortWatchMaxNumber = m_EndpointWatchMaxNumber;
                            AllowPhoneCall = true;
                        }
                    }
                }
            }
        
		    /// <summary>
		    /// Persisted as item 1 of Information, not as a column of its own.
		    /// </summary>
		    public int StatisticsLimitDays
		    {
        		get { return m_StatisticsLimitDays; } 
        		set { m_StatisticsLimitDays = value; } 
        	}

		    /// <summary>
		    /// Changing this later does not update the Ping, Http and TCP limits; those copy it
		    /// only when defaults are applied.
		    /// </summary>
		    public int EndpointWatchMaxNumber
		    {
        		get { return m_EndpointWatchMaxNumber; } 
        		set { m_EndpointWatchMaxNumber = value; } 
        	}

		    public bool AllowAPIWatch
		    {
        		get { return m_AllowAPIWatch; } 
        		set { m_AllowAPIWatch = value; } 
        	}

            /// <summary>
            /// This property and the six auto-properties below have no backing field or column;
            /// they are persisted only as items 4 to 10 of Information.
            /// </summary>
            public bool AllowAgentResource
            {
                get;
                set;
            }

            public bool AllowAgentProcess
            {
                get;
                set;
            }

            public bool AllowAgentLog
            {
                get;
                set;
            }

            public int PingWatchMaxNumber
            {
                get;
                set;
            }

            public int HttpWatchMaxNumber
            {
                get;
                set;
            }

            public int TCPPortWatchMaxNumber
            {
                get;
                set;
            }

            public bool AllowPhoneCall
            {
                get;
                set;
            }

		    /// <summary>
		    /// Column S21101; written by both Insert and Update.
		    /// </summary>
		    public UTCDateTime ServiceStartTime
		    {
        		get { return m_ServiceStartTime; } 
        		set { m_ServiceStartTime = value; } 
        	}

		    public UTCDateTime ServiceEndTime
		    {
        		get { return m_ServiceEndTime; } 
        		set { m_ServiceEndTime = value; } 
        	}

		    /// <summary>
		    /// Read-only; it is set only by InsertSQL or from column S21901 of a loaded row.
		    /// </summary>
		    public UTCDateTime CreateTime
		    {
        		get { return m_CreateTime; } 
        	}

		    public UTCDateTime UpdateTime
		    {
        		get { return m_UpdateTime; } 
        	}

		    /// <summary>
		    /// The value that the Update and Delete overloads without a count compare against
		    /// S21903.
		    /// </summary>
		    public int UpdateCount
		    {
        		get { return m_UpdateCount; } 
        	}

		#endregion


        #region [-ページコントロール-] 

        public static TBLNodePriceJunction[] GetTBLNodePriceJunctionPage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return GetTBLNodePriceJunctionPage(inSelect, inRowNumber, inOffset, inUCSDBConnectOwner, TBLBaseOwner.CommandTimeout);
        }

        public static TBLNodePriceJunction[] GetTBLNodePriceJunctionPage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            List<TBLNodePriceJunction> lst = new List<TBLNodePriceJunction>();
            // PageControl.GetPageControlSelectString rewrites inSelect with inRowNumber and
            // inOffset before it runs, and the columns must be the same as those
            // GetTBLNodePriceJunctions needs.
            using (SqlCommand cmd = GetSQLCommand(PageControl.GetPageControlSelectString(inSelect, inRowNumber, inOffset), inUCSDBConnectOwner, inCommandTimeout))
            {
                using (SqlDataReader sdr = cmd.ExecuteReader())
                {
                    while (sdr.Read())
                    {
                        lst.Add(new TBLNodePriceJunction(sdr));
                        sdr.NextResult();
                    }
                }
            }
            return lst.ToArray();
        }
        #endregion


    }
}
