/*
 * Maps rows of table A21T to TBLErrorExcept objects and back, building SQL text by string
 * concatenation and running it through commands from GetSQLCommand on either a connection owner or
 * a transaction owner. The static readers all pass each row to DB2Object, which reads the type
 * column A21101 and constructs the matching derived class, so each supported type code needs its
 * own case there. Writes first invoke the callback a derived class registers with SetCallBack to
 * refresh ErrorExceptValue, then use A21903 as an optimistic-concurrency counter so that a stale
 * object changes no row and throws. Changes to NodeID and SelectTags are remembered until a
 * successful write, so TBLDefineUp is notified for both the old and the new node and tags.
 * EncodeString turns the same fields into an 11-slot BSTRX string and parses them back.
 */
#region DB BASE
using lorrevia.com.Bridge.Common;										// 2013/05/27
using lorrevia.com.Bridge.DB;											// 2013/05/27
using System;
using System.Data.SqlClient;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// TBLErrorExcept データベーステーブル構成 (標準)
	/// </summary>
	/// 
	/// <remarks>
	/// TBLErrorExcept.UCSDictionary.定義.xlsx に基づきソースコードモジュールを作成する
	///   データベーステーブル構成
	///   SQLクエリー生成
	///   C#ソースコードフレーム (ErrorExceptTypeCode　毎に、派生クラスを追加する)
	/// 
	/// 設計コード、業務処理群
	///   ○Insertメソッド
	///   ○Updateメソッド
	///   ○Deleteメソッド
	///   ○公開プロパティー EncodeString 文字列
	///   ○コンストラクタ TBLErrorExcept(ErrorExceptTypeCode)
	///   ○コンストラクタ TBLErrorExcept(SqlDataReader)
	///   ○コンストラクタ TBLErrorExcept(String = EncodeString)
	///   ○メソッド GetTBLErrorExcept
	///   ○メソッド GetTBLErrorExceptWithLock
	///   ○メソッド GetTBLErrorExcepts
	/// </remarks>
	/// 
	/// <description>
	///   データベーステーブル構成
	///    ===============================================================================================
	///    テーブル項目名							クラスメンバー名			DBアクセス情報
	///    ===============================================================================================
	///    A21000  ErrorExcept Key				m_ErrorExceptID		SelectTag
	///    A21001  所属既成ノードID					m_NodeID					
	///    A21002  回線登録                           m_IsEnable
	///    A21101  異常タイプID						m_ErrorExceptType			SelectTag
	///    A21102  異常タイプ値						m_ErrorExceptValue			
	///    A21802  サービス開始日						m_ServiceStartTime
	///    A21803  サービス終了日						m_ServiceEndTime        　※9999/12/31 23:59:59があれば無期限とする
	///    A21851  SelectTag拡張						m_SelectTag_DBString		Internal
	///    A21901  作成日								m_CreateTime				Internal
	///    A21902  最終更新日							m_UpdateTime				Internal
	///    A21903  UpdateCount						m_UpdateCount				Internal(Increment)
	///   ===============================================================================================
	/// </description>
	public class TBLErrorExcept : TBLBaseOwner_SelectTags
	{
		//-----------------------------------------------------------------------------------------
		// 異常条件・条件見直し
		//-----------------------------------------------------------------------------------------
		public enum ErrorExceptLevelCode
		{
			Node = 100,
			Tag = 200,
			Owner = 900,
		}

		/// <summary>
		/// Derives the scope from the record's own data: a non-empty NodeID gives Node regardless
		/// of tags; with no NodeID, an empty SelectTags array gives Owner and any tag gives Tag.
		/// Example: NodeID "" with SelectTags {"A"} returns Tag.
		/// </summary>
		public ErrorExceptLevelCode ErrorConditionLevel
		{
			get
			{
				if (String.IsNullOrEmpty(NodeID))
				{
					if (SelectTags.Length == 0)
					{
						return ErrorExceptLevelCode.Owner;
					}
					else
					{
						return ErrorExceptLevelCode.Tag;
					}
				}
				else
				{
					return ErrorExceptLevelCode.Node;
				}
			}
		}

		//-----------------------------------------------------------------------------------------
		// SELECT/DB変換文字列生成メソッド
		//-----------------------------------------------------------------------------------------
		private const String c_UniqueSelect = "Select * From A21T Where A21000 = {0}";
		/// <summary>
		/// Same lookup with the SQL Server UPDLOCK hint, which keeps an update lock on the row
		/// until the surrounding transaction ends; only the transaction-owner overloads below use
		/// it.
		/// </summary>
		private const String c_UniqueSelectLock = "Select * From A21T with (UPDLOCK) Where A21000 = {0}";

		/// <summary>
		/// TBLErrorExcept DB2Object 標準メソッド
		/// </summary>
		/// <param name="inSelect">Select string</param>
		/// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
		/// <returns>TBLErrorExceptArray</returns>
		public static TBLErrorExcept[] GetTBLErrorExcepts(String inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
		{
			// inSelect is the complete SQL text and is executed as given; the overloads differ
			// only in whether the command runs on a connection or inside a transaction and whether
			// a timeout is passed.
			return doGetTBLErrorExcepts(GetSQLCommand(inSelect, inUCSDBConnectOwner));
		}
		public static TBLErrorExcept[] GetTBLErrorExcepts(String inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
		{
			return doGetTBLErrorExcepts(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
		}
		public static TBLErrorExcept[] GetTBLErrorExcepts(String inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			return doGetTBLErrorExcepts(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
		}
		public static TBLErrorExcept[] GetTBLErrorExcepts(String inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			return doGetTBLErrorExcepts(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
		}
		/// <summary>
		/// Both the command and the reader are disposed even when mapping a row throws; a query
		/// with no rows yields an empty array, not null.
		/// </summary>
		private static TBLErrorExcept[] doGetTBLErrorExcepts(SqlCommand incmd)
		{
			System.Collections.Generic.List<TBLErrorExcept> pCollection = new System.Collections.Generic.List<TBLErrorExcept>();
			using (incmd)
			using (SqlDataReader sqlReader = incmd.ExecuteReader())
			{
				while (sqlReader.Read())
				{
					TBLErrorExcept wTBLErrorExcept = DB2Object(sqlReader);
					pCollection.Add(wTBLErrorExcept);
				}
			}
			return pCollection.ToArray();
		}
		/// <summary>
		/// Only the type column decides which derived class is built, and that class's
		/// SqlDataReader constructor reads the remaining columns; a stored type code with no case
		/// here throws DBUserException, which aborts the whole GetTBLErrorExcepts call.
		/// </summary>
		private static TBLErrorExcept DB2Object(System.Data.SqlClient.SqlDataReader inSqlReader)
		{
			ErrorExceptTypeCode wErrorExceptType = (ErrorExceptTypeCode)DBSQLControl.GetDBInt(inSqlReader["A21101"]);

			switch (wErrorExceptType)
			{
				case ErrorExceptTypeCode.EventLog: return new TBLErrorExcept_EventLog(inSqlReader);
				case ErrorExceptTypeCode.TextLog: return new TBLErrorExcept_TextLog(inSqlReader);
				//----- 業務コーディング追加 (基本システムライン種別は、ErrorExceptType列挙待を追加してコンストラクタを追加)
				default: throw new DBUserException("TBLErrorExcept ErrorExceptType Error");
			}
		}
		/// <summary>
		/// TBLErrorExcept DB2Object 標準メソッド (独自検索)
		/// </summary>
		/// <param name="inUCSDBConnectOwner">UCSDBConnectOwner</param>
		/// <param name="inPrimaryKey"> / A21000 ErrorExceptID</param>
		/// <returns>TBLErrorExcept オブジェクト</returns>
		public static TBLErrorExcept GetTBLErrorExcept(UCSDBConnectOwner inUCSDBConnectOwner, String inPrimaryKey)
		{
			// The key is passed through SetDBString before it is placed into the WHERE clause; a
			// key with no row returns null instead of throwing.
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
		}
		public static TBLErrorExcept GetTBLErrorExcept(UCSDBConnectOwner inUCSDBConnectOwner, String inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
		}
		public static TBLErrorExcept GetTBLErrorExcept(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey)
		{
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}
		public static TBLErrorExcept GetTBLErrorExcept(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}
		public static TBLErrorExcept GetTBLErrorExceptWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey)
		{
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
		}
		public static TBLErrorExcept GetTBLErrorExceptWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, String inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLErrorExcept(GetSQLCommand(String.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
		}
		/// <summary>
		/// Returns null when the query has no rows; if several rows matched, only the first would
		/// be mapped and the rest ignored.
		/// </summary>
		private static TBLErrorExcept doGetTBLErrorExcept(System.Data.SqlClient.SqlCommand incmd)
		{
			using (incmd)
			using (SqlDataReader sqlReader = incmd.ExecuteReader())
			{
				if (!sqlReader.HasRows)
				{
					return null;
				}
				if (!sqlReader.Read())
				{
					return null;
				}
				return DB2Object(sqlReader);
			}
		}
		//-----------------------------------------------------------------------------------------
		// Internal DB-Access Method (前進更新処理)
		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// TBLErrorExcept INSERT 標準メソッド
		/// </summary>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			Insert(inUCSDBTransactionOwner, CommandTimeout);
		}
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			using (SqlCommand cmd = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int pUpCount = cmd.ExecuteNonQuery();
				// Exactly one inserted row counts as success; any other count throws
				// SQLNonQueryException before TBLDefineUp is called.
				if (pUpCount != 1)
				{
					throw new SQLNonQueryException("Insert Error : UpCount=" + pUpCount.ToString());
				}
			}
			// Once the row exists, TBLDefineUp is told about the current node and tags within the
			// same transaction; the remembered before-values are then dropped because the stored
			// row now matches the object.
			TBLDefineUp.UpdateDefineUp(NodeID, SelectTags, inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.ErrorExcept);

			doClearBefore();
		}
		private String InsertSQL()
		{
			// The callback runs first so a derived class can write its state into
			// m_ErrorExceptValue; create and update time are then stamped with the same instant,
			// and m_UpdateCount is written unchanged, which is 0 for an object made by the
			// type-code constructor.
			m_GetErrorExceptValue();
			m_CreateTime = UTCDateTime.NowDateTime;
			m_UpdateTime.DateTime = m_CreateTime.DateTime;
			return "insert into A21T (A21000,A21001,A21002,A21101,A21102,A21802,A21803,A21851,A21901,A21902,A21903) values ("
				+ DBTableSQLBase.SetDBString(m_ErrorExceptID) + ","
				+ DBTableSQLBase.SetDBString(m_NodeID) + ","
				+ DBTableSQLBase.SetDBBoolString(m_IsEnable) + ","
			+ ((int)m_ErrorExceptType).ToString() + ","
				+ DBTableSQLBase.SetDBString(m_ErrorExceptValue) + ","
				+ DBTableSQLBase.SetDBUTCDateTime(m_ServiceStartTime) + ","
				+ DBTableSQLBase.SetDBUTCDateTime(m_ServiceEndTime) + ","
				+ DBTableSQLBase.SetDBBase64ExtensionString_Null(SelectTag_DBString) + ","
				+ DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + ","
				+ DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + ","
			+ DBTableSQLBase.SetDBInt(m_UpdateCount)
				+ ")";
		}
		/// <summary>
		/// Update 標準メソッド (排他制御, その他)
		/// </summary>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			Update(inUCSDBTransactionOwner, m_UpdateCount, CommandTimeout);
		}
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Update(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// The counter and update time are saved because UpdateSQL advances both before the
			// statement runs; they are put back on every failure path so the object still matches
			// the stored row on a retry.
			int wUpdateCount = m_UpdateCount;
			UTCDateTime wUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);
			try
			{
				// The WHERE clause requires A21903 to equal inUpCount, so the statement succeeds
				// only if nobody wrote the row since it was read. Example: loaded with UpdateCount
				// 3, UpdateSQL sets A21903 to 4 where A21903 = 3; if another writer already made
				// it 4, no row matches, the count is 0, the fields are restored to 3 and an
				// exception is thrown.
				using (SqlCommand cmd = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
				{
					int pUpCount = cmd.ExecuteNonQuery();
					if (pUpCount != 1)
					{
						m_UpdateCount = wUpdateCount;
						m_UpdateTime = wUpdateTime;
						throw new SQLNonQueryException("Update Error : UpCount=" + pUpCount.ToString());
					}
				}
				// When NodeID or SelectTags changed since the last write, TBLDefineUp is notified
				// for the old node and tags before the current ones, so both sides of the move are
				// recorded.
				if (doCheckBeforeUpdate())
				{
					// Only one of the two may have changed; the other before-value is still null,
					// so it is filled from the current value to give UpdateDefineUp a complete old
					// pair.
					if (m_BeforeNodeID == null) { m_BeforeNodeID = NodeID; }
					if (m_BeforeSelectTags == null) { m_BeforeSelectTags = SelectTags; }
					TBLDefineUp.UpdateDefineUp(m_BeforeNodeID, m_BeforeSelectTags, inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.ErrorExcept);
					doClearBefore();
				}
				TBLDefineUp.UpdateDefineUp(NodeID, SelectTags, inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.ErrorExcept);
			}
			catch
			{
				m_UpdateCount = wUpdateCount;
				m_UpdateTime = wUpdateTime;
				throw;
			}
		}
		/// <summary>
		/// Changes the object as well: it runs the callback, adds one to m_UpdateCount and sets
		/// m_UpdateTime to now, so it is called once per Update. The key and the old counter
		/// inUpCount form the WHERE clause, while A21901 is rewritten with the stored creation
		/// time.
		/// </summary>
		private String UpdateSQL(int inUpCount)
		{
			m_GetErrorExceptValue();
			m_UpdateCount++;
			m_UpdateTime = UTCDateTime.NowDateTime;
			return "UPDATE A21T SET A21001=" + DBTableSQLBase.SetDBString(m_NodeID) + ",A21002=" + DBTableSQLBase.SetDBBoolString(m_IsEnable) + ",A21101=" + ((int)m_ErrorExceptType).ToString() + ",A21102=" + DBTableSQLBase.SetDBString(m_ErrorExceptValue) + ",A21802=" + DBTableSQLBase.SetDBUTCDateTime(m_ServiceStartTime) + ",A21803=" + DBTableSQLBase.SetDBUTCDateTime(m_ServiceEndTime) + ",A21851=" + DBTableSQLBase.SetDBBase64ExtensionString_Null(SelectTag_DBString) + ",A21901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + ",A21902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + ",A21903=" + DBTableSQLBase.SetDBInt(m_UpdateCount)
			+ " WHERE A21000 = " + DBTableSQLBase.SetDBString(m_ErrorExceptID) + " and   A21903 = " + DBTableSQLBase.SetDBInt(inUpCount);
		}
		/// <summary>
		/// Update 標準メソッド (削除)
		/// </summary>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// Deletes under the same check as Update: only a row whose A21903 still equals the
			// given counter is removed.
			Delete(inUCSDBTransactionOwner, m_UpdateCount);
		}
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			using (SqlCommand cmd = GetSQLCommand("Delete from A21T WHERE A21000 = " + DBTableSQLBase.SetDBString(m_ErrorExceptID) + " and A21903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
			{
				// One deleted row counts as success; zero means no row had this key with this
				// counter, and the exception is thrown before TBLDefineUp is notified.
				int pUpCount = cmd.ExecuteNonQuery();
				if (pUpCount != 1)
				{
					throw new SQLNonQueryException("Delete Error : UpCount=" + pUpCount.ToString());
				}
			}
			TBLDefineUp.UpdateDefineUp(NodeID, SelectTags, inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.ErrorExcept);

			doClearBefore();
		}

		//-----------------------------------------------------------------------------------------
		// Constructor
		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// TBLErrorExcept コンストラクター
		/// </summary>
		public TBLErrorExcept(ErrorExceptTypeCode inErrorExceptType)
		{
			// Starts a new unsaved record of the given type with a fresh GUID key.
			ClearRecord(inErrorExceptType);
		}
		public TBLErrorExcept(SqlDataReader inSqlReader)
		{
			SetRecord(inSqlReader);
		}
		public TBLErrorExcept(String inEncodeString)
		{
			EncodeString = inEncodeString;
		}
		private void ClearRecord(ErrorExceptTypeCode inErrorExceptType)
		{
			// Defaults for a new record: no node, enabled, service from the current local minute
			// with no end, initial timestamps and counter 0, so the first Update after Insert
			// passes 0.
			m_ErrorExceptID = GUID.GetGUID();
			m_NodeID = String.Empty;
			m_IsEnable = true;
			m_ErrorExceptType = inErrorExceptType;
			m_ErrorExceptValue = String.Empty;
			SetServiceStartTime(UTCDateTime.NowLocalDateTime.DateTime);
			SetServiceEndTimeMaximum();
			SelectTag_DBString = null;
			m_CreateTime = UTCDateTime.InitialDateTime;
			m_UpdateTime = UTCDateTime.InitialDateTime;
			m_UpdateCount = 0;
		}
		private void SetRecord(SqlDataReader inSqlReader)
		{
			// Every column is loaded straight into its field; NodeID's setter is bypassed, so
			// loading leaves no before-value.
			m_ErrorExceptID = DBSQLControl.GetDBString(inSqlReader["A21000"]);
			m_NodeID = DBSQLControl.GetDBString(inSqlReader["A21001"]);
			m_IsEnable = DBSQLControl.GetDBBoolString(inSqlReader["A21002"]);
			m_ErrorExceptType = (ErrorExceptTypeCode)DBSQLControl.GetDBInt(inSqlReader["A21101"]);
			m_ErrorExceptValue = DBSQLControl.GetDBString(inSqlReader["A21102"]);
			m_ServiceStartTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A21802"]);
			m_ServiceEndTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A21803"]);
			SelectTag_DBString = DBSQLControl.GetDBBase64ExtensionString_Null(inSqlReader["A21851"]);
			m_CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A21901"]);
			m_UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["A21902"]);
			m_UpdateCount = DBSQLControl.GetDBInt(inSqlReader["A21903"]);
		}

		//-----------------------------------------------------------------------------------------
		// callback method 
		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// 派生クラス識別子を設定, EncodeString or EncodeArray 直前の内部文字列を最新(State値のセット)
		/// </summary>
		protected delegate void CallBackMethod();
		/// <summary>
		/// Derived classes register here the method that refreshes m_ErrorExceptValue from their
		/// own state; InsertSQL, UpdateSQL and the EncodeString getter invoke it without a null
		/// check, so it must be set before any of them is used.
		/// </summary>
		protected void SetCallBack(CallBackMethod inGetErrorExceptValue)
		{
			m_GetErrorExceptValue = inGetErrorExceptValue;
		}
		private CallBackMethod m_GetErrorExceptValue;

		//-----------------------------------------------------------------------------------------
		// Property
		//-----------------------------------------------------------------------------------------
		public String EncodeString
		// 文字列操作
		{
			get
			{
				// The slot order here must match the indexes read in the setter below; for example
				// slot 3 holds the type code as a decimal integer and slot 10 the encoded select
				// tags.
				m_GetErrorExceptValue();
				BSTRX outEncodeString = new BSTRX(11);
				outEncodeString[0] = m_ErrorExceptID;
				outEncodeString[1] = m_NodeID;
				outEncodeString[2] = m_IsEnable.ToString();
				outEncodeString[3] = ((int)m_ErrorExceptType).ToString();
				outEncodeString[4] = m_ErrorExceptValue;
				outEncodeString[5] = m_ServiceStartTime.SaveDateTimeWithMillisec;
				outEncodeString[6] = m_ServiceEndTime.SaveDateTimeWithMillisec;
				outEncodeString[7] = m_CreateTime.SaveDateTimeWithMillisec;
				outEncodeString[8] = m_UpdateTime.SaveDateTimeWithMillisec;
				outEncodeString[9] = m_UpdateCount.ToString();
				outEncodeString[10] = SelectTag_EncodeString;
				return outEncodeString.Base64Extension;
			}
			set
			{
				// Parses the eleven slots back with Boolean.Parse and Int32.Parse, which throw on
				// malformed text; fields are assigned directly, so NodeID change tracking is not
				// triggered.
				BSTRX pEncodeString;
				pEncodeString = new BSTRX(value);
				m_ErrorExceptID = pEncodeString[0];
				m_NodeID = pEncodeString[1];
				m_IsEnable = Boolean.Parse(pEncodeString[2]);
				m_ErrorExceptType = (ErrorExceptTypeCode)Int32.Parse(pEncodeString[3]);
				m_ErrorExceptValue = pEncodeString[4];
				m_ServiceStartTime = new UTCDateTime(pEncodeString[5]);
				m_ServiceEndTime = new UTCDateTime(pEncodeString[6]);
				m_CreateTime = new UTCDateTime(pEncodeString[7]);
				m_UpdateTime = new UTCDateTime(pEncodeString[8]);
				m_UpdateCount = Int32.Parse(pEncodeString[9]);
				SelectTag_EncodeString = pEncodeString[10];
			}
		}
		public String ErrorExceptID				//A21000 ErrorExcept Key
		//データーベース
		{
			get { return m_ErrorExceptID; }
		}
		private String m_ErrorExceptID;
		//-----------------------------------------------------------------------------------------
		// 一貫メソッド
		//-----------------------------------------------------------------------------------------
		private void doClearBefore()
		{
			// Called after each successful write, once the stored row matches the object.
			m_BeforeNodeID = null;
			m_BeforeSelectTags = null;
		}
		private bool doCheckBeforeUpdate()
		{
			// True when either NodeID or SelectTags holds a remembered earlier value.
			if (m_BeforeNodeID != null) return true;
			if (m_BeforeSelectTags != null) return true;
			return false;
		}

		public String NodeID					//A21001 所属既成ノードID
		{
			get { return m_NodeID; }
			set
			{
				// Only the first change since the last write is remembered: setting N1 to N2 and
				// then N3 keeps N1 as the before-value, and assigning the same value again records
				// nothing.
				if (m_BeforeNodeID == null)
				{
					if (m_NodeID != value) m_BeforeNodeID = m_NodeID;
				}
				m_NodeID = value;
			}
		}
		private String m_NodeID;
		private String m_BeforeNodeID;

		public override String[] SelectTags			//A21851 SelectTag拡張
		{
			get { return base.SelectTags; }
			set
			{
				// The old array is captured before the base setter runs, and the comparison uses
				// the value read back through the getter, so whatever the base setter stores is
				// what gets compared.
				String[] pOld = SelectTags;
				base.SelectTags = value;
				if (m_BeforeSelectTags == null)
				{
					if (!CheckMethod.CompareStrings(pOld, SelectTags, false)) m_BeforeSelectTags = pOld;
				}
			}
		}
		private String[] m_BeforeSelectTags;

		public Boolean IsEnable					//A21002 回線登録
		{
			get { return m_IsEnable; }
			set { m_IsEnable = value; }
		}
		private Boolean m_IsEnable;
		public ErrorExceptTypeCode ErrorExceptType
		// A21101 異常タイプID
		{
			get { return m_ErrorExceptType; }
		}
		private ErrorExceptTypeCode m_ErrorExceptType;

		/// <summary>
		/// Protected so that a derived class's callback can read and write the type-specific value
		/// stored in A21102.
		/// </summary>
		protected String ErrorExceptValue		// A21102 異常タイプ値
		{
			get { return m_ErrorExceptValue; }
			set { m_ErrorExceptValue = value; }
		}
		private String m_ErrorExceptValue;
		public UTCDateTime ServiceStartTime		// A21802 サービス開始日
		{
			get { return m_ServiceStartTime; }
		}
		public void SetServiceStartTime(DateTime inLocalDateTime)
		{
			// Only year through minute of the given local time are used; its seconds and finer
			// parts are dropped and replaced by the trailing zeros. Example: 14:07:42 becomes
			// 14:07 followed by 00000.
			m_ServiceStartTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000")
													+ inLocalDateTime.Month.ToString("00")
													+ inLocalDateTime.Day.ToString("00")
													+ inLocalDateTime.Hour.ToString("00")
													+ inLocalDateTime.Minute.ToString("00")
													+ "00000", true);
		}
		public String EditServiceStartTime()
		{
			return m_ServiceStartTime.ToDisplayLocalDateTime();
		}
		private UTCDateTime m_ServiceStartTime;

		public UTCDateTime ServiceEndTime		// A21803 サービス終了日
		{
			get { return m_ServiceEndTime; }
		}
		public void SetServiceEndTime(DateTime inLocalDateTime)
		{
			// Built like SetServiceStartTime from year through minute, but the digits after the
			// minute are 59999 instead of 00000.
			m_ServiceEndTime = new UTCDateTime(inLocalDateTime.Year.ToString("0000")
													+ inLocalDateTime.Month.ToString("00")
													+ inLocalDateTime.Day.ToString("00")
													+ inLocalDateTime.Hour.ToString("00")
													+ inLocalDateTime.Minute.ToString("00")
													+ "59999", true);
		}
		public void SetServiceEndTimeMaximum()
		{
			// Stores UTCDateTime.MaxDateTime, the value EditServiceEndTime reports as Unlimited;
			// ClearRecord uses it as the default end.
			m_ServiceEndTime = UTCDateTime.MaxDateTime;
		}
		public String EditServiceEndTime()
		{
			// Compares the underlying DateTime values rather than the UTCDateTime instances.
			if (m_ServiceEndTime.DateTime == UTCDateTime.MaxDateTime.DateTime)
			{
				return "Unlimited";
			}
			else
			{
				return m_ServiceEndTime.ToDisplayLocalDateTime();
			}
		}
		private UTCDateTime m_ServiceEndTime;
		// A21901 作成日
		public UTCDateTime CreateTime
		{
			get { return m_CreateTime; }
		}
		private UTCDateTime m_CreateTime;
		// A21902 最終更新日
		public UTCDateTime UpdateTime
		{
			get { return m_UpdateTime; }
		}
		private UTCDateTime m_UpdateTime;
		// A21903 UpdateCount
		public Int32 UpdateCount
		{
			get { return m_UpdateCount; }
		}
		private Int32 m_UpdateCount;
	} //class TBLErrorExcept
}
#endregion
