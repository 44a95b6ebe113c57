/*
 * Maps one row of table C22T to an object and back; the row ties the ID held in C22001 to a user
 * ID and a sequence number. Static readers run a caller's SELECT or a key lookup and build
 * instances through the reader constructor and SetRecord. Insert, Update and Delete write the
 * current object inside a transaction. As in TBLPhoneNotification, C22903 is an update counter:
 * Update and Delete match it against the caller's last-seen count and reject the write if another
 * writer changed it first.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// T_通知電話連絡先マスタの構造体
    /// </summary>
    public class TBLPhoneNotificationLink : TBLBaseOwner
    {
        /// <summary>
        /// inSelect runs unchanged, so its result must include the seven columns SetRecord reads by
        /// name. Every overload ends in doGetTBLPhoneNotificationLinks.
        /// </summary>
        public static TBLPhoneNotificationLink[] GetTBLPhoneNotificationLinks(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return doGetTBLPhoneNotificationLinks(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }
        public static TBLPhoneNotificationLink[] GetTBLPhoneNotificationLinks(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLPhoneNotificationLinks(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }
        public static TBLPhoneNotificationLink[] GetTBLPhoneNotificationLinks(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLPhoneNotificationLinks(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }
        public static TBLPhoneNotificationLink[] GetTBLPhoneNotificationLinks(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLPhoneNotificationLinks(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }
        /// <summary>
        /// Rows keep reader order; an empty result gives an empty array. The command is disposed
        /// once reading ends.
        /// </summary>
        private static TBLPhoneNotificationLink[] doGetTBLPhoneNotificationLinks(SqlCommand incmd)
        {
            List<TBLPhoneNotificationLink> retlist = new List<TBLPhoneNotificationLink>();
            using (incmd)
            using (SqlDataReader sqlReader = incmd.ExecuteReader())
            {
                while (sqlReader.Read())
                {
                    TBLPhoneNotificationLink item = new TBLPhoneNotificationLink(sqlReader);
                    retlist.Add(item);
                }
            }
            return retlist.ToArray();
        }
        /// <summary>
        /// The UPDLOCK form is used only by the WithLock methods and holds the row until the
        /// caller's transaction ends.
        /// </summary>
        private const string c_UniqueSelect = "Select * From C22T Where C22000 = {0}";
        private const string c_UniqueSelectLock = "Select * From C22T with (UPDLOCK) Where C22000 = {0}";
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLink(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLink(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLink(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLink(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLinkWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        public static TBLPhoneNotificationLink GetTBLPhoneNotificationLinkWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            return doGetTBLPhoneNotificationLink(cmd);
        }
        /// <summary>
        /// Gives null when no row has the key, and uses only the first row if more than one is
        /// returned.
        /// </summary>
        private static TBLPhoneNotificationLink doGetTBLPhoneNotificationLink(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader sqlReader = incmd.ExecuteReader())
            {
                if (!sqlReader.HasRows) return null;
                if (!sqlReader.Read()) return null;
                return new TBLPhoneNotificationLink(sqlReader);
            }
        }
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }
        /// <summary>
        /// Anything other than exactly one inserted row raises SQLNonQueryException with the count.
        /// </summary>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int iRet = cmd.ExecuteNonQuery();
                if (iRet == 1) return;

                throw new SQLNonQueryException("Insert Error : UpCount=" + iRet.ToString());
            }
        }
        /// <summary>
        /// CreateTime and UpdateTime get the same current instant before the statement is built.
        /// C22101 receives SequenceNumber as an integer.
        /// </summary>
        private string InsertSQL()
        {
            this.CreateTime = UTCDateTime.NowDateTime;
            this.UpdateTime.DateTime = this.CreateTime.DateTime;

            string strSql
                = "insert into C22T"
                + " (C22000,C22001,C22002,C22101,C22901,C22902,C22903) values ("
                + SetDBString(PhoneNotificationLinkID) + ","
                + SetDBString(PhoneNotificationID) + ","
                + SetDBString(UserID) + ","
                + SetDBInt(SequenceNumber) + ","
                + SetDBUTCDateTime(CreateTime) + ","
                + SetDBUTCDateTime(UpdateTime) + ","
                + SetDBInt(UpdateCount) + ")";
            return strSql;
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Uses the object's current UpdateCount as the expected count in the WHERE clause.
            Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }
        /// <summary>
        /// The count and time are saved before UpdateSQL increments them and are restored on a
        /// count other than 1 or on any exception. Example: a freshly inserted link has UpdateCount
        /// 0, so Update sends C22903=1 WHERE C22903=0 and keeps 1 only if exactly one row changed.
        /// </summary>
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            int iCount = this.UpdateCount;
            UTCDateTime uTime = new UTCDateTime(this.UpdateTime.DateTime);

            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    int iRet = cmd.ExecuteNonQuery();
                    if (iRet != 1)
                    {
                        this.UpdateCount = iCount;
                        this.UpdateTime = uTime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + iRet.ToString());
                    }
                }
            }
            catch
            {
                this.UpdateCount = iCount;
                this.UpdateTime = uTime;
                throw;
            }
        }
        /// <summary>
        /// C22001 and C22002 are rewritten along with the sequence number, so an update can move
        /// the link to another notification ID or user; only the key C22000 stays fixed.
        /// </summary>
        private string UpdateSQL(int inUpCount)
        {
            this.UpdateCount = this.UpdateCount + 1;
            this.UpdateTime = UTCDateTime.NowDateTime;

            string strSql
                = "UPDATE C22T SET "
                + "C22001=" + SetDBString(PhoneNotificationID) + ","
                + "C22002=" + SetDBString(UserID) + ","
                + "C22101=" + SetDBInt(SequenceNumber) + ","
                + "C22901=" + SetDBUTCDateTime(CreateTime) + ","
                + "C22902=" + SetDBUTCDateTime(UpdateTime) + ","
                + "C22903=" + SetDBInt(UpdateCount)
                + " WHERE C22000 = " + SetDBString(PhoneNotificationLinkID)
                + " and   C22903 = " + SetDBInt(inUpCount);
            return strSql;
        }
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Delete(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
        }
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }
        /// <summary>
        /// Removes the row only while C22903 still equals inUpCount; otherwise the count differs
        /// from 1 and SQLNonQueryException is thrown.
        /// </summary>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            string strSql = "Delete from C22T WHERE C22000 = " + SetDBString(PhoneNotificationLinkID)
                + " and C22903 = " + SetDBInt(inUpCount);
            using (SqlCommand cmd = GetSQLCommand(strSql, inUCSDBTransactionOwner, inCommandTimeout))
            {
                int iRet = cmd.ExecuteNonQuery();
                if (iRet == 1) return;

                throw new SQLNonQueryException("Delete Error : UpCount=" + iRet.ToString());
            }
        }
        public TBLPhoneNotificationLink()
        {
            ClearRecord();
        }
        public TBLPhoneNotificationLink(SqlDataReader inSqlReader)
        {
            SetRecord(inSqlReader);
        }
        /// <summary>
        /// Gives a new link ID, empty notification and user IDs and sequence 1; Insert writes those
        /// empty strings unless they are set first.
        /// </summary>
        private void ClearRecord()
        {
            this.PhoneNotificationLinkID = GUID.GetGUID();
            this.PhoneNotificationID = string.Empty;
            this.UserID = string.Empty;
            this.SequenceNumber = 1;

            this.CreateTime = UTCDateTime.InitialDateTime;
            this.UpdateTime = UTCDateTime.InitialDateTime;
            this.UpdateCount = 0;
        }
        /// <summary>
        /// SequenceNumber is read through GetDBString and then int.Parse, so a non-numeric C22101
        /// throws FormatException. The other integer column uses GetDBInt.
        /// </summary>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            this.PhoneNotificationLinkID = DBSQLControl.GetDBString(inSqlReader["C22000"]);
            this.PhoneNotificationID = DBSQLControl.GetDBString(inSqlReader["C22001"]);
            this.UserID = DBSQLControl.GetDBString(inSqlReader["C22002"]);
            this.SequenceNumber = int.Parse(DBSQLControl.GetDBString(inSqlReader["C22101"]));

            this.CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C22901"]);
            this.UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C22902"]);
            this.UpdateCount = DBSQLControl.GetDBInt(inSqlReader["C22903"]);
        }
        /// <summary>電話通知連絡先ID</summary>
        public string PhoneNotificationLinkID { get; private set; }
        /// <summary>電話通知ID</summary>
        public string PhoneNotificationID { get; set; }
        /// <summary>ユーザーID</summary>
        public string UserID { get; set; }
        /// <summary>順序番号</summary>
        public int SequenceNumber { get; set; }
        /// <summary>作成時刻</summary>
        public UTCDateTime CreateTime { get; private set; }
        /// <summary>更新時刻</summary>
        public UTCDateTime UpdateTime { get; private set; }
        /// <summary>更新回数</summary>
        public int UpdateCount { get; private set; }
    }
}
