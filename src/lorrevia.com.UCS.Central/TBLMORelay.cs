/*
 * Maps rows of table Z41T to TBLMORelay objects and writes them back. The static GetTBLMORelays
 * and GetTBLMORelay overloads build a SqlCommand through the base GetSQLCommand, for either a
 * connection or a transaction, and fill instances from the reader through SetRecord. The instance
 * Insert, Update and Delete methods build SQL text from the properties, run it, and throw
 * SQLNonQueryException unless exactly one row is affected. Z41903 holds UpdateCount and acts as a
 * row version: Update and Delete only match the row when its stored count equals the count passed
 * in. Update raises the in-memory count and time before it runs and restores them if the statement
 * fails.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// One row of Z41T, where Z41000 holds MOKeyword, the key used by every single-row select,
	/// update and delete.
	/// </summary>
	public class TBLMORelay : TBLBaseCommon
	{
		#region パブリック static メソッド

		/// <summary>
		/// inSelect is run unchanged as the full SQL text; each row it returns becomes one
		/// instance, and a query with no rows gives an empty array.
		/// </summary>
		public static TBLMORelay[] GetTBLMORelays(string inSelect, UCSDBConnectCommon inUCSDBConnectCommon)
		{
			return doGetTBLMORelays(GetSQLCommand(inSelect, inUCSDBConnectCommon));
		}

		public static TBLMORelay[] GetTBLMORelays(string inSelect, UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
		{
			return doGetTBLMORelays(GetSQLCommand(inSelect, inUCSDBConnectCommon, inCommandTimeout));
		}

		public static TBLMORelay[] GetTBLMORelays(string inSelect, UCSDBTransactionCommon inUCSDBTransactionCommon)
		{
			return doGetTBLMORelays(GetSQLCommand(inSelect, inUCSDBTransactionCommon));
		}

		public static TBLMORelay[] GetTBLMORelays(string inSelect, UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
		{
			return doGetTBLMORelays(GetSQLCommand(inSelect, inUCSDBTransactionCommon, inCommandTimeout));
		}

		/// <summary>
		/// Takes ownership of incmd: the using block disposes the command once the reader is
		/// drained, so each call needs a fresh command.
		/// </summary>
		private static TBLMORelay[] doGetTBLMORelays(SqlCommand incmd)
		{
			List<TBLMORelay> recordsList = new List<TBLMORelay>();
			using (incmd)
			using (SqlDataReader sqlReader = incmd.ExecuteReader())
			{
				while(sqlReader.Read())
				{
					TBLMORelay record = new TBLMORelay(sqlReader);
					recordsList.Add(record);
				}
			}
			
			return recordsList.ToArray();
		}

		/// <summary>
		/// {0} is filled with the output of DBTableSQLBase.SetDBString(inPrimaryKey); the template
		/// adds nothing around it, so that output is placed in the SQL as it stands.
		/// </summary>
		private const string c_UniqueSelect = "Select * From Z41T Where Z41000 = {0}";

		public static TBLMORelay GetTBLMORelay(UCSDBConnectCommon inUCSDBConnectCommon,string inPrimaryKey)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectCommon));
		}

		public static TBLMORelay GetTBLMORelay(UCSDBConnectCommon inUCSDBConnectCommon,string inPrimaryKey,int inCommandTimeout)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectCommon, inCommandTimeout));
		}

		public static TBLMORelay GetTBLMORelay(UCSDBTransactionCommon inUCSDBTransactionCommon,string inPrimaryKey)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon));
		}

		public static TBLMORelay GetTBLMORelay(UCSDBTransactionCommon inUCSDBTransactionCommon,string inPrimaryKey,int inCommandTimeout)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon, inCommandTimeout));
		}

		/// <summary>
		/// Returns null when the query yields no row; otherwise it builds an instance from the
		/// first row only and ignores any further rows. Like doGetTBLMORelays, it disposes the
		/// command it is given.
		/// </summary>
		private static TBLMORelay doGetTBLMORelay(SqlCommand incmd)
		{
			using (incmd)
			using (SqlDataReader sqlReader = incmd.ExecuteReader())
			{
				if (sqlReader.HasRows == false)
				{
					return null;
				}
				else
				{
					if(sqlReader.Read() == false)
					{
						return null;
					}
					else
					{
						return new TBLMORelay(sqlReader);
					}
				}
			}
		}

		/// <summary>
		/// UPDLOCK makes SQL Server hold an update lock on the matched row until the transaction
		/// ends. Another caller asking for the same lock waits, so a read followed by Update in one
		/// transaction sees no change to Z41903 in between; only the transaction overloads use this
		/// query.
		/// </summary>
		private const string c_UniqueSelectLock = "Select * From Z41T with (UPDLOCK) Where Z41000 = {0}";
		public static TBLMORelay GetTBLMORelayWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon,string inPrimaryKey)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon));
		}

		public static TBLMORelay GetTBLMORelayWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon,string inPrimaryKey,int inCommandTimeout)
		{
			return doGetTBLMORelay(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon, inCommandTimeout));
		}
		#endregion

		#region パブリック メソッド

		public string MOKeyword { get; set; }

		/// <summary>
		/// Cache of the ID looked up from OwnerCD; null means it has not been looked up yet.
		/// </summary>
		private string m_OwnerID;
		public string OwnerID
		{
			get
			{
				// The lookup runs on first read; if GetID returns null, it runs again on the next
				// read.
				if(m_OwnerID == null)
				{
					m_OwnerID = Code_OwnerCD.GetID(OwnerCD);
				}
				return m_OwnerID;
			}
		}
		private string m_OwnerCD;
		public string OwnerCD
		{
			get { return m_OwnerCD; }
			// Clearing the cache makes the next OwnerID read look up the ID for the new code.
			set { m_OwnerCD = value; m_OwnerID = null; }
		}
		public string NodeID { get; set; }
		public UTCDateTime CreateTime { get; private set; }
		public UTCDateTime UpdateTime { get; private set; }
		/// <summary>
		/// Row version stored in Z41903. SetRecord sets it, UpdateSQL raises it, and a failed
		/// Update restores it; Insert writes it as it stands, which is 0 for a new instance.
		/// </summary>
		public int UpdateCount { get; private set; }

		public void Insert(UCSDBConnectCommon inUCSDBConnectCommon)
		{
			Insert(inUCSDBConnectCommon, CommandTimeout);
		}

		public void Insert(UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
		{
			using(SqlCommand cmdInsert = GetSQLCommand(InsertSQL(), inUCSDBConnectCommon, inCommandTimeout))
			{
				int upCount = cmdInsert.ExecuteNonQuery();
				// Any count other than one is treated as a failure, and CreateTime and UpdateTime
				// keep the values InsertSQL gave them.
				if(upCount == 1)
				{
					return;
				}
				else
				{
					throw new SQLNonQueryException("Insert Error : UpCount=" + upCount.ToString());
				}
			}
		}


		public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon)
		{
			Insert(inUCSDBTransactionCommon, CommandTimeout);
		}

		public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
		{
			using(SqlCommand cmdInsert = GetSQLCommand(InsertSQL(), inUCSDBTransactionCommon, inCommandTimeout))
			{
				int upCount = cmdInsert.ExecuteNonQuery();
				if(upCount == 1)
				{
					return;
				}
				else
				{
					throw new SQLNonQueryException("Insert Error : UpCount=" + upCount.ToString());
				}
			}
		}

		public void Update(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount)
		{
			Update(inUCSDBConnectCommon, inUpCount, CommandTimeout);
		}
		public void Update(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount, int inCommandTimeout)
		{
			// Saved before UpdateSQL changes them. UpdateTime is copied into a new UTCDateTime
			// because its DateTime can be changed in place, as InsertSQL does, and the restore
			// needs a separate value.
			int currentCount = UpdateCount;
			UTCDateTime currentTime = new UTCDateTime(UpdateTime.DateTime);
			try
			{
				using (SqlCommand cmdUpdate = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBConnectCommon, inCommandTimeout))
				{
					// Zero rows means no row had key MOKeyword with Z41903 equal to inUpCount. For
					// example, a record read with UpdateCount 3 sends SET Z41903=4 WHERE Z41903=3;
					// if another writer already moved the row to 4, nothing matches, UpdateCount
					// goes back to 3 and the exception is raised.
					int upCount = cmdUpdate.ExecuteNonQuery();
					if (upCount == 1)
					{
						return;
					}
					else
					{
						UpdateCount = currentCount;
						UpdateTime = currentTime;
						throw new SQLNonQueryException("Update Error : UpCount=" + upCount.ToString());
					}
				}
			}
			catch
			{
				UpdateCount = currentCount;
				UpdateTime = currentTime;
				throw;
			}
		}

		/// <summary>
		/// Uses the current UpdateCount as the expected stored version, that is, the count from the
		/// last read or the last successful Update.
		/// </summary>
		public void Update(UCSDBConnectCommon inUCSDBConnectCommon)
		{
			Update(inUCSDBConnectCommon, UpdateCount);
		}

		public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
		{
			Update(inUCSDBTransactionCommon, inUpCount, CommandTimeout);
		}

		public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount, int inCommandTimeout)
		{
			int currentCount = UpdateCount;
			UTCDateTime currentTime = new UTCDateTime(UpdateTime.DateTime);
			try
			{
				using (SqlCommand cmdUpdate = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionCommon, inCommandTimeout))
				{
					int upCount = cmdUpdate.ExecuteNonQuery();
					if (upCount == 1)
					{
						return;
					}
					else
					{
						UpdateCount = currentCount;
						UpdateTime = currentTime;
						throw new SQLNonQueryException("Update Error : UpCount=" + upCount.ToString());
					}
				}
			}
			catch
			{
				UpdateCount = currentCount;
				UpdateTime = currentTime;
				throw;
			}
		}

		public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon)
		{
			// As with the connection overload, the stored count is expected to equal UpdateCount.
			Update(inUCSDBTransactionCommon, UpdateCount, CommandTimeout);
		}

		public void Delete(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount)
		{
			Delete(inUCSDBConnectCommon, inUpCount, CommandTimeout);
		}

		public void Delete(UCSDBConnectCommon inUCSDBConnectCommon, int inUpCount, int inCommandTimeout)
		{
			// Deletes only when both the key and the version match; a stale inUpCount affects zero
			// rows and throws. The object's properties are not changed in either case.
			using (SqlCommand cmdDelete = GetSQLCommand("Delete from Z41T where Z41000 = " + DBTableSQLBase.SetDBString(MOKeyword) + " and Z41903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBConnectCommon, inCommandTimeout))
			{
				int upCount = cmdDelete.ExecuteNonQuery();
				if (upCount == 1)
				{
					return;
				}
				else
				{
					throw new SQLNonQueryException("Delete Error : UpCount=" + upCount.ToString());
				}
			}
		}

		/// <summary>
		/// Expects the stored version to equal the current UpdateCount.
		/// </summary>
		public void Delete(UCSDBConnectCommon inUCSDBConnectCommon)
		{
			Delete(inUCSDBConnectCommon, UpdateCount);
		}

		public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
		{
			Delete(inUCSDBTransactionCommon, inUpCount, CommandTimeout);
		}

		public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount, int inCommandTimeout)
		{
			using (SqlCommand cmdDelete = GetSQLCommand("Delete from Z41T where Z41000 = " + DBTableSQLBase.SetDBString(MOKeyword) + " and Z41903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionCommon, inCommandTimeout))
			{
				int upCount = cmdDelete.ExecuteNonQuery();
				if (upCount == 1)
				{
					return;
				}
				else
				{
					throw new SQLNonQueryException("Delete Error : UpCount=" + upCount.ToString());
				}
			}
		}

		public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon)
		{
			Delete(inUCSDBTransactionCommon, UpdateCount);
		}

		#endregion

		#region 初期化

		/// <summary>
		/// A new instance has empty strings, InitialDateTime times and UpdateCount 0, ready for
		/// Insert.
		/// </summary>
		public TBLMORelay()
		{
			ClearRecord();
		}

		/// <summary>
		/// Fills every property from the reader's current row, so the caller must have called Read
		/// first.
		/// </summary>
		public TBLMORelay(SqlDataReader inSqlReader)
		{
			SetRecord(inSqlReader);
		}
		#endregion
		#region プライベート メソッド

		private string InsertSQL()
		{
			// Both times are set here, while the SQL is built, so Z41901 and Z41902 receive the
			// same instant. The second line copies the value into the existing UpdateTime object
			// instead of sharing CreateTime's object.
			CreateTime = UTCDateTime.NowDateTime;
			UpdateTime.DateTime = CreateTime.DateTime;
			return "insert into Z41T (Z41000,Z41101,Z41201,Z41901,Z41902,Z41903) values (" + DBTableSQLBase.SetDBString(MOKeyword) + "," + DBTableSQLBase.SetDBString(OwnerCD) + "," + DBTableSQLBase.SetDBString(NodeID) + "," + DBTableSQLBase.SetDBUTCDateTime(CreateTime) + "," + DBTableSQLBase.SetDBUTCDateTime(UpdateTime) + "," + DBTableSQLBase.SetDBInt(UpdateCount) + ")";
		}

		private string UpdateSQL(int inUpCount)
		{
			// The new count and time are written to the object before the SQL runs, and Update
			// restores them on failure. The SET clause writes the raised count, while the WHERE
			// clause still tests inUpCount.
			UpdateCount += 1;
			UpdateTime = UTCDateTime.NowDateTime;
			return "UPDATE Z41T SET Z41101=" + DBTableSQLBase.SetDBString(OwnerCD) + ",Z41201=" + DBTableSQLBase.SetDBString(NodeID) + ",Z41901=" + DBTableSQLBase.SetDBUTCDateTime(CreateTime) + ",Z41902=" + DBTableSQLBase.SetDBUTCDateTime(UpdateTime) + ",Z41903=" + DBTableSQLBase.SetDBInt(UpdateCount) + " WHERE Z41000 = " + DBTableSQLBase.SetDBString(MOKeyword) + " and   Z41903 = " + DBTableSQLBase.SetDBInt(inUpCount);
		}

		private void ClearRecord()
		{
			MOKeyword = string.Empty;
			OwnerCD = string.Empty;
			NodeID = string.Empty;
			CreateTime = UTCDateTime.InitialDateTime;
			UpdateTime = UTCDateTime.InitialDateTime;
			UpdateCount = 0;
		}

		private void SetRecord(SqlDataReader inSqlReader)
		{
			// Column mapping: Z41000 is the key, Z41101 the owner code, Z41201 the node, Z41901
			// the creation time, Z41902 the update time and Z41903 the update count. InsertSQL and
			// UpdateSQL use the same columns.
			MOKeyword = DBSQLControl.GetDBString(inSqlReader["Z41000"]);
			OwnerCD = DBSQLControl.GetDBString(inSqlReader["Z41101"]);
			NodeID = DBSQLControl.GetDBString(inSqlReader["Z41201"]);
			CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z41901"]);
			UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z41902"]);
			UpdateCount = DBSQLControl.GetDBInt(inSqlReader["Z41903"]);
		}
		#endregion

	}
}
