/*
 * Holds a custom monitor's status on top of TBLMonitorStatus, unpacking the base's MonitorKey and
 * MonitorData strings into typed properties and packing them back. Both constructors let the base
 * load its fields first. They then decode those fields in SetMonitorKeyAndData and register
 * GetMonitorKeyAndData as the base callback that re-encodes the properties. The key holds five
 * BSTRX items and the data six, all in Base64Extension form, so the item order must be the same in
 * both methods.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	public class TBLMonitorStatus_Custom : TBLMonitorStatus
	{
		#region プロパティ

		public string CustomKey1
		{
			get;
			set;
		}

		public string CustomKey2
		{
			get;
			set;
		}

		public string CustomKey3
		{
			get;
			set;
		}

		public string CustomKey4
		{
			get;
			set;
		}

		public string CustomKey5
		{
			get;
			set;
		}

		public string CustomOrderName
		{
			get;
			set;
		}

		public string CustomKeyString
		{
			get;
			set;
		}

		public string CustomValueString
		{
			get;
			set;
		}

		public UTCDateTime LimitOverTime
		{
			get;
			set;
		}

		public float CustomValue
		{
			get;
			set;
		}

		public GraphTypeCode GraphType
		{
			get;
			set;
		}

		#endregion

		#region 初期化

		public TBLMonitorStatus_Custom(string inNodeID,string inNodeInstanceID)
			:base(inNodeID,inNodeInstanceID,MonitorTypeCode.Custom)
		{
			SetMonitorKeyAndData();
			SetCallBack(GetMonitorKeyAndData);
		}

		public TBLMonitorStatus_Custom(SqlDataReader inSqlReader)
			:base(inSqlReader)
		{
			SetMonitorKeyAndData();
			SetCallBack(GetMonitorKeyAndData);
		}

		private void SetMonitorKeyAndData()
		{
			// An empty string means nothing is stored yet, so all five keys become empty strings
			// instead of being parsed.
			if(MonitorKey.Length == 0)
			{
				CustomKey1 = string.Empty;
				CustomKey2 = string.Empty;
				CustomKey3 = string.Empty;
				CustomKey4 = string.Empty;
				CustomKey5 = string.Empty;
			}
			else
			{
				BSTRX wK = new BSTRX(MonitorKey,BSTRX.StringStyle.Base64Extension);
				CustomKey1 = wK[0];
				CustomKey2 = wK[1];
				CustomKey3 = wK[2];
				CustomKey4 = wK[3];
				CustomKey5 = wK[4];
			}

			if(MonitorData.Length == 0)
			{
				CustomOrderName = string.Empty;
				CustomKeyString = string.Empty;
				CustomValueString = string.Empty;
				LimitOverTime = UTCDateTime.InitialDateTime;
				CustomValue = 0;
				GraphType = GraphTypeCode.Plain;
			}
			else
			{
				BSTRX wD = new BSTRX(MonitorData,BSTRX.StringStyle.Base64Extension);
				CustomOrderName = wD[0];
				CustomKeyString = wD[1];
				CustomValueString = wD[2];
				LimitOverTime = new UTCDateTime(wD[3]);
				// Data with four items leaves CustomValue at 0 and GraphType at Plain. With more
				// than four, items 4 and 5 must both exist and parse as a float and an int.
				if(wD.Items.Length > 4)
				{
					CustomValue = float.Parse(wD[4]);
					GraphType = (GraphTypeCode)int.Parse(wD[5]);
				}
				else
				{
					CustomValue = 0;
					GraphType = GraphTypeCode.Plain;
				}
			}
		}

		private void GetMonitorKeyAndData()
		{
			// All six data items are always written, so data saved here always takes the longer
			// branch when it is read back.
			BSTRX wK = new BSTRX(5);
			wK[0] = CustomKey1;
			wK[1] = CustomKey2;
			wK[2] = CustomKey3;
			wK[3] = CustomKey4;
			wK[4] = CustomKey5;
			MonitorKey = wK.Base64Extension;

			BSTRX wD = new BSTRX(6);
			wD[0] = CustomOrderName;
			wD[1] = CustomKeyString;
			wD[2] = CustomValueString;
			wD[3] = LimitOverTime.SaveDateTimeWithMillisec;
			wD[4] = CustomValue.ToString();
			wD[5] = ((int)GraphType).ToString();
			MonitorData = wD.Base64Extension;
		}
		#endregion


		#region ＤＢ管理

		/// <summary>
		/// SortKey2を取得
		/// </summary>
		/// <returns>SortKey2</returns>
		protected override int GetSortKey2()
		{
			return SortKey2;
		}

		public static int SortKey2
		{
			get
			{
				// Fixed value that GetSortKey2 returns for every custom status; the TCP port
				// status uses 3200.
				return 5000;
			}
		}
		protected override string GetSortKey3()
		{
			// Built from CustomOrderName and CustomKeyString through Keys2HexString.
			return TBLMonitorStatus.Keys2HexString(new string[] {CustomOrderName,CustomKeyString });
		}

		public override string GetJxx403()
		{
			return GetJxx403(CustomKey1, CustomKey2, CustomKey3);
		}
		/// <summary>
		/// The static form lets callers compute the same value from raw keys without an instance;
		/// the instance override passes CustomKey1 to CustomKey3.
		/// </summary>
		public static string GetJxx403(string inCustomKey1, string inCustomKey2, string inCustomKey3 )
		{
			return TBLMonitorStatus.Keys2HexString(new string[] { inCustomKey1, inCustomKey2, inCustomKey3});
		}

		public override string GetJxx405()
		{
			return GetJxx405(CustomKey4, CustomKey5);
		}
		/// <summary>
		/// Same pattern as GetJxx403, using CustomKey4 and CustomKey5.
		/// </summary>
		public static string GetJxx405(string inCustomKey4, string inCustomKey5 )
		{
			return TBLMonitorStatus.Keys2HexString(new string[] { inCustomKey4, inCustomKey5});
		}

		#endregion

	}
}
