/*
 * Maps one row of table C21T to an object and back: static readers build instances from a
 * SqlDataReader, and instance methods insert, update or delete that row inside a transaction.
 * Every read path passes its command to doGetTBLPhoneNotifications or doGetTBLPhoneNotification,
 * which run it and hand each row to the reader constructor and SetRecord. The name, interval,
 * target and retry settings have no columns of their own: the private Information property packs
 * them into C21101 on write and unpacks them on read. Update and Delete reject a concurrent change
 * by matching the update counter C21903 against the count the caller last saw.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// T_通知電話マスタの構造体
    /// </summary>
    public class TBLPhoneNotification : TBLBaseOwner
    {
        /// <summary>
        /// inSelect is run exactly as given, so its result must contain every column SetRecord
        /// reads by name, or building an item throws. The four overloads differ only in connection
        /// versus transaction and in whether a timeout is passed, and all of them end in
        /// doGetTBLPhoneNotifications.
        /// </summary>
        public static TBLPhoneNotification[] GetTBLPhoneNotifications(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return doGetTBLPhoneNotifications(GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }
        public static TBLPhoneNotification[] GetTBLPhoneNotifications(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLPhoneNotifications(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }
        public static TBLPhoneNotification[] GetTBLPhoneNotifications(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLPhoneNotifications(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }
        public static TBLPhoneNotification[] GetTBLPhoneNotifications(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLPhoneNotifications(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }
        /// <summary>
        /// Turns each row into a new instance, in reader order; a query with no rows gives an empty
        /// array, not null. The command is disposed here after the reader, so callers must not
        /// reuse it.
        /// </summary>
        private static TBLPhoneNotification[] doGetTBLPhoneNotifications(SqlCommand incmd)
        {
            List<TBLPhoneNotification> retlist = new List<TBLPhoneNotification>();
            using (incmd)
            using (SqlDataReader sqlReader = incmd.ExecuteReader())
            {
                while (sqlReader.Read())
                {
                    TBLPhoneNotification item = new TBLPhoneNotification(sqlReader);
                    retlist.Add(item);
                }
            }
            return retlist.ToArray();
        }
        /// <summary>
        /// {0} receives the key after SetDBString. UPDLOCK keeps the read row update-locked until
        /// the surrounding transaction ends, so other updaters wait.
        /// </summary>
        private const string c_UniqueSelect = "Select * From C21T Where C21000 = {0}";
        private const string c_UniqueSelectLock = "Select * From C21T with (UPDLOCK) Where C21000 = {0}";
        public static TBLPhoneNotification GetTBLPhoneNotification(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner);
            return doGetTBLPhoneNotification(cmd);
        }
        public static TBLPhoneNotification GetTBLPhoneNotification(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout);
            return doGetTBLPhoneNotification(cmd);
        }
        public static TBLPhoneNotification GetTBLPhoneNotification(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner);
            return doGetTBLPhoneNotification(cmd);
        }
        public static TBLPhoneNotification GetTBLPhoneNotification(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelect, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            return doGetTBLPhoneNotification(cmd);
        }
        /// <summary>
        /// Takes only a transaction owner, because the UPDLOCK taken here lasts until that
        /// transaction ends.
        /// </summary>
        public static TBLPhoneNotification GetTBLPhoneNotificationWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner);
            return doGetTBLPhoneNotification(cmd);
        }
        public static TBLPhoneNotification GetTBLPhoneNotificationWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            SqlCommand cmd = GetSQLCommand(string.Format(c_UniqueSelectLock, SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout);
            return doGetTBLPhoneNotification(cmd);
        }
        /// <summary>
        /// Returns null when the key matches no row; if several rows came back, only the first is
        /// used.
        /// </summary>
        private static TBLPhoneNotification doGetTBLPhoneNotification(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader sqlReader = incmd.ExecuteReader())
            {
                if (!sqlReader.HasRows) return null;
                if (!sqlReader.Read()) return null;
                return new TBLPhoneNotification(sqlReader);
            }
        }
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            Insert(inUCSDBTransactionOwner, CommandTimeout);
        }
        /// <summary>
        /// Succeeds only when exactly one row is inserted; any other count raises
        /// SQLNonQueryException carrying that count. UpdateCount is written as held, which is 0 for
        /// an object from the parameterless constructor.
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
        /// Stamps CreateTime with the current time and copies the same instant into UpdateTime, so
        /// both columns start equal; these stamps remain on the object even if the insert fails.
        /// </summary>
        private string InsertSQL()
        {
            this.CreateTime = UTCDateTime.NowDateTime;
            this.UpdateTime.DateTime = this.CreateTime.DateTime;

            // The column list and the value list must stay in the same order; C21101 receives the
            // packed Information string.
            string strSql
                = "insert into C21T"
                + " (C21000,C21001,C21002,C21003,C21101,C21901,C21902,C21903) values ("
                + SetDBString(PhoneNotificationID) + ","
                + SetDBString(PhoneNotificationCD) + ","
                + SetDBBoolString(IsEnable) + ","
                + SetDBInt((int)PhoneCallType) + ","
                + SetDBString(Information) + ","
                + SetDBUTCDateTime(CreateTime) + ","
                + SetDBUTCDateTime(UpdateTime) + ","
                + SetDBInt(UpdateCount) + ")";
            return strSql;
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Compares against the object's own UpdateCount, which is the value read from the row
            // or left by the last successful Update.
            Update(inUCSDBTransactionOwner, UpdateCount, CommandTimeout);
        }
        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
        }
        /// <summary>
        /// Saves the count and UpdateTime before UpdateSQL changes them, and restores both if the
        /// row count is not 1 or anything throws, so a failed update leaves the object as it was.
        /// Example: with UpdateCount 3 and inUpCount 3, it sends C21903=4 WHERE C21903=3; if
        /// another writer already made it 4, no row matches, the error reports UpCount=0 and
        /// UpdateCount returns to 3.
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
        /// Raises UpdateCount by one and sets UpdateTime to now before building the statement, so
        /// the new values are written while the WHERE clause still demands the old count inUpCount.
        /// Building the statement therefore changes the object, and Update undoes that on failure.
        /// The key C21000 is never rewritten.
        /// </summary>
        private string UpdateSQL(int inUpCount)
        {
            this.UpdateCount = this.UpdateCount + 1;
            this.UpdateTime = UTCDateTime.NowDateTime;

            string strSql
                = "UPDATE C21T SET "
                + "C21001=" + SetDBString(PhoneNotificationCD) + ","
                + "C21002=" + SetDBBoolString(IsEnable) + ","
                + "C21003=" + SetDBInt((int)PhoneCallType) + ","
                + "C21101=" + SetDBString(Information) + ","
                + "C21901=" + SetDBUTCDateTime(CreateTime) + ","
                + "C21902=" + SetDBUTCDateTime(UpdateTime) + ","
                + "C21903=" + SetDBInt(UpdateCount)
                + " WHERE C21000 = " + SetDBString(PhoneNotificationID)
                + " and   C21903 = " + SetDBInt(inUpCount);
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
        /// Deletes only if C21903 still equals inUpCount; a row changed or removed by someone else
        /// gives a count other than 1 and SQLNonQueryException. The object is left unchanged.
        /// </summary>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            string strSql = "Delete from C21T WHERE C21000 = " + SetDBString(PhoneNotificationID)
                + " and C21903 = " + SetDBInt(inUpCount);
            using (SqlCommand cmd = GetSQLCommand(strSql, inUCSDBTransactionOwner, inCommandTimeout))
            {
                int iRet = cmd.ExecuteNonQuery();
                if (iRet == 1) return;

                throw new SQLNonQueryException("Delete Error : UpCount=" + iRet.ToString());
            }
        }
        public TBLPhoneNotification()
        {
            ClearRecord();
        }
        /// <summary>
        /// Reads the reader's current row, so the caller must already have called Read.
        /// </summary>
        public TBLPhoneNotification(SqlDataReader inSqlReader)
        {
            SetRecord(inSqlReader);
        }
        /// <summary>
        /// Defaults are a new ID from GUID.GetGUID, enabled, Automatic call type, a 30-minute
        /// interval, Any target, 5 retries at 0-minute spacing, initial timestamps and count 0.
        /// </summary>
        private void ClearRecord()
        {
            this.PhoneNotificationID = GUID.GetGUID();
            this.PhoneNotificationCD = string.Empty;
            this.IsEnable = true;
            this.PhoneCallType = PhoneCallTypeCode.Automatic;
            this.PhoneNotificationName = string.Empty;
            this.PhoneIntervalMinutes = 30;
            this.PhoneIntervalTarget = PhoneIntervalTargetCode.Any;
            this.PhoneRetryCount = 5;
            this.PhoneRetryIntervalMinutes = 0;

            this.CreateTime = UTCDateTime.InitialDateTime;
            this.UpdateTime = UTCDateTime.InitialDateTime;
            this.UpdateCount = 0;
        }
        /// <summary>
        /// Columns are read by name, so all eight must be present. Assigning Information runs its
        /// setter, which fills PhoneNotificationName and the four interval and retry properties
        /// from C21101.
        /// </summary>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            this.PhoneNotificationID = DBSQLControl.GetDBString(inSqlReader["C21000"]);
            this.PhoneNotificationCD = DBSQLControl.GetDBString(inSqlReader["C21001"]);
            this.IsEnable = DBSQLControl.GetDBBoolString(inSqlReader["C21002"]);
            this.PhoneCallType = (PhoneCallTypeCode)DBSQLControl.GetDBInt(inSqlReader["C21003"]);
            this.Information = DBSQLControl.GetDBString(inSqlReader["C21101"]);

            this.CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C21901"]);
            this.UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["C21902"]);
            this.UpdateCount = DBSQLControl.GetDBInt(inSqlReader["C21903"]);
        }
        /// <summary>電話通知ID</summary>
        public string PhoneNotificationID { get; private set; }
        /// <summary>電話通知コード</summary>
        public string PhoneNotificationCD { get; set; }
        /// <summary>有効フラグ</summary>
        public Boolean IsEnable { get; set; }
        /// <summary>通知時アクション種別</summary>
        public PhoneCallTypeCode PhoneCallType { get; set; }
        /// <summary>作成時刻</summary>
        public UTCDateTime CreateTime { get; private set; }
        /// <summary>更新時刻</summary>
        public UTCDateTime UpdateTime { get; private set; }
        /// <summary>更新回数</summary>
        public int UpdateCount { get; private set; }
        /// <summary>インフォメーション</summary>
        private string Information
        {
            // Puts five values at fixed positions 0 to 4 and returns the Base64Extension form; the
            // setter reads the same positions, so the two must stay in step.
            get
            {
                BSTRX serial = new BSTRX(5);
                serial[0] = PhoneNotificationName;
                serial[1] = PhoneIntervalMinutes.ToString();
                serial[2] = ((int)PhoneIntervalTarget).ToString();
                serial[3] = PhoneRetryCount.ToString();
                serial[4] = PhoneRetryIntervalMinutes.ToString();
                return serial.Base64Extension;
            }
            set
            {
                // Items 0 to 3 are read unconditionally, and int.Parse throws FormatException on a
                // non-numeric item. A stored value with only four items is accepted and sets
                // PhoneRetryIntervalMinutes to 0.
                BSTRX deserial = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                PhoneNotificationName = deserial[0];
                PhoneIntervalMinutes = int.Parse(deserial[1]);
                PhoneIntervalTarget = (PhoneIntervalTargetCode)int.Parse(deserial[2]);
                PhoneRetryCount = int.Parse(deserial[3]);
                if (deserial.Items.Length > 4)
                {
                    PhoneRetryIntervalMinutes = int.Parse(deserial[4]);
                }
                else
                {
                    PhoneRetryIntervalMinutes = 0;
                }
            }
        }
        /// <summary>電話通知名</summary>
        public string PhoneNotificationName { get; set; }
        /// <summary>電話通知時間間隔(分)</summary>
        public int PhoneIntervalMinutes { get; set; }
        /// <summary>電話通知対象種別</summary>
        public PhoneIntervalTargetCode PhoneIntervalTarget { get; set; }
        /// <summary>再施行回数</summary>
        public int PhoneRetryCount { get; set; }
        /// <summary>再施行間隔(分)</summary>
        public int PhoneRetryIntervalMinutes { get; set; }
    }
}
