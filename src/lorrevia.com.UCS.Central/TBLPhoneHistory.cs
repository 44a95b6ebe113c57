/*
 * Maps rows of table D02T to phone-call history records and carries the matching load, insert,
 * update and delete commands. Static loaders build a command through the base class, read each row
 * through the reader constructor and SetRecord, and return objects. Writes run inside a caller's
 * transaction and check that exactly one row changed. UpdateCount acts as a version number: update
 * and delete match on it, and a successful update raises it. Several caller-visible fields are
 * packed into the single Information column and unpacked again on load.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace lorrevia.com.UCS.Central
{
	public class TBLPhoneHistory : TBLBaseOwner
	{
		private const string c_UniqueSelect = "Select * From D02T Where D02000 = {0}";
		/// <summary>
		/// The UPDLOCK hint keeps the selected row locked until the surrounding transaction ends,
		/// so only the transaction-based overloads use this query.
		/// </summary>
		private const string c_UniqueSelectLock = "Select * From D02T with (UPDLOCK) Where D02000 = {0}";

		public static TBLPhoneHistory[] GetTBLPhoneHistorys(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
		{
			return doGetTBLPhoneHistorys(GetSQLCommand(inSelect, inUCSDBConnectOwner));
		}

		public static TBLPhoneHistory[] GetTBLPhoneHistorys(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
		{
			return doGetTBLPhoneHistorys(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
		}

		public static TBLPhoneHistory[] GetTBLPhoneHistorys(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			return doGetTBLPhoneHistorys(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
		}

		public static TBLPhoneHistory[] GetTBLPhoneHistorys(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			return doGetTBLPhoneHistorys(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
		}

		/// <summary>
		/// Runs the query, builds one object per row, and disposes both the command and the reader;
		/// a query with no rows yields an empty array, not null.
		/// </summary>
		private static TBLPhoneHistory[] doGetTBLPhoneHistorys(SqlCommand incmd)
		{
			List<TBLPhoneHistory> ltblphonehistory = new List<TBLPhoneHistory>();
			using (incmd)
			using (SqlDataReader dr = incmd.ExecuteReader())
			{
				while (dr.Read())
				{
					TBLPhoneHistory tblphonehistory = new TBLPhoneHistory(dr);
					ltblphonehistory.Add(tblphonehistory);
				}
			}
			return ltblphonehistory.ToArray();
		}

		public static TBLPhoneHistory GetTBLPhoneHistory(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
		}

		public static TBLPhoneHistory GetTBLPhoneHistory(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
		}

		public static TBLPhoneHistory GetTBLPhoneHistory(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}

		public static TBLPhoneHistory GetTBLPhoneHistory(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelect, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}

		public static TBLPhoneHistory GetTBLPhoneHistoryWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelectLock, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}

		public static TBLPhoneHistory GetTBLPhoneHistoryWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLPhoneHistory(GetSQLCommand(string.Format(c_UniqueSelectLock, DBControl.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}

		/// <summary>
		/// Returns null when the key matches no row; if several rows match, only the first is
		/// turned into an object.
		/// </summary>
		private static TBLPhoneHistory doGetTBLPhoneHistory(SqlCommand incmd)
		{
			using (incmd)
			using (SqlDataReader dr = incmd.ExecuteReader())
			{
				if (!dr.HasRows)
				{
					return null;
				}
				if (!dr.Read())
				{
					return null;
				}
				return new TBLPhoneHistory(dr);
			}
		}

		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			Insert(inUCSDBTransactionOwner, CommandTimeout);
		}

		/// <summary>
		/// InsertSQL stamps CreateTime and UpdateTime with the current time before the command
		/// runs, and any row count other than one raises SQLNonQueryException.
		/// </summary>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int oInsCount = cmd.ExecuteNonQuery();
				if (oInsCount != 1)
				{
					throw new SQLNonQueryException("Insert Error : UpCount=" + oInsCount.ToString());
				}
			}
		}

		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
		}

		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}

		/// <summary>
		/// Optimistic concurrency: UpdateSQL raises UpdateCount and sets UpdateTime before the
		/// command runs, and the WHERE clause matches the row only if its stored count equals
		/// inUpCount. For example, with UpdateCount 3 the row is written with D02903 = 4 only where
		/// D02903 is still 3; if another writer already moved it to 4, no row changes and the
		/// exception is thrown.
		/// </summary>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// Saved before UpdateSQL changes them, so a failed update leaves the object as it was
			// and the caller can retry with the old count.
			int oOldUpdateCnt = UpdateCount;
			UTCDateTime oOldUpdateTm = new UTCDateTime(UpdateTime.DateTime);
			try
			{
				using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
				{
					int oUpdCount = cmd.ExecuteNonQuery();
					if (oUpdCount != 1)
					{
						UpdateCount = oOldUpdateCnt;
						UpdateTime = oOldUpdateTm;
						throw new SQLNonQueryException("Update Error : UpCount=" + oUpdCount.ToString());
					}
				}
			}
			catch
			{
				UpdateCount = oOldUpdateCnt;
				UpdateTime = oOldUpdateTm;
				throw;
			}
		}

		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			Delete(inUCSDBTransactionOwner, UpdateCount);
		}

		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}

		/// <summary>
		/// Deletes only when the stored D02903 equals inUpCount; a stale count deletes nothing and
		/// raises the exception, while the object's own fields are left unchanged.
		/// </summary>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			using (SqlCommand cmd = GetSQLCommand("Delete from D02T where D02000 = " + DBControl.SetDBString(PhoneHistoryID)
				+ " and D02903 = " + DBControl.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int oDelCount = cmd.ExecuteNonQuery();
				if (oDelCount != 1)
				{
					throw new SQLNonQueryException("Delete Error : UpCount=" + oDelCount.ToString());
				}
			}
		}

		public TBLPhoneHistory()
		{
			ClearRecord();
		}

		public TBLPhoneHistory(SqlDataReader inSqlReader)
		{
			SetRecord(inSqlReader);
		}

		/// <summary>
		/// Sets both timestamps to the same moment, while UpdateCount keeps its current value, 0
		/// for an object built by ClearRecord.
		/// </summary>
		private string InsertSQL()
		{
			CreateTime = UTCDateTime.NowDateTime;
			// Sets the moment on the existing UpdateTime object rather than assigning a new
			// instance.
			UpdateTime.DateTime = CreateTime.DateTime;

			return "insert into D02T (D02000,D02001,D02002,D02003,D02101,D02201,D02901,D02902,D02903) values ("
				+ DBControl.SetDBString(PhoneHistoryID)
				+ "," + DBControl.SetDBString(PhoneIncidentID)
				+ "," + DBControl.SetDBInt((int)PhoneCallStatus)
				+ "," + DBControl.SetDBUTCDateTime(StatusUpdateTime)
				+ "," + DBControl.SetDBString(Information)
				+ "," + DBControl.SetDBString_Null(TwilioSID)
				+ "," + DBControl.SetDBUTCDateTime(CreateTime)
				+ "," + DBControl.SetDBUTCDateTime(UpdateTime)
				+ "," + DBControl.SetDBInt(UpdateCount)
				+ ")";
		}

		/// <summary>
		/// Must be called only from Update, since it changes UpdateCount and UpdateTime as a side
		/// effect; Update depends on that and undoes it on failure.
		/// </summary>
		private string UpdateSQL(int inUpCount)
		{
			UpdateCount += 1;
			UpdateTime = UTCDateTime.NowDateTime;

			return "UPDATE D02T SET D02001=" + DBControl.SetDBString(PhoneIncidentID)
				+ ",D02002=" + DBControl.SetDBInt((int)PhoneCallStatus)
				+ ",D02003=" + DBControl.SetDBUTCDateTime(StatusUpdateTime)
				+ ",D02101=" + DBControl.SetDBString(Information)
				+ ",D02201=" + DBControl.SetDBString_Null(TwilioSID)
				+ ",D02901=" + DBControl.SetDBUTCDateTime(CreateTime)
				+ ",D02902=" + DBControl.SetDBUTCDateTime(UpdateTime)
				+ ",D02903=" + DBControl.SetDBInt(UpdateCount)
				+ " WHERE D02000 = " + DBControl.SetDBString(PhoneHistoryID)
				+ " and   D02903 = " + DBControl.SetDBInt(inUpCount);
		}

		/// <summary>
		/// A new record gets a fresh GUID as its key; StatusUpdateTime starts at the maximum date,
		/// and the zero UpdateCount is the version the first update must match.
		/// </summary>
		private void ClearRecord()
		{
			PhoneHistoryID = GUID.GetGUID();
			PhoneIncidentID = string.Empty;
			PhoneCallStatus = PhoneCallStatusCode.InProgress;
			StatusUpdateTime = UTCDateTime.MaxDateTime;
			Information = string.Empty;
			TwilioSID = string.Empty;
			CreateTime = UTCDateTime.InitialDateTime;
			UpdateTime = UTCDateTime.InitialDateTime;
			UpdateCount = 0;
		}

		private void SetRecord(SqlDataReader inSqlReader)
		{
			// Information (D02101) is applied before TwilioSID is read, because its setter also
			// writes TwilioSID; the value read from D02201 then replaces it.
			PhoneHistoryID = DBControl.GetDBString(inSqlReader["D02000"]);
			PhoneIncidentID = DBControl.GetDBString(inSqlReader["D02001"]);
			// The status column is read as a string and parsed, so a non-numeric value throws
			// FormatException.
			PhoneCallStatus = (PhoneCallStatusCode)int.Parse(DBControl.GetDBString(inSqlReader["D02002"]));
			StatusUpdateTime = DBControl.GetDBUTCDateTime(inSqlReader["D02003"]);
			Information = DBControl.GetDBString(inSqlReader["D02101"]);
			// The second argument is the TwilioSID value the Information setter has just assigned.
			TwilioSID = DBControl.GetDBString_Null(inSqlReader["D02201"], TwilioSID);
			CreateTime = DBControl.GetDBUTCDateTime(inSqlReader["D02901"]);
			UpdateTime = DBControl.GetDBUTCDateTime(inSqlReader["D02902"]);
			UpdateCount = DBControl.GetDBInt(inSqlReader["D02903"]);
		}

		public string PhoneHistoryID { get; private set; }
		public string PhoneIncidentID { get; set; }
		public PhoneCallStatusCode PhoneCallStatus { get; set; }
		/// <summary>
		/// True only for Completed; InProgress and any other status give false here and in
		/// StatusError.
		/// </summary>
		public bool StatusComplete
		{
			get
			{
				if (PhoneCallStatus == PhoneCallStatusCode.Completed) { return true; }
				return false;
			}
		}
		/// <summary>
		/// True for the four end states that mean the call did not go through: Canceled, Busy,
		/// NoAnswer and Failed.
		/// </summary>
		public bool StatusError
		{
			get
			{
				if (PhoneCallStatus == PhoneCallStatusCode.Canceled) { return true; }
				if (PhoneCallStatus == PhoneCallStatusCode.Busy) { return true; }
				if (PhoneCallStatus == PhoneCallStatusCode.NoAnswer) { return true; }
				if (PhoneCallStatus == PhoneCallStatusCode.Failed) { return true; }
				return false;
			}
		}
		public UTCDateTime StatusUpdateTime { get; set; }
		/// <summary>
		/// Packs ten fields into one Base64Extension string for column D02101; the getter and
		/// setter rely on the same slot order, so any change must be made on both sides.
		/// </summary>
		private string Information
		{
			get
			{
				// Slot 6 is always written empty; TwilioSID is stored in its own column instead.
				return (new BSTRX(10)
				{
					[0] = this.MyIndex.ToString(),
					[1] = this.UserID,
					[2] = this.UserCD,
					[3] = this.UserName,
					[4] = this.PhoneNumber,
					[5] = this.CallTimeoutSeconds.ToString(),
					[6] = string.Empty,
					[7] = this.PhoneStartTime.SaveDateTimeWithMillisec,
					[8] = this.PhoneEndTime.SaveDateTimeWithMillisec,
					[9] = this.PhoneDurationSeconds.ToString()
				}).Base64Extension;
			}
			set
			{
				// An empty value yields zero items, and every packed field, TwilioSID included, is
				// then reset to its default.
				BSTRX work = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
				if (work.Items.Length == 0)
				{
					this.MyIndex = 0;
					this.UserID = string.Empty;
					this.UserCD = string.Empty;
					this.UserName = string.Empty;
					this.PhoneNumber = string.Empty;
					this.CallTimeoutSeconds = 0;
					this.TwilioSID = string.Empty;
					this.PhoneStartTime = UTCDateTime.InitialDateTime;
					this.PhoneEndTime = UTCDateTime.InitialDateTime;
					this.PhoneDurationSeconds = 0.0F;
				}
				else
				{
					// Slots 0, 5 and 9 are parsed as numbers, so a malformed stored string throws
					// here and the record fails to load.
					this.MyIndex = int.Parse(work[0]);
					this.UserID = work[1];
					this.UserCD = work[2];
					this.UserName = work[3];
					this.PhoneNumber = work[4];
					this.CallTimeoutSeconds = int.Parse(work[5]);
					// This reads slot 6, which the getter writes as empty, so TwilioSID is empty
					// at this point until SetRecord assigns it from its own column.
					this.TwilioSID = work[6];
					this.PhoneStartTime = new UTCDateTime(work[7]);
					this.PhoneEndTime = new UTCDateTime(work[8]);
					this.PhoneDurationSeconds = float.Parse(work[9]);
				}
			}
		}
		public string TwilioSID { get; set; }
		public UTCDateTime CreateTime { get; private set; }
		public UTCDateTime UpdateTime { get; private set; }
		/// <summary>
		/// Version number for optimistic concurrency; it is changed only by loading, by UpdateSQL
		/// and by the rollback in Update.
		/// </summary>
		public int UpdateCount { get; private set; }
		public int MyIndex { get; set; }
		public string UserID { get; set; }
		public string UserCD { get; set; }
		public string UserName { get; set; }
		public string PhoneNumber { get; set; }
		/// <summary>
		/// Returns PhoneNumber unchanged.
		/// </summary>
		public string EditPhoneNumber()
		{
			return this.PhoneNumber;
		}
		public int CallTimeoutSeconds { get; set; }
		public UTCDateTime PhoneStartTime { get; set; }
		public UTCDateTime PhoneEndTime { get; set; }
		public float PhoneDurationSeconds { get; set; }
	}
}
