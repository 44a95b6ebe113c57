#define HOOK_TIME_CLEAR_COMPENSATION
using System;
using System.Collections;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// Ranger Team Z01T テーブルへのアクセス
	/// </summary>
	public class TBLOwner : TBLBaseCommon
	{
		#region ■定数定義
        private const string c_UniqueSelect = "Select * From Z01T Where Z01000 = {0}";
        private const string c_UniqueSelectLock = "Select * From Z01T with (UPDLOCK) Where Z01000 = {0}";
        #endregion

        #region ■データフィールド
        private string  m_OwnerID;
		private string  m_OwnerCD;
		private bool    m_IsEnablePutMessages;
		private string  m_SharedID;
		private UTCDateTime  m_PutMessageStartTime;
		private UTCDateTime  m_PutMessageEndTime;
		private UTCDateTime  m_CreateTime;
		private UTCDateTime  m_UpdateTime;
		private int     m_UpdateCount;
        private string  m_OwnerName;
        private string  m_OwnerDB_FQDN;
        private string  m_OwnerDB_Port;
        private string  m_OwnerDB_DBName;
        private string  m_OwnerDB_UserCD;
        private string  m_OwnerDB_Password;
        private string  m_WebServicePassword;
        private bool    m_UseMail;
        private UTCDateTime  m_MonitorRejectTime;
        private bool    m_IsSharedOwnerDB;
        private bool    m_UseHeartBeatWatch;
        private string  m_DTS_Extension_CurrentInfo_String;
        private string  m_DTS_Extension_LastInfo_String;
		#endregion

        #region ■メソッド群 ---GetTBLOwners---
        /// <summary>
        /// Kicker使用中でAliveのOwnerを取得する
        /// </summary>
        /// <param name="inUCSDBConnectCommon"></param>
        /// <param name="inNow"></param>
        /// <returns></returns>
        public static TBLOwner[] GetTBLOwners_Alive_UseKicker(UCSDBConnectCommon inUCSDBConnectCommon, UTCDateTime inNow)
        {
            string Select = string.Format("Select * From Z01T Where Z01301 = '1' and Z01802 > '{0}' Order by Z01001", inNow.SaveDateTimeWithMillisec);
            return GetTBLOwners(Select, inUCSDBConnectCommon);
        }
        /// <summary>
        /// Kicker使用中のOwnerを取得する
        /// </summary>
        /// <param name="inUCSDBConnectCommon"></param>
        /// <returns></returns>
        public static TBLOwner[] GetTBLOwners_UseKicker(UCSDBConnectCommon inUCSDBConnectCommon)
        {
            string Select = "Select * From Z01T Where Z01301 = '1' Order by Z01001";
            return GetTBLOwners(Select, inUCSDBConnectCommon);
        }
        public static TBLOwner[] GetTBLOwners_Alive(UCSDBConnectCommon inUCSDBConnectCommon, UTCDateTime inNow)
        {
            string Select = string.Format("Select * From Z01T Where Z01802 > '{0}' Order by Z01001", inNow.SaveDateTimeWithMillisec);
            return GetTBLOwners(Select, inUCSDBConnectCommon);
        }
        public static TBLOwner[] GetTBLOwners(string inSelect, UCSDBConnectCommon inUCSDBConnectCommon)
        {
            return doGetTBLOwners(GetSQLCommand(inSelect, inUCSDBConnectCommon));
        }
        public static TBLOwner[] GetTBLOwners(string inSelect, UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
        {
            return doGetTBLOwners(GetSQLCommand(inSelect, inUCSDBConnectCommon,inCommandTimeout));
        }
        public static TBLOwner[] GetTBLOwners(string inSelect, UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            return doGetTBLOwners(GetSQLCommand(inSelect, inUCSDBTransactionCommon));
        }
        public static TBLOwner[] GetTBLOwners(string inSelect, UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            return doGetTBLOwners(GetSQLCommand(inSelect, inUCSDBTransactionCommon, inCommandTimeout));
        }

        private static TBLOwner[] doGetTBLOwners(SqlCommand incmd)
        {
            // 使用開始----
            ArrayList TBLOwnerArray = new ArrayList();
            using (incmd)
            using (SqlDataReader Reader = incmd.ExecuteReader())
            {
                while (Reader.Read())
                {
                    TBLOwner New_O = new TBLOwner(Reader);
                    TBLOwnerArray.Add(New_O);
                }
            }
            return (TBLOwner[])TBLOwnerArray.ToArray(typeof(TBLOwner));
        }
        #endregion

        #region ■メソッド群 ---GetTBLOwner---
        public static TBLOwner GetTBLOwner(UCSDBConnectCommon inUCSDBConnectCommon, string inPrimaryKey)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectCommon));
        }
        public static TBLOwner GetTBLOwner(UCSDBConnectCommon inUCSDBConnectCommon, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectCommon, inCommandTimeout));
        }
        public static TBLOwner GetTBLOwner(UCSDBTransactionCommon inUCSDBTransactionCommon, string inPrimaryKey)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon));
        }
        public static TBLOwner GetTBLOwner(UCSDBTransactionCommon inUCSDBTransactionCommon, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon, inCommandTimeout));
        }

        public static TBLOwner GetTBLOwnerWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon, string inPrimaryKey)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon));
        }
        public static TBLOwner GetTBLOwnerWithLock(UCSDBTransactionCommon inUCSDBTransactionCommon, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLOwner(GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionCommon, inCommandTimeout));
        }

        private static TBLOwner doGetTBLOwner(SqlCommand incmd)
        {
            // 使用開始----
            using (incmd)
            using (SqlDataReader Reader = incmd.ExecuteReader())
            {
                if (Reader.HasRows == false)
                {
                    return null;
                }
                if (Reader.Read() == false)
                {
                    return null;
                }
                return new TBLOwner(Reader);
            }
        }
        #endregion

        #region ■メソッド群 ---Insert---
        public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            Insert(inUCSDBTransactionCommon, CommandTimeout);
        }

        public void Insert(UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionCommon, inCommandTimeout))
            {
                int UpCount = cmd.ExecuteNonQuery();
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + UpCount.ToString());
                }
            }
        }
        #endregion

        #region ■メソッド群 ---Update---
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            Update(inUCSDBTransactionCommon, m_UpdateCount, CommandTimeout);
        }
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
        {
            Update(inUCSDBTransactionCommon, inUpCount, CommandTimeout);
        }
        public void Update(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount, int inCommandTimeout)
        {
            int preUpdateCount = m_UpdateCount;
            UTCDateTime preUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);
            try
            {
                using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionCommon, inCommandTimeout))
                {
                    int UpCount = cmd.ExecuteNonQuery();
                    if (UpCount != 1)
                    {
                        m_UpdateCount = preUpdateCount;
                        m_UpdateTime = preUpdateTime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + UpCount.ToString());
                    }
                }
            }
            catch
            {
                m_UpdateCount = preUpdateCount;
                m_UpdateTime = preUpdateTime;
                throw;
            }
        }
        #endregion

        #region ■メソッド群 ---Delete---
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon)
        {
            Delete(inUCSDBTransactionCommon, m_UpdateCount);
        }
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount)
        {
            Delete(inUCSDBTransactionCommon, inUpCount, CommandTimeout);
        }
        public void Delete(UCSDBTransactionCommon inUCSDBTransactionCommon, int inUpCount, int inCommandTimeout)
        {
            // 使用開始----
            using (SqlCommand cmd = GetSQLCommand("Delete from Z01T WHERE Z01000 = " + SetDBString(m_OwnerID) + " and Z01903 = " + SetDBInt(inUpCount), inUCSDBTransactionCommon, inCommandTimeout))
            {
                int UpCount = cmd.ExecuteNonQuery();
                if (UpCount != 1)
                {
                    throw new SQLNonQueryException("Delete Error : UpCount=" + UpCount.ToString());
                }
            }

            // Relation
            DeleteRelation(inUCSDBTransactionCommon, inCommandTimeout);
        }
        private void DeleteRelation(UCSDBTransactionCommon inUCSDBTransactionCommon, int inCommandTimeout)
        {
            ExecuteNonQuery(string.Format("Delete From Z22T Where Z22001 = {0}", DBTableSQLBase.SetDBString(m_OwnerID)), inUCSDBTransactionCommon, inCommandTimeout);
        }
        #endregion

        #region ■メソッド群 ---コンストラクタ---
        public TBLOwner()
        {
            // 初期化
            ClearRecord();
        }
        public TBLOwner(SqlDataReader inSqlReader)
        {
            SetRecord(inSqlReader);
        }
        #endregion

        #region ■メソッド群 ---SQL生成---
        /// <summary>
        /// SQLからInsert文を作って返す。
        /// </summary>
        /// <returns>Insert文</returns>
        private string InsertSQL()
        {
            // アップデートの初期化
            m_CreateTime = UTCDateTime.NowDateTime;
            m_UpdateTime.DateTime = m_CreateTime.DateTime;

            return "insert into Z01T (Z01000,Z01001,Z01002,Z01101,Z01201,Z01301,Z01801,Z01802,Z01901,Z01902,Z01903) values (" + 
                SetDBString(m_OwnerID) + "," + 
                SetDBString(m_OwnerCD) + "," + 
                SetDBBoolString(m_IsEnablePutMessages) + "," + 
                SetDBString(Information) + "," + 
                UpdateStringSharedID + "," +
                SetDBBoolString_Null(UseKicker) + "," +
                SetDBUTCDateTime(m_PutMessageStartTime) + "," + 
                SetDBUTCDateTime(m_PutMessageEndTime) + "," + 
                SetDBUTCDateTime(m_CreateTime) + "," + 
                SetDBUTCDateTime(m_UpdateTime) + "," + 
                SetDBInt(m_UpdateCount) + 
                ")";
        }

        /// <summary>
        /// SQLからUpdate文を作って返す。
        /// </summary>
        /// <returns>Update文</returns>
        private string UpdateSQL(int inUpCount)
        {
            // アップデートの初期化
            m_UpdateCount++;
            m_UpdateTime = UTCDateTime.NowDateTime;

            return "UPDATE Z01T SET Z01001=" + SetDBString(m_OwnerCD) + 
                ",Z01002=" + SetDBBoolString(m_IsEnablePutMessages) + 
                ",Z01101=" + SetDBString(Information) +
                ",Z01201=" + UpdateStringSharedID +
                ",Z01301=" + SetDBBoolString_Null(UseKicker) +
                ",Z01801=" + SetDBUTCDateTime(m_PutMessageStartTime) + 
                ",Z01802=" + SetDBUTCDateTime(m_PutMessageEndTime) + 
                ",Z01901=" + SetDBUTCDateTime(m_CreateTime) + 
                ",Z01902=" + SetDBUTCDateTime(m_UpdateTime) + 
                ",Z01903=" + SetDBInt(m_UpdateCount) + 
                " WHERE Z01000 = " + SetDBString(m_OwnerID) + 
                " and   Z01903 = " + SetDBInt(inUpCount);
        }
        #endregion

        #region ■メソッド群 ---レコードセット---
        private void ClearRecord()
        {
            // データの初期化---------
            m_OwnerCD                = string.Empty;
            m_IsEnablePutMessages    = true;
            Information              = string.Empty;
            m_SharedID               = string.Empty;
            UseKicker                = false;
            m_PutMessageStartTime    = UTCDateTime.InitialDateTime;
            m_PutMessageEndTime      = UTCDateTime.MaxDateTime;
            m_CreateTime             = UTCDateTime.InitialDateTime;
            m_UpdateTime             = UTCDateTime.InitialDateTime;
            m_UpdateCount            = 0;
        }

        private void SetRecord(SqlDataReader inSqlReader)
        {
            m_OwnerID                = DBSQLControl.GetDBString(inSqlReader["Z01000"]);
            m_OwnerCD                = DBSQLControl.GetDBString(inSqlReader["Z01001"]);
            m_IsEnablePutMessages    = DBSQLControl.GetDBBoolString(inSqlReader["Z01002"]);
            Information              = DBSQLControl.GetDBString(inSqlReader["Z01101"]);
            m_SharedID               = DBSQLControl.GetDBString(inSqlReader["Z01201"]);
            UseKicker                = DBSQLControl.GetDBBoolString_Null(inSqlReader["Z01301"], false);
            m_PutMessageStartTime    = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z01801"]);
            m_PutMessageEndTime      = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z01802"]);
            m_CreateTime             = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z01901"]);
            m_UpdateTime             = DBSQLControl.GetDBUTCDateTime(inSqlReader["Z01902"]);
            m_UpdateCount            = DBSQLControl.GetDBInt(inSqlReader["Z01903"]);

#if HOOK_TIME_CLEAR_COMPENSATION
            if (m_PutMessageEndTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
            {
                // 表現するのは無限大だが、ここでは9999年12月31日に指定する
                m_MonitorRejectTime = UTCDateTime.MaxDateTime;
            }
#endif
        }
		#endregion

		#region ■アクセスメソッド群 ---Property---
        #region ・共通フィールド
        /// <summary>
        /// Ownerの内部IDを返す
        /// </summary>
        public string OwnerID
        {
            get { return m_OwnerID; }
        }
        public void SetOwnerID(string inOwnerID)
        {
            m_OwnerID = inOwnerID;
        }

        /// <summary>
        /// Ownerの識別コードを返す。
        /// </summary>
        public string OwnerCD
        {
            get { return m_OwnerCD; }
            set
            {
                m_OwnerCD = value;
		        if (m_OwnerID == null)
		        {
			        m_OwnerID = lorrevia.com.Bridge.Common.Code_OwnerCD.GetID(m_OwnerCD);
		        }
            }
        }

        /// <summary>
        /// このオーナで通知できるか(running)
        /// </summary>
        /// <value>
        ///		true 通知できる<br></br>
        ///		false 通知できない<br></br>
        /// </value>
        public bool IsEnablePutMessages
        {
            set { m_IsEnablePutMessages = value; }
            get { return m_IsEnablePutMessages; }
        }
        public string SharedID
        {
            set { m_SharedID = value; }
            get { return m_SharedID; }
        }
        public static string GetSelectStringSharedID(string inSharedID)
        {
            if (inSharedID.Length == 0)
            {
                return "Z01201 is NULL";
            }
            else
            {
                return "Z01201 = " + DBTableSQLBase.SetDBString(inSharedID);
            }
        }
        private string UpdateStringSharedID
        {
            get
            {
                if (m_SharedID.Length == 0)
                {
                    return "NULL";
                }
                return SetDBString(m_SharedID);
            }
        }

        /// <summary>
        /// KickerServiceを使用するか
        /// </summary>
        public bool UseKicker {  set; get; }
        
        /// <summary>
        /// オーナの通知時間帯を登録する
        /// </summary>
        /// <value>
        /// このオーナの通知時間帯を登録する。
        /// </value>
        public UTCDateTime PutMessageStartTime
        {
            set { m_PutMessageStartTime = value; }
            get { return m_PutMessageStartTime; }
        }
        public void SetPutMessageStartLocalTime(DateTime inLocalDateTime)
        {
            m_PutMessageStartTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00") + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "00000", true);
        }
        public string EditPutMessageStartTime()
        {
            return m_PutMessageStartTime.ToDisplayLocalDateTime();
        }

        /// <summary>
        /// オーナの通知時間帯を登録する
        /// </summary>
        /// <value>
        /// このオーナの通知時間帯を登録する。
        /// </value>
        public UTCDateTime PutMessageEndTime
        {
            set { m_PutMessageEndTime = value; }
            get { return m_PutMessageEndTime; }
        }
        public void SetPutMessageEndLocalTime(DateTime inLocalDateTime)
        {
            m_PutMessageEndTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00") + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "59999", true);
        }
        public void SetPutMessageEndTimeMaximum()
        {
            m_PutMessageEndTime = UTCDateTime.MaxDateTime;
        }
        public string EditPutMessageEndTime()
        {
            if (m_PutMessageEndTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
            {
                return "Unlimited";
            }
            return m_PutMessageEndTime.ToDisplayLocalDateTime();
        }
        public UTCDateTime CreateTime
        {
            get { return m_CreateTime; }
        }
        public UTCDateTime UpdateTime
        {
            get { return m_UpdateTime; }
        }
        public int UpdateCount
        {
            get { return m_UpdateCount; }
        }
        #endregion

        #region ・情報記録用フィールド
        /// <summary>
        /// 情報登録のまとめ
        /// 
        /// Base64形式で保存する。
        /// </summary>
        /// <value></value>
        private string Information
        {
            get
            {
                BSTRX Param = new BSTRX(41);
                Param[0] = m_OwnerName;
                Param[1] = m_OwnerDB_FQDN;
                Param[2] = m_OwnerDB_Port;
                Param[3] = m_OwnerDB_DBName;
                Param[4] = m_OwnerDB_UserCD;
                Param[5] = m_OwnerDB_Password;
                Param[6] = string.Empty;
                Param[7] = string.Empty;
                Param[8] = m_WebServicePassword;
                Param[9] = string.Empty;
                Param[10] = string.Empty;
                Param[11] = m_UseMail.ToString();

                Param[12] = "info@mailer.example";
                Param[13] = true.ToString();
                Param[14] = "10";
                Param[15] = "-1";
                Param[16] = "540";
                Param[17] = "60";

                Param[18] = true.ToString();

                Param[19] = true.ToString();

                Param[20] = false.ToString();

                Param[21] = string.Empty;

                Param[22] = m_MonitorRejectTime.SaveDateTimeWithMillisec;

                Param[23] = "7";

                Param[24] = m_IsSharedOwnerDB.ToString();

                Param[25] = string.Empty;
                Param[26] = string.Empty;

                Param[27] = m_UseHeartBeatWatch.ToString();

                Param[28] = string.Empty;
                Param[29] = string.Empty;
                Param[30] = string.Empty;
                
                Param[31] = WebGateRouteCD;

                Param[32] = string.Empty;
                Param[33] = string.Empty;
                Param[34] = OwnerAttributeCD;

                Param[35] = UsePhone.ToString();

                Param[36] = string.Empty;

                // SystemMessage Version
                Param[37] = ((int)SystemMessageVersion).ToString();

                // Extension
                Param[38] = DTS_Extension_LastUpdate.SaveDateTimeWithMillisec;
                
                Param[39] = m_DTS_Extension_CurrentInfo_String;
                Param[40] = m_DTS_Extension_LastInfo_String;
                return Param.Base64Extension;
            }
            set
            {
                if (value.Length == 0)
                {
                    INISystemValues INISystemValues = lorrevia.com.UCS.Common.INISystemValues.GetInstance();
                    // BlankならOwnerReconstructionに備えて、あり得る値に初期化する
                    m_OwnerName = string.Empty;
                    m_OwnerDB_FQDN = string.Empty;
                    m_OwnerDB_Port = string.Empty;
                    m_OwnerDB_DBName = string.Empty;
                    m_OwnerDB_UserCD = string.Empty;
                    m_OwnerDB_Password = string.Empty;
                    m_WebServicePassword = GUID.GetGUID();
                    m_UseMail = false;
                    m_MonitorRejectTime = UTCDateTime.MaxDateTime;
                    m_IsSharedOwnerDB = false;
                    m_UseHeartBeatWatch = true;
                    WebGateRouteCD = Code_WebGateRouteCD.Default_WebGateRouteCD;
                    OwnerAttributeCD = Code_OwnerAttributeCD.Default_OwnerAttributeCD;
                    UsePhone = true;
                    SystemMessageVersion = INISystemValues.CreateOwner_SystemMessageVersion;
                    DTS_Extension_LastUpdate = UTCDateTime.InitialDateTime;
                    m_DTS_Extension_CurrentInfo_String = "0";
                    m_DTS_Extension_CurrentInfo = null;
                    m_DTS_Extension_LastInfo_String = "0";
                    m_DTS_Extension_LastInfo = null;
                    return;//===============================================>>
                }

                BSTRX Param = new BSTRX(value, BSTRX.StringStyle.Base64);
                m_OwnerName = Param[0];
                m_OwnerDB_FQDN = Param[1];
                m_OwnerDB_Port = Param[2];
                m_OwnerDB_DBName = Param[3];
                m_OwnerDB_UserCD = Param[4];
                m_OwnerDB_Password = Param[5];
                m_WebServicePassword = Param[8];
                m_UseMail = bool.Parse(Param[11]);

                if (Param.Items.Length < 23)
                {
                    m_MonitorRejectTime = UTCDateTime.MaxDateTime;
                }
                else
                {
                    m_MonitorRejectTime = UTCDateTime.Parse(Param[22]);
                }

                if (Param.Items.Length < 25)
                {
                    m_IsSharedOwnerDB = false;
                }
                else
                {
                    m_IsSharedOwnerDB = bool.Parse(Param[24]);
                }

                if (Param.Items.Length < 28)
                {
                    m_UseHeartBeatWatch = true;
                }
                else
                {
                    m_UseHeartBeatWatch = bool.Parse(Param[27]);
                }

                if (Param.Items.Length < 32)
                {
                    WebGateRouteCD = Code_WebGateRouteCD.Default_WebGateRouteCD;
                }
                else
                {
                    WebGateRouteCD = Param[31];
                }

                if (Param.Items.Length < 35)
                {
                    OwnerAttributeCD = Code_OwnerAttributeCD.Default_OwnerAttributeCD;
                }
                else
                {
                    OwnerAttributeCD = Param[34];
                }

                if (Param.Items.Length < 37)
                {
                    UsePhone = true;
                }
                else
                {
                    UsePhone = bool.Parse(Param[35]);
                }

                // SystemMessage version
                if (Param.Items.Length < 38)
                {
                    // PATCHVER4.1
                    SystemMessageVersion = SystemMessageVersionCode.PATCHVER4_1;
                }
                else
                {
                    SystemMessageVersion = (SystemMessageVersionCode)int.Parse(Param[37]);
                }

                if (Param.Items.Length < 39)
                {
                    DTS_Extension_LastUpdate = UTCDateTime.InitialDateTime;
                    m_DTS_Extension_CurrentInfo_String = "0";
                    m_DTS_Extension_CurrentInfo = null;
                    m_DTS_Extension_LastInfo_String = "0";
                    m_DTS_Extension_LastInfo = null;
                }
                else
                {
                    DTS_Extension_LastUpdate = new UTCDateTime(Param[38]);
                    m_DTS_Extension_CurrentInfo_String = Param[39];
                    m_DTS_Extension_CurrentInfo = null;
                    m_DTS_Extension_LastInfo_String = Param[40];
                    m_DTS_Extension_LastInfo = null;
                }

            }
        }
        #region ・・OwnerDB
        /// <summary>
        /// OwnerDB情報を格納したOwnerName
        /// </summary>
        public string OwnerName
        {
            get { return m_OwnerName; }
            set { m_OwnerName = value; }
        }
        public string EditedOwnerName
        {
            get { return "[" + m_OwnerCD + "]" + m_OwnerName; }
        }
        /// <summary>
        /// OwnerDB情報
        /// </summary>
        public string OwnerDB_FQDN
        {
            get { return m_OwnerDB_FQDN; }
            set { m_OwnerDB_FQDN = value; }
        }
        /// <summary>
        /// OwnerDB情報
        /// </summary>
        public string OwnerDB_Port
        {
            get { return m_OwnerDB_Port; }
            set { m_OwnerDB_Port = value; }
        }
        /// <summary>
        /// OwnerDB情報
        /// </summary>
        public string OwnerDB_DBName
        {
            get { return m_OwnerDB_DBName; }
            set { m_OwnerDB_DBName = value; }
        }
        /// <summary>
        /// OwnerDB情報
        /// </summary>
        public string OwnerDB_UserCD
        {
            get { return m_OwnerDB_UserCD; }
            set { m_OwnerDB_UserCD = value; }
        }
        /// <summary>
        /// OwnerDB情報
        /// </summary>
        public string OwnerDB_Password
        {
            get { return m_OwnerDB_Password; }
            set { m_OwnerDB_Password = value; }
        }
        /// <summary>
        /// WebServiceのパスワード
        /// </summary>
        public string WebServicePassword
        {
            get { return m_WebServicePassword; }
            set { m_WebServicePassword = value; }
        }
        #endregion
        #region ・・Mail送信基準発報する
        /// <summary>
        /// Mail送信基準に発報する
        /// </summary>
        public bool UseMail
        {
            get { return m_UseMail; }
            set { m_UseMail = value; }
        }
        public string FromMailAddr
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().Mail_FromAddress; }
        }
        #endregion
        #region ・上限数
        /// <summary>
        /// Console生存時間日数
        /// </summary>
        public int ConsoleInfoLimitDays
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().CreateOwner_ConsoleMessageHoldingTimeDays; }
        }
        /// <summary>
        /// 統計時間帯の分数
        /// </summary>
        public int StatisticsTimeZoneMinutes
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().CreateOwner_StatisticsTimeZoneMinutes; }
        }
        public int StatusLimitMinutes
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().CreateOwner_StatusHoldingTimeMinutes; }
        }
        #endregion
        #region ・通常のオーナか、あるいはUCS専用オーナか
        public bool IsUniversalOwner
        {
            get
            {
                if (lorrevia.com.Bridge.Common.Code_OwnerCD.Check_SystemOwnerID(m_OwnerID))
                {
                    // UCSオーナ
                    return true;
                }

                return false;
            }
        }
        public bool IsUCSOwner
        {
            get
            {
                if (lorrevia.com.Bridge.Common.CheckMethod.IsUCSOwner(m_OwnerCD))
                {
                    // UCSオーナ
                    return true;
                }

                return false;
            }
        }

        #endregion
        public UTCDateTime MonitorRejectTime
        {
            set { m_MonitorRejectTime = value; }
            get { return m_MonitorRejectTime; }
        }
        public void SetMonitorRejectLocalTime(DateTime inLocalDateTime)
        {
            m_MonitorRejectTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000") + inLocalDateTime.Month.ToString("00") + inLocalDateTime.Day.ToString("00") + inLocalDateTime.Hour.ToString("00") + inLocalDateTime.Minute.ToString("00") + "59999", true);
        }
        public void SetMonitorRejectTimeMaximum()
        {
            m_MonitorRejectTime = UTCDateTime.MaxDateTime;
        }
        public string EditMonitorRejectTime()
        {
            if (m_MonitorRejectTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
            {
                return "Unlimited";
            }
            return m_MonitorRejectTime.ToDisplayLocalDateTime();
        }

        public int NodeActiveLimitMonth
        {
            get
            {
                if (IsUniversalOwner)
                {
                    return 0;
                }
                return lorrevia.com.UCS.Common.INISystemValues.GetInstance().CreateOwner_NodeActiveHoldingTimeMonths;
            }
        }
        public bool IsSharedOwnerDB
        {
            get { return m_IsSharedOwnerDB; }
            set { m_IsSharedOwnerDB = value; }
        }
        public int ConsoleInfoUnconfirmLimitDays
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().CreateOwner_ConsoleMessageUnreadHoldingTimeDays; }
        }

        /// <summary>
        /// 通信状況の監視者が、HeartBeatを監視して良いか
        /// </summary>
        /// <value>
        ///	true  HeartBeatを受信しているか監視する。（デフォルト）<br></br>
        ///	false HeartBeatは受信しているか監視しない。
        ///	</value>
        public bool UseHeartBeatWatch
        {
            set { m_UseHeartBeatWatch = value; }
            get { return m_UseHeartBeatWatch; }
        }
        #region ・Ownerに紐づく属性
        /// <summary>
        /// 利用可能な拡張データかどうか
        /// </summary>
        public bool AllowExtensionData
        {
            get
            {
                return INIOwnerAttribute.AllowExtensionData;
            }
        }
        /// <summary>
        /// 利用可能なカスタム監視かどうか
        /// </summary>
        public bool AllowCustomWatch
        {
            get
            {
                return INIOwnerAttribute.AllowCustomWatch;
            }
        }

        /// <summary>
        /// 利用可能なTCPポート監視かどうか
        /// </summary>
        public bool AllowTCPPortWatch
        {
            get
            {
                return INIOwnerAttribute.AllowTCPPortWatch;
            }
        }

        /// <summary>
        /// 10分間隔の統計情報を利用するかどうか
        /// </summary>
        public bool Use10minutesStatistics
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// WebGateRouteCD
        /// </summary>
        public string WebGateRouteCD
        {
            get;
            set;
        }
        /// <summary>
        /// この情報提供者が利用できる属性
        /// </summary>
        public string OwnerAttributeCD
        {
            get;
            set;
        }
        private INIOwnerAttribute m_INIOwnerAttribute;
        public INIOwnerAttribute INIOwnerAttribute
        {
            get 
            { 
                if (m_INIOwnerAttribute == null)
                {
                    INISystemValues INISystemValues = lorrevia.com.UCS.Common.INISystemValues.GetInstance();
                    m_INIOwnerAttribute = INISystemValues.GetINIOwnerAttribute(OwnerAttributeCD);
                }

                return m_INIOwnerAttribute; 
            }
        }

        /// <summary>
        /// ローカルLAN内での通知監視が利用可能かどうか
        /// </summary>
        public bool AllowLocalLANWatch
        {
            get
            {
                return INIOwnerAttribute.AllowLocalLANWatch;
            }
        }

        /// <summary>
        /// グラフ機能が利用可能かどうか
        /// </summary>
        public bool AllowStatistics
        {
            get
            {
                return INIOwnerAttribute.AllowStatistics;
            }
        }

        /// <summary>
        /// 自動での電話発信機能が利用可能かどうか
        /// </summary>
        public bool AllowCallPhone
        {
            get
            {
                return INIOwnerAttribute.AllowCallPhone;
            }
        }
        public bool AllowCallPhone_Automatic
        {
            get { return INIOwnerAttribute.AllowCallPhone_Automatic; }
        }
        public bool AllowCallPhone_Manual
        {
            get { return INIOwnerAttribute.AllowCallPhone_Manual; }
        }

        /// <summary>
        /// 動的拡張機能が利用可能かどうか
        /// </summary>
        public bool AllowDTS
        {
            get
            {
                return INIOwnerAttribute.AllowDTS;
            }
        }
        /// <summary>
        /// UCSのブラウザから実行ファイルのダウンロードサイトが表示されるかどうか
        /// </summary>
        public bool AllowBrowserDownload
        {
            get
            {
                return INIOwnerAttribute.AllowBrowserDownload;
            }
        }

        /// <summary>
        /// LB4が利用可能かどうか
        /// </summary>
        public bool AllowLB4
        {
            get
            {
                return INIOwnerAttribute.AllowLB4;
            }
        }
        #endregion
        /// <summary>
        /// 電話機能可か
        /// </summary>
        public bool UsePhone
        {
            get;
            set;
        }
        public string FromPhoneNumber
        {
            get { return lorrevia.com.UCS.Common.INISystemValues.GetInstance().Twilio_PhoneFromNumber; }
        }
        public string EditFromPhoneNumber()
        {
            return FromPhoneNumber;
        }

        /// <summary>
        /// どのバージョンのシステムメッセージを作成するか
        /// </summary>
        public SystemMessageVersionCode SystemMessageVersion
        {
            get;
            set;
        }

        public UTCDateTime DTS_Extension_LastUpdate
        {
            get;
            set;
        }
        private DTSExtensionInfo m_DTS_Extension_CurrentInfo;
        public DTSExtensionInfo DTS_Extension_CurrentInfo
        {
            get
            {
                if (m_DTS_Extension_CurrentInfo == null)
                {
                    m_DTS_Extension_CurrentInfo = new DTSExtensionInfo(m_DTS_Extension_CurrentInfo_String);
                }
                return m_DTS_Extension_CurrentInfo;
            }
        }
        private DTSExtensionInfo m_DTS_Extension_LastInfo;
        public DTSExtensionInfo DTS_Extension_LastInfo
        {
            get
            {
                if (m_DTS_Extension_LastInfo == null)
                {
                    m_DTS_Extension_LastInfo = new DTSExtensionInfo(m_DTS_Extension_LastInfo_String);
                }
                return m_DTS_Extension_LastInfo;
            }
        }
        public void SetDTS_Extension_Info(UTCDateTime inNow, DTSExtensionInfo inDTSExtensionInfo)
        {
            if (inNow.SaveLocalYearMonth != DTS_Extension_LastUpdate.SaveLocalYearMonth)
            {
                m_DTS_Extension_LastInfo_String = m_DTS_Extension_CurrentInfo_String;
                m_DTS_Extension_LastInfo = null;
            }
            m_DTS_Extension_CurrentInfo_String = inDTSExtensionInfo.EncodeString;
            m_DTS_Extension_CurrentInfo = null;

            DTS_Extension_LastUpdate = inNow;
        }
        public DTSExtensionInfo GetDTS_Extension_BillingInfo(string inYYYYMM)
        {
            int TargetYYYYMM = int.Parse(inYYYYMM);
            if (int.Parse(DTS_Extension_LastUpdate.SaveLocalYearMonth) > TargetYYYYMM)
            {
                return DTS_Extension_LastInfo;
            }
            else
            {
                return DTS_Extension_CurrentInfo;
            }
        }
        #endregion
		#endregion

		#region ■静的メソッド群 ---DefaultInsert---
        public static void DefaultInsert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            TBLErrorCondition_EventLog TBLErrorCondition_EventLog_Information = new TBLErrorCondition_EventLog();
            TBLErrorCondition_EventLog_Information.IsStartupRecord = true;
            TBLErrorCondition_EventLog_Information.EntryType = EventLogTypeCode.InformationString;
            TBLErrorCondition_EventLog_Information.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_EventLog TBLErrorCondition_EventLog_AuditSuccess = new TBLErrorCondition_EventLog();
            TBLErrorCondition_EventLog_AuditSuccess.IsStartupRecord = true;
            TBLErrorCondition_EventLog_AuditSuccess.EntryType = EventLogTypeCode.AuditSuccessString;
            TBLErrorCondition_EventLog_AuditSuccess.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_Process TBLErrorCondition_Process = new TBLErrorCondition_Process();
            TBLErrorCondition_Process.IsStartupRecord = true;
            TBLErrorCondition_Process.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_DiskSpace TBLErrorCondition_DiskSpace = new TBLErrorCondition_DiskSpace();
            TBLErrorCondition_DiskSpace.IsStartupRecord = true;
            TBLErrorCondition_DiskSpace.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_DiskBusy TBLErrorCondition_DiskBusy = new TBLErrorCondition_DiskBusy();
            TBLErrorCondition_DiskBusy.IsStartupRecord = true;
            TBLErrorCondition_DiskBusy.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_CPUBusy TBLErrorCondition_CPUBusy = new TBLErrorCondition_CPUBusy();
            TBLErrorCondition_CPUBusy.IsStartupRecord = true;
            TBLErrorCondition_CPUBusy.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_VirtualMemory TBLErrorCondition_VirtualMemory = new TBLErrorCondition_VirtualMemory();
            TBLErrorCondition_VirtualMemory.IsStartupRecord = true;
            TBLErrorCondition_VirtualMemory.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_PhysicalMemory TBLErrorCondition_PhysicalMemory = new TBLErrorCondition_PhysicalMemory();
            TBLErrorCondition_PhysicalMemory.IsStartupRecord = true;
            TBLErrorCondition_PhysicalMemory.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_TextLog TBLErrorCondition_TextLog = new TBLErrorCondition_TextLog();
            TBLErrorCondition_TextLog.IsStartupRecord = true;
            TBLErrorCondition_TextLog.Insert(inUCSDBTransactionOwner);

            TBLErrorCondition_DBSpace TBLErrorCondition_DBSpace = new TBLErrorCondition_DBSpace();
            TBLErrorCondition_DBSpace.IsStartupRecord = true;
            TBLErrorCondition_DBSpace.Insert(inUCSDBTransactionOwner);
        }
        #endregion

        #region ■静的メソッド群 ---Create---
        public static void DefaultNotificationInsert(UCSDBTransactionOwner inUCSDBTransactionOwner, string inMailAddr)
        {
            TBLMailNotification TBLMailNotification = doC11T(inUCSDBTransactionOwner);
            doC13T(inUCSDBTransactionOwner, TBLMailNotification, inMailAddr);
            doC31T(inUCSDBTransactionOwner, TBLMailNotification);
        }

        private static TBLMailNotification doC11T(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            TBLMailNotification TBLMailNotification = new TBLMailNotification();
            TBLMailNotification.MailNotificationCD = TBLMailNotification.DefaultCD;
            TBLMailNotification.MailNotificationName = TBLMailNotification.DefaultName;
            TBLMailNotification.IsEnable = true;
            TBLMailNotification.Insert(inUCSDBTransactionOwner);

            return TBLMailNotification;
        }
        private static void doC13T(UCSDBTransactionOwner inUCSDBTransactionOwner, TBLMailNotification inTBLMailNotification, string inMailAddr)
        {
            TBLMailNotificationOnDemand TBLMailNotificationOnDemand = new TBLMailNotificationOnDemand();
            TBLMailNotificationOnDemand.MailNotificationID = inTBLMailNotification.MailNotificationID;
            TBLMailNotificationOnDemand.IsEnable = true;
            TBLMailNotificationOnDemand.MailAddress = inMailAddr;
            TBLMailNotificationOnDemand.Remarks = string.Empty;
            TBLMailNotificationOnDemand.MailDestination = OnDemandDestinationCode.To;
            TBLMailNotificationOnDemand.Insert(inUCSDBTransactionOwner);
        }
        private static void doC31T(UCSDBTransactionOwner inUCSDBTransactionOwner, TBLMailNotification inTBLMailNotification)
        {
            TBLNotificationRoute TBLNotificationRoute = new TBLNotificationRoute();
            TBLNotificationRoute.NotificationRouteCD = TBLNotificationRoute.DefaultCD;
            TBLNotificationRoute.NotificationRouteName = TBLNotificationRoute.DefaultName;
            TBLNotificationRoute.IsEnable = true;
            TBLNotificationRoute.SequenceNumber = 9999;
            TBLNotificationRoute.UseConsoleMessageType = true;
            TBLNotificationRoute.ErrorRecoveryCondition = true;
            TBLNotificationRoute.OccurrenceReasonCondition = OccurrenceReasonConditionCode.Any;
            TBLNotificationRoute.ConsoleMessageTypeInformation = false;
            TBLNotificationRoute.ConsoleMessageTypeWarning = false;
            TBLNotificationRoute.ConsoleMessageTypeError = false;
            TBLNotificationRoute.MailNotificationID = inTBLMailNotification.MailNotificationID;
            TBLNotificationRoute.PhoneNotificationID = string.Empty;
            TBLNotificationRoute.Insert(inUCSDBTransactionOwner);
        }
        #endregion

        #region ■静的メソッド群 ---Drop---
        private static string[] s_CurrentTables = null;
        public static string[] CurrentTables
        {
            get
            {
                if (s_CurrentTables == null)
                {
                    // ORDER CD & ALPHABET----
                    s_CurrentTables = new string[] {
					                // Client
					                "A01T","A03T","A11T","A21T","A22T","A31T","A99T",
					                // Watch
					                "B01T",
					                // Receiver
					                "B02T",
					                // Queue
					                "B03T",
					                // Commander
					                "B04T",
					                // Producer
					                "C01T",
					                // Retriever
					                "C02T",
					                // Case-Matching
					                "C11T","C12T","C13T",
					                // Notification
					                "C21T","C22T","C31T",
					                // ChargeNotification
					                "C99T",
					                // ExtensionData
					                "D01T","D02T",
					                // Weakup
					                "E01T","E02T","E03T","E04T",
					                // Console
					                "J01T","J11T","J13T","J97T","J98T","J99T",
					                // DeleteLog
					                "K01T",
					                // Event Log
					                "Q01T","Q02T","Q03T","Q04T","Q05T",
					                // Edit webform
					                "Q11T","Q12T","Q13T","Q14T","Q17T","Q18T","Q19T",
					                // File Receive
					                "Q21T","Q22T",
					                // Force
					                "Q31T",
					                // ChargeInformation
					                "Q99T",
					                // Statistics
					                "S21T", "S33T",
					                // SystemMessage
					                "V01T",
					};
                }
                return s_CurrentTables;
            }
        }
        private static string[] s_DropTables = null;
        public static string[] DropTables
        {
            get
            {
                if (s_DropTables == null)
                {
                    ArrayList ary = new ArrayList();
                    ary.AddRange(CurrentTables);
                    s_DropTables = (string[])ary.ToArray(typeof(string));
                }
                return s_DropTables;
            }
        }

        public static void DropOwnerTable(string inAppName, TBLOwner inTBLOwner)
        {
            int outD99T_DeleteCount;
            DropOwnerTable(inAppName, inTBLOwner, out outD99T_DeleteCount);
        }
        public static void DropOwnerTable(string inAppName, TBLOwner inTBLOwner, out int outD99T_DeleteCount)
        {
            // 使用開始----
            using (UCSDBConnectOwner DBSConnectOwner = new UCSDBConnectOwner(inAppName, inTBLOwner))
            {
                // D99T
                outD99T_DeleteCount = DeleteD99T(DBSConnectOwner, inTBLOwner.OwnerCD);

                doTruncate(DBSConnectOwner, inTBLOwner.OwnerCD);

                doDrop(DBSConnectOwner, inTBLOwner.OwnerCD);
                // 使用終了----
            }
        }
        public static void TruncateOwnerTable(UCSDBConnectOwner inUCSDBConnectOwner, out int outD99T_DeleteCount)
        {
            outD99T_DeleteCount = DeleteD99T(inUCSDBConnectOwner, inUCSDBConnectOwner.TBLOwner.OwnerCD);

            doTruncate(inUCSDBConnectOwner, inUCSDBConnectOwner.TBLOwner.OwnerCD);
        }

        public static int DeleteD99T(UCSDBConnectOwner inUCSDBConnectOwner, string inOwnerCD)
        {
            return TBLBaseOwner.ExecuteNonQuery(string.Format("Delete From D99T Where D99001 = {0}", DBTableSQLBase.SetDBString(inOwnerCD)), inUCSDBConnectOwner);
        }
        private static void doTruncate(UCSDBConnectOwner inUCSDBConnectOwner, string inOwnerCD)
        {
            foreach (string TableName in DropTables)
            {
                // 上記リストにある単一オーナの情報テーブルを削除
                string QualifiedSQL = TBLBaseOwner.SQLQualification(string.Format("Truncate Table {0}", TableName), inOwnerCD);
                using (SqlCommand TruncateSqlComm = new SqlCommand(QualifiedSQL, inUCSDBConnectOwner.SQLConnection))
                {
                    TruncateSqlComm.ExecuteNonQuery();
                }
            }
        }

        private static void doDrop(UCSDBConnectOwner inUCSDBConnectOwner, string inOwnerCD)
        {
            foreach (string TableName in DropTables)
            {
                // 上記リストにある単一オーナの情報テーブルを削除
                string QualifiedSQL = TBLBaseOwner.SQLQualification(string.Format("Drop Table {0}", TableName), inOwnerCD);
                using (SqlCommand DropSqlComm = new SqlCommand(QualifiedSQL, inUCSDBConnectOwner.SQLConnection))
                {
                    DropSqlComm.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region ■静的メソッド群 ---PageControl---
        public static TBLOwner[] GetTBLOwnerPage(string inSelect, int inStartRecordNumber, int inReadCount, UCSDBConnectCommon inUCSDBConnectCommon)
        {
            return GetTBLOwnerPage(inSelect, inStartRecordNumber, inReadCount, inUCSDBConnectCommon, CommandTimeout);
        }
        public static TBLOwner[] GetTBLOwnerPage(string inSelect, int inStartRecordNumber, int inReadCount, UCSDBConnectCommon inUCSDBConnectCommon, int inCommandTimeout)
        {

            ArrayList AryList = new ArrayList();
            string PageControlSelect = PageControl.GetPageControlSelectString(inSelect, inStartRecordNumber, inReadCount);
            using (SqlCommand cmd = GetSQLCommand(PageControlSelect, inUCSDBConnectCommon, inCommandTimeout))
            {
                using (SqlDataReader Reader = cmd.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        AryList.Add(new TBLOwner(Reader));
                        Reader.NextResult();
                    }
                }
            }

            return (TBLOwner[])AryList.ToArray(typeof(TBLOwner));
        }
        #endregion
	}
}
