/*
 * Maps rows of table A03T to and from TBLEndpoint objects: rows are read through SqlDataReader,
 * and writes use SQL text built from the fields. The static GetTBLEndpoints and GetTBLEndpoint
 * overloads build a command from a connection owner or a transaction owner and pass it to
 * doGetTBLEndpoints or doGetTBLEndpoint, which create instances through SetRecord. Insert, Update
 * and Delete need a transaction owner, require exactly one affected row, and then call
 * TBLDefineUp.UpdateDefineUp in the same transaction. Update and Delete match on the update count
 * column A03903 as well as the key, so a row changed since it was read is left alone. The
 * Information property packs the display endpoint, the use endpoint and the user-agent flag into
 * one string, stored in column A03201 and in slot 5 of EncodeString.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
	/// <summary>
	/// Endpoint情報テーブルの抽象テーブル
	/// </summary>
	public class TBLEndpoint : TBLBaseOwner
	{
		//ユニークキーによる抽出SQL文
		private const string c_UniqueSelect     = "Select * From A03T Where A03000 = {0}";
		/// <summary>
		/// The UPDLOCK hint makes SQL Server hold an update lock on the matched row until the
		/// surrounding transaction ends. This is why only the transaction-owner overloads use this
		/// statement.
		/// </summary>
		private const string c_UniqueSelectLock = "Select * From A03T with (UPDLOCK) Where A03000 = {0}";

		//メンバー
		private string					m_EndpointID;
		/// <summary>
		/// Unlike EndpointID, the node ID, enable flag, type and watch method have public setters.
		/// UpdateSQL writes them back, but it never changes the key column A03000.
		/// </summary>
		private string					m_NodeID;
		private bool					m_IsEnable;
		private EndpointTypeCode		m_EndpointType;
		private WatchLocationTypeCode	m_WatchLocationType;
		private UTCDateTime				m_CreateTime;
		private UTCDateTime				m_UpdateTime;
		/// <summary>
		/// This is the optimistic concurrency counter for column A03903. It starts at 0 for a new
		/// record, UpdateSQL increments it, and Update and Delete compare it in their WHERE
		/// clauses.
		/// </summary>
		private int						m_UpdateCount;
		/// <summary>
		/// m_ForDisplayEndpoint and m_ForUseEndpoint have no columns of their own. They travel
		/// inside the Information string, together with UseHTTPUserAgent.
		/// </summary>
		private string					m_ForDisplayEndpoint;
		private string					m_ForUseEndpoint;

		/// <summary>
		/// SQLの結果からTBLEndpoint[]クラスの一覧を取得（UCSDBConnectOwnerによる新規接続）
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">データベースへの接続先情報</param>
		/// <returns>TBLEndpoint[]クラスの一覧</returns>
		public static TBLEndpoint[] GetTBLEndpoints(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
		{
			// The caller's Select text is run unchanged. Every returned row must therefore contain
			// all the A03T columns that SetRecord reads by name.
			return doGetTBLEndpoints(GetSQLCommand(inSelect, inUCSDBConnectOwner));
		}
		/// <summary>
		/// SQLの結果からTBLEndpoint[]クラスの一覧を取得（UCSDBConnectOwnerによる新規接続）
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBConnectOwner">データベースへの接続先情報</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		/// <returns>TBLEndpoint[]クラスの一覧</returns>
		public static TBLEndpoint[] GetTBLEndpoints(string inSelect,  UCSDBConnectOwner inUCSDBConnectOwner,  int inCommandTimeout)
		{
			return doGetTBLEndpoints(GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
		}
		/// <summary>
		/// SQLの結果からTBLEndpoint[]クラスの一覧を取得（sqlTransactionによるトランザクション処理）
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <returns>TBLEndpoint[]クラスの一覧</returns>
		public static TBLEndpoint[] GetTBLEndpoints(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			return doGetTBLEndpoints(GetSQLCommand(inSelect, inUCSDBTransactionOwner));
		}
		/// <summary>
		/// SQLの結果からTBLEndpoint[]クラスの一覧を取得（sqlTransactionによるトランザクション処理）
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inSelect">Select文</param>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		/// <returns>TBLEndpoint[]クラスの一覧</returns>
		public static TBLEndpoint[] GetTBLEndpoints(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			return doGetTBLEndpoints(GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
		}

		//TBLEndpoints取得処理
		private static TBLEndpoint[] doGetTBLEndpoints(SqlCommand incmd)
		{
			// A list is filled first because the row count is unknown until the reader is
			// exhausted. A query that matches nothing returns an empty array, not null.
			List<TBLEndpoint>
			tmpTBLEndpoints = new List<TBLEndpoint>();

			// The using on incmd disposes the command that the public overload created, so a
			// command passed in here cannot be reused afterwards.
			using (incmd)
			using (SqlDataReader
			tmpSqlReader = incmd.ExecuteReader())
			{
				while (tmpSqlReader.Read())
				{
					TBLEndpoint
					tmpTBLEndpoint = new TBLEndpoint(tmpSqlReader);
					tmpTBLEndpoints.Add(tmpTBLEndpoint);
				}
			}

			return tmpTBLEndpoints.ToArray();
		}

		/// <summary>
		/// 主キーによる抽出（UCSDBConnectOwnerによる新規接続）
		/// </summary>
		/// <param name="inUCSDBConnectOwner">データベースへの接続先情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpoint(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
		{
			// The key goes through SetDBString before it is formatted into the {0} slot of
			// c_UniqueSelect. The other single-row lookups build their text the same way.
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner) );
		}
		/// <summary>
		/// 主キーによる抽出（UCSDBConnectOwnerによる新規接続）
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBConnectOwner">データベースへの接続先情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpoint(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout) );
		}
		/// <summary>
		/// 主キーによる抽出（sqlTransactionによるトランザクション処理）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpoint(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
		{
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner) );
		}
		/// <summary>
		/// 主キーによる抽出（sqlTransactionによるトランザクション処理）
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpoint(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout) );
		}
		/// <summary>
		/// 主キーによる抽出（sqlTransactionによるトランザクション処理）Locking read用
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpointWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
		{
			// Use this only inside a transaction that will go on to update the same row. The lock
			// lasts until that transaction commits or rolls back, and other sessions trying to
			// lock or update the row must wait.
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner) );
		}
		/// <summary>
		/// 主キーによる抽出（sqlTransactionによるトランザクション処理）　Locking read用
		///  //ロックの利用はServerの情報更新時のみ、その他は出来る限り控えること。読込時もロック
		///  //常態化すると他端末での操作に不具合が生じる可能性がある。
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inPrimaryKey">主キー</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		/// <returns>TBLEndpointクラス</returns>
		public static TBLEndpoint GetTBLEndpointWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
		{
			return doGetTBLEndpoint( GetSQLCommand( string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout) );
		}
		//TBLEndpoint取得処理
		private static TBLEndpoint doGetTBLEndpoint(SqlCommand incmd)
		{
			using (incmd)
			using (SqlDataReader
			tmpSqlReader = incmd.ExecuteReader())
			{
				// Both a result with no rows and a failed first Read return null, so callers must
				// check for null. If the key somehow matched more than one row, only the first row
				// would be used.
				if(tmpSqlReader.HasRows == false) return null;

				if(tmpSqlReader.Read() == false) return null;

				return new TBLEndpoint(tmpSqlReader);
			}
		}

		/// <summary>
		/// 新規レコード作成
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// This overload uses the inherited CommandTimeout and delegates to the overload with
			// an explicit timeout.
			Insert(inUCSDBTransactionOwner, CommandTimeout);
		}


		/// <summary>
		/// 新規レコード作成
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
		{
			// InsertSQL is evaluated when the command is built. It stamps m_CreateTime and
			// m_UpdateTime even if the insert later fails.
			using (SqlCommand
			tmpSqlCommand = GetSQLCommand(InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int
				tmpUpCount = tmpSqlCommand.ExecuteNonQuery();

				// Any affected-row count other than 1 throws SQLNonQueryException. In that case
				// UpdateDefineUp below is not reached.
				if(tmpUpCount != 1) throw new SQLNonQueryException("Insert Error : UpCount=" + tmpUpCount.ToString());
			}

			// This runs in the same transaction as the insert. Rolling back that transaction
			// undoes both writes together.
			TBLDefineUp.UpdateDefineUp(inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.Endpoint);
		}
		//Insert用SQL文取得
		private string InsertSQL()
		{
			// A new row gets identical creation and update times. m_UpdateCount keeps its current
			// value, which is 0 after the parameterless constructor.
			m_CreateTime = UTCDateTime.NowDateTime;
			m_UpdateTime.DateTime = m_CreateTime.DateTime;

			// The column order here must match the value order below. A03201 receives the packed
			// Information string, which for a TCPEntry endpoint also refreshes m_ForUseEndpoint as
			// a side effect.
			return "insert into A03T (A03000,A03001,A03002,A03101,A03110,A03201,A03901,A03902,A03903) values ("
			+ DBTableSQLBase.SetDBString(m_EndpointID) + ","
			+ DBTableSQLBase.SetDBString(m_NodeID) + ","
			+ DBTableSQLBase.SetDBBoolString(m_IsEnable) + ","
			+ DBTableSQLBase.SetDBInt((int)m_EndpointType) + ","
			+ DBTableSQLBase.SetDBInt((int)m_WatchLocationType) + ","
			+ DBTableSQLBase.SetDBString(Information) + ","
			+ DBTableSQLBase.SetDBUTCDateTime(m_CreateTime) + ","
			+ DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime) + ","
			+ DBTableSQLBase.SetDBInt(m_UpdateCount)
			+ ")";
		}


		/// <summary>
		/// レコード更新
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// This passes the count as last loaded or saved, so the update succeeds only if the
			// stored A03903 still equals it.
			Update(inUCSDBTransactionOwner,m_UpdateCount,CommandTimeout);
		}
		/// <summary>
		/// レコード更新
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inUpCount">更新対象の更新カウント</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Update(inUCSDBTransactionOwner,inUpCount,CommandTimeout);
		}
		/// <summary>
		/// レコード更新
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inUpCount">更新対象の更新カウント</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// UpdateSQL changes m_UpdateCount and m_UpdateTime before the statement runs. These
			// copies let every failure path restore the values the object had before the call.
			int		tmpOldCount		= m_UpdateCount;
			UTCDateTime tmpOldTime	= new UTCDateTime(m_UpdateTime.DateTime);

			try
			{
				using (SqlCommand
				tmpSqlCommand = GetSQLCommand(UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
				{
					int
					tmpUpCount = tmpSqlCommand.ExecuteNonQuery();

					// Zero affected rows means no row with this key had A03903 equal to inUpCount.
					// Typically another writer has already bumped the count, or the row has been
					// deleted.
					if(tmpUpCount != 1)
					{
						m_UpdateCount	= tmpOldCount;
						m_UpdateTime	= tmpOldTime;

						throw new SQLNonQueryException("Update Error : UpCount=" + tmpUpCount.ToString());
					}
				}

				// This runs only after exactly one row was updated, and it runs in the same
				// transaction as the update.
				TBLDefineUp.UpdateDefineUp(inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.Endpoint);

			}
			catch
			{
				// This restore covers exceptions thrown by command creation, execution or
				// UpdateDefineUp. After a rethrow the object still carries the count it had before
				// the call.
				m_UpdateCount	= tmpOldCount;
				m_UpdateTime	= tmpOldTime;

				throw;
			}
		}
		//Update用SQLの取得
		private string UpdateSQL(int inUpCount)
		{
			// Example: a row loaded with count 5 and updated with inUpCount 5 produces SET
			// A03903=6 WHERE A03903=5. A second update from a copy still holding 5 then matches no
			// row.
			m_UpdateCount++;
			m_UpdateTime = UTCDateTime.NowDateTime;

			// A03901 is rewritten with the stored creation time, so that time stays fixed across
			// updates.
			return "UPDATE A03T SET A03001=" + DBTableSQLBase.SetDBString(m_NodeID)
			+ ",A03002=" + DBTableSQLBase.SetDBBoolString(m_IsEnable)
			+ ",A03101=" + DBTableSQLBase.SetDBInt((int)m_EndpointType)
			+ ",A03110=" + DBTableSQLBase.SetDBInt((int)m_WatchLocationType)
			+ ",A03201=" + DBTableSQLBase.SetDBString(Information)
			+ ",A03901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime)
			+ ",A03902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime)
			+ ",A03903=" + DBTableSQLBase.SetDBInt(m_UpdateCount)
			+ " WHERE A03000 = " + DBTableSQLBase.SetDBString(m_EndpointID)
			+ " and   A03903 = " + DBTableSQLBase.SetDBInt(inUpCount);

		}


		/// <summary>
		/// レコード削除
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
		{
			// This deletes only if the stored count still equals the count this object last saw.
			Delete(inUCSDBTransactionOwner, m_UpdateCount);
		}
		/// <summary>
		/// レコード削除
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inUpCount">削除対象の更新カウント</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
		{
			Delete(inUCSDBTransactionOwner, inUpCount, CommandTimeout);
		}
		/// <summary>
		/// レコード削除
		/// (コマンドタイムアウトの指定は秒単位）
		/// </summary>
		/// <param name="inUCSDBTransactionOwner">トランザクション情報</param>
		/// <param name="inUpCount">削除対象の更新カウント</param>
		/// <param name="inCommandTimeout">コマンドタイムアウト（秒単位）</param>
		public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
		{
			// The delete matches on both the key and the update count. As with Update, a row
			// changed by another writer gives 0 affected rows, and the call then throws.
			using (SqlCommand
			sqlCommand = GetSQLCommand("Delete from A03T WHERE A03000 = " + DBTableSQLBase.SetDBString(m_EndpointID) + " and A03903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
			{
				int
				tmpUpCount = sqlCommand.ExecuteNonQuery();

				if(tmpUpCount != 1) throw new SQLNonQueryException("Delete Error : UpCount=" + tmpUpCount.ToString());
			}

			// UpdateDefineUp is called only after exactly one row was deleted, and in the same
			// transaction.
			TBLDefineUp.UpdateDefineUp(inUCSDBTransactionOwner, TBLDefineUp.DefineUpTypeCode.Endpoint);

		}

		/// <summary>
		/// 文字列情報からインスタンスを生成します。
		/// </summary>
		/// <param name="inEncodeString">InstanceのBase64化文字列</param>
		public TBLEndpoint(string inEncodeString)
		{
			// All fields, including EndpointID and the counters, come from the encoded string.
			// ClearRecord is not called, so nothing here generates a new GUID.
			EncodeString = inEncodeString;
		}
		/// <summary>
		/// クラスの新規生成
		/// </summary>
		public TBLEndpoint()
		{
			ClearRecord();
		}
		/// <summary>
		/// クラスの新規生成（SqlDataReaderによる）
		/// </summary>
		/// <param name="inSqlReader">SqlDataReader</param>
		public TBLEndpoint(SqlDataReader inSqlReader)
		{
			SetRecord(inSqlReader);
		}

		//クラスの初期化
		private void ClearRecord()
		{
			// Each new instance gets a freshly generated ID. Insert stores it as the A03000 key.
			m_EndpointID		= Bridge.Common.GUID.GetGUID();
			m_NodeID			= string.Empty;
			m_IsEnable			= true;
			m_EndpointType		= EndpointTypeCode.InitialType;
			m_WatchLocationType	= WatchLocationTypeCode.InitialType;
			m_ForDisplayEndpoint= string.Empty;
			m_ForUseEndpoint	= string.Empty;
			// This initializes TCPPortInfo to an empty instance so that the Information getter can
			// read it for a TCPEntry endpoint created in code.
			TCPPortInfo			= new TCPPortInfo();

			m_CreateTime		= UTCDateTime.InitialDateTime;
			m_UpdateTime		= UTCDateTime.InitialDateTime;
			m_UpdateCount		= 0;
		}
		//メンバーの設定
		private void SetRecord(SqlDataReader inSqlReader)
		{
			m_EndpointID		= DBSQLControl.GetDBString(inSqlReader["A03000"]);
			m_NodeID			= DBSQLControl.GetDBString(inSqlReader["A03001"]);
			m_IsEnable			= DBSQLControl.GetDBBoolString(inSqlReader["A03002"]);
			m_EndpointType		= (EndpointTypeCode)DBSQLControl.GetDBInt(inSqlReader["A03101"]);
			m_WatchLocationType	= (WatchLocationTypeCode)DBSQLControl.GetDBInt(inSqlReader["A03110"]);
			m_CreateTime		= DBSQLControl.GetDBUTCDateTime(inSqlReader["A03901"]);
			m_UpdateTime		= DBSQLControl.GetDBUTCDateTime(inSqlReader["A03902"]);
			m_UpdateCount		= DBSQLControl.GetDBInt(inSqlReader["A03903"]);

			// Information must be assigned after m_EndpointType. Its setter checks EndpointType to
			// decide whether to rebuild TCPPortInfo from m_ForUseEndpoint.
			Information			= DBSQLControl.GetDBString(inSqlReader["A03201"]);
		}


		/// <summary>
		/// クラスを文字列に変換するときのデーター形式
		/// </summary>
		public string EncodeString
		{
			get
			{
				// The nine slots must stay in step with the indexes the setter reads. Slot 5 holds
				// the Information string, which is itself a Base64Extension-packed BSTRX.
				BSTRX
				tmpBSTRX = new BSTRX(9);
				tmpBSTRX[0]	= m_EndpointID;
				tmpBSTRX[1]	= m_NodeID;
				tmpBSTRX[2]	= m_IsEnable.ToString();
				tmpBSTRX[3]	= ((int)m_EndpointType).ToString();
				tmpBSTRX[4]	= ((int)m_WatchLocationType).ToString();
				tmpBSTRX[5]	= string.Empty;
				// SaveDateTimeWithMillisec keeps milliseconds, and the setter reads the value back
				// with UTCDateTime.Parse.
				tmpBSTRX[6]	= m_CreateTime.SaveDateTimeWithMillisec;
				tmpBSTRX[7]	= m_UpdateTime.SaveDateTimeWithMillisec;
				tmpBSTRX[8]	= m_UpdateCount.ToString();
				// Reading Information here can overwrite m_ForUseEndpoint with the TCPPortInfo
				// encoding when the type is TCPEntry.
				tmpBSTRX[5]	= Information;

				return tmpBSTRX.Base64Extension;
			}
			set
			{
				BSTRX
				tmpBSTRX = new BSTRX(value, BSTRX.StringStyle.Base64);
				m_EndpointID		= tmpBSTRX[0];
				m_NodeID			= tmpBSTRX[1];
				// bool.Parse and int.Parse throw on text they cannot read, so a malformed or
				// truncated string fails here rather than producing default values.
				m_IsEnable			= bool.Parse(tmpBSTRX[2]);
				m_EndpointType		= (EndpointTypeCode)int.Parse(tmpBSTRX[3]);
				m_WatchLocationType	= (WatchLocationTypeCode)int.Parse(tmpBSTRX[4]);
				m_CreateTime		= UTCDateTime.Parse(tmpBSTRX[6]);
				m_UpdateTime		= UTCDateTime.Parse(tmpBSTRX[7]);
				m_UpdateCount		= int.Parse(tmpBSTRX[8]);

				// As in SetRecord, this comes last so that the already-restored EndpointType
				// decides how TCPPortInfo is rebuilt.
				Information			= tmpBSTRX[5];
			}
		}


		/// <summary>
		/// EndpointID（生成時の設定値）
		/// </summary>
		public string EndpointID
		{
			// There is no setter. The ID comes from ClearRecord, a database row or an encoded
			// string.
			get { return m_EndpointID; }
		}

		/// <summary>
		/// NodeID
		/// </summary>
		public string NodeID
		{
			get { return m_NodeID;	}
			set { m_NodeID = value; }
		}
		/// <summary>
		/// 有効設定
		/// </summary>
		public bool IsEnable
		{
			get { return m_IsEnable;	}
			set { m_IsEnable = value; }
		}
		/// <summary>
		/// Endpointの種類
		/// </summary>
		public EndpointTypeCode EndpointType
		{
			get { return m_EndpointType;	}
			set { m_EndpointType = value; }
		}
		/// <summary>
		/// 死活監視方法
		/// </summary>
		public WatchLocationTypeCode WatchLocationType
		{
			get { return m_WatchLocationType;	}
			set { m_WatchLocationType = value; }
		}
		/// <summary>
		/// データ格納セット日時（格納セット時の日付で固定）
		/// </summary>
		public UTCDateTime CreateTime
		{
			get { return m_CreateTime; }
		}
		/// <summary>
		/// データ格納更新日時
		/// </summary>
		public UTCDateTime UpdateTime
		{
			get { return m_UpdateTime; }
		}
		/// <summary>
		/// データ更新カウント
		/// </summary>
		public int UpdateCount
		{
			// This reflects the count after the last successful Update, because a failed Update
			// restores the previous value.
			get { return m_UpdateCount; }
		}
		//形式[展示用]-[監視用entryポイント]-[Http-User-Agent]
		private string Information
		{
			get
			{
				BSTRX
				tmpBSTRX = new BSTRX(3);
				tmpBSTRX[0] = m_ForDisplayEndpoint;
				// For TCPEntry endpoints, the stored use endpoint is always regenerated from
				// TCPPortInfo. A value assigned directly to ForUseEndpoint is replaced when
				// Information is next read.
				if(EndpointType == EndpointTypeCode.TCPEntry)
				{
					m_ForUseEndpoint = TCPPortInfo.EncodeString;
				}
				tmpBSTRX[1] = m_ForUseEndpoint;
				// The flag is written with bool.ToString, and the setter reads it back with
				// bool.Parse.
				tmpBSTRX[2] = UseHTTPUserAgent.ToString();
				return tmpBSTRX.Base64Extension;
			}
			set
			{
				// An empty stored value gives empty endpoints, a fresh TCPPortInfo and
				// UseHTTPUserAgent true.
				if(value.Length == 0)
				{
					m_ForDisplayEndpoint	= string.Empty;
					m_ForUseEndpoint		= string.Empty;
					TCPPortInfo				= new TCPPortInfo();
					UseHTTPUserAgent		= true;
				}
				else
				{
					BSTRX
					tmpBSTRX = new BSTRX(value, BSTRX.StringStyle.Base64);
					m_ForDisplayEndpoint = tmpBSTRX[0];
					m_ForUseEndpoint = tmpBSTRX[1];
					// A packed value with only two items has no flag slot, and then
					// UseHTTPUserAgent is set to false rather than the true used for an empty
					// value.
					if(tmpBSTRX.Items.Length > 2)
					{
						UseHTTPUserAgent = bool.Parse(tmpBSTRX[2]);
					}
					else
					{
						UseHTTPUserAgent = false;
					}

					// Only TCPEntry endpoints parse m_ForUseEndpoint into TCPPortInfo. Every other
					// type gets an empty instance even when a use endpoint string is present.
					if(EndpointType == EndpointTypeCode.TCPEntry)
					{
						TCPPortInfo = new TCPPortInfo(m_ForUseEndpoint);
					}
					else
					{
						TCPPortInfo = new TCPPortInfo();
					}

				}
			}
		}
		/// <summary>
		/// 展示用Endpoint文字列
		/// (業務表示の都合で死活監視用と異なるときの指定）
		/// </summary>
		public string ForDisplayEndpoint
		{
			get { return m_ForDisplayEndpoint; }
			set { m_ForDisplayEndpoint = value; }
		}
		/// <summary>
		/// 死活監視用Endpoint文字列
		/// </summary>
		public string ForUseEndpoint
		{
			get { return m_ForUseEndpoint; }
			set { m_ForUseEndpoint = value; }
		}
		/// <summary>
		/// TCPEntry型用IP:Port一覧
		/// </summary>
		public TCPPortInfo TCPPortInfo { get; private set; }
		/// <summary>
		/// Http-User-Agent ヘッダ を送信するかどうか
		/// </summary>
		public bool UseHTTPUserAgent { get; set; }
	}
}
