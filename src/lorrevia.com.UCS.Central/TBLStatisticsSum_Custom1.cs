/*
 * Accumulates custom-monitor statistics in one summary row: five keys, an order name, a key
 * string, a graph type, a watch time in milliseconds, and minimum, maximum and total values. A row
 * starts from a TBLStatisticsMonitor_Custom1's MNTCustom1 and grows through Add. GetStatisticsData
 * saves it as a twelve-item Base64Extension BSTRX string, which the SqlDataReader constructor
 * reads back by the same positions. The GetJxx40x overrides build sort and lookup keys from the
 * order name, keys and key string, partly through TBLMonitorStatus_Custom.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
	public class TBLStatisticsSum_Custom1: TBLStatisticsSum
	{
		public string					CustomKey1
        {
            get;
            private set;
        }
		public string					CustomKey2
        {
            get;
            private set;
        }
		public string					CustomKey3
        {
            get;
            private set;
        }
		public string					CustomKey4
        {
            get;
            private set;
        }
		public string					CustomKey5
        {
            get;
            private set;
        }
		public string					CustomOrderName
        {
            get;
            private set;
        }
		public string					CustomKeyString
        {
            get;
            private set;
        }
		public GraphTypeCode			GraphType
        {
            get;
            private set;
        }
		public double					WatchTimeMilliSeconds
        {
            get;
            private set;
        }
		public float					MinimumCustomValue
        {
            get;
            private set;
        }
		public float					MaximumCustomValue
        {
            get;
            private set;
        }
		public double					TotalCustomValue
        {
            get;
            private set;
        }
		/// <summary>
		/// Divides the total by watch time, not by a sample count. A total of 500 over 2000 ms
		/// gives 0.25. A zero watch time returns 0 instead of dividing.
		/// </summary>
		public float					AverageCustomValue
        {
            get
            {
                if (WatchTimeMilliSeconds == 0)
                {
                    return 0;
                }
                return (float)(TotalCustomValue / WatchTimeMilliSeconds);
            }
        }
        public TBLStatisticsSum_Custom1(StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsMonitor_Custom1 inTBLStatisticsMonitor_Custom1, int inStatisticsTimeZoneMinutes)
			:base(inStatisticsSumType, inTBLStatisticsMonitor_Custom1, inStatisticsTimeZoneMinutes)
        {
			CustomKey1					= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKey1;
			CustomKey2					= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKey2;
			CustomKey3					= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKey3;
			CustomKey4					= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKey4;
			CustomKey5					= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKey5;
			CustomOrderName				= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomOrderName;
			CustomKeyString				= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomKeyString;
			GraphType					= this.doGetGraphType(inTBLStatisticsMonitor_Custom1.MNTCustom1);
			WatchTimeMilliSeconds		= inTBLStatisticsMonitor_Custom1.MNTCustom1.WatchMilliSeconds;
			MinimumCustomValue			= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Minimum;
			MaximumCustomValue			= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Maximum;
			TotalCustomValue			= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Total;
		}
        /// <summary>
        /// A raw GraphType of exactly 200 maps to Rate; every other value maps to Plain.
        /// </summary>
        private GraphTypeCode doGetGraphType(MNTCustom1 inMNTCustom1)
        {
            if (inMNTCustom1.GraphType == 200)
            {
                return GraphTypeCode.Rate;
            }
            return GraphTypeCode.Plain;
        }
        /// <summary>
        /// The newest sample overwrites the order name and graph type, while watch time and total
        /// are summed. The five keys and key string stay as the constructor set them.
        /// </summary>
        public void Add(TBLStatisticsMonitor_Custom1 inTBLStatisticsMonitor_Custom1)
        {
			CustomOrderName				= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomOrderName;
			GraphType					= this.doGetGraphType(inTBLStatisticsMonitor_Custom1.MNTCustom1);
			WatchTimeMilliSeconds		+= inTBLStatisticsMonitor_Custom1.MNTCustom1.WatchMilliSeconds;
			// Minimum and maximum only widen. With a minimum of 3 and a maximum of 9, a sample
			// with minimum 2 and maximum 7 leaves the minimum at 2 and the maximum at 9.
			if (MinimumCustomValue > inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Minimum)
			{
				MinimumCustomValue = inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Minimum;
			}
			if (MaximumCustomValue < inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Maximum)
			{
				MaximumCustomValue = inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Maximum;
			}
			TotalCustomValue			+= inTBLStatisticsMonitor_Custom1.MNTCustom1.CustomValue_Total;
		}
        public TBLStatisticsSum_Custom1(JxxConst inJxxConst, SqlDataReader inSqlReader)
			:base(inJxxConst, inSqlReader)
        {
			// Positions 0 to 11 must match GetStatisticsData. GraphType is read as its stored
			// integer, and the numbers are parsed with the current culture's format, which
			// ToString also uses.
			BSTRX wBSTRX				= new BSTRX(this.StatisticsData, BSTRX.StringStyle.Base64Extension);
			CustomKey1					= wBSTRX[0];
			CustomKey2					= wBSTRX[1];
			CustomKey3					= wBSTRX[2];
			CustomKey4					= wBSTRX[3];
			CustomKey5					= wBSTRX[4];
			CustomOrderName				= wBSTRX[5];
			CustomKeyString				= wBSTRX[6];
			GraphType					= (GraphTypeCode)(int.Parse(wBSTRX[7]));
			WatchTimeMilliSeconds		= double.Parse(wBSTRX[8]);
			MinimumCustomValue			= float.Parse(wBSTRX[9]);
			MaximumCustomValue			= float.Parse(wBSTRX[10]);
			TotalCustomValue			= double.Parse(wBSTRX[11]);
		}
        protected override void GetStatisticsData()
        {
			// Twelve items in the fixed order the reader constructor expects.
			BSTRX wBSTRX = new BSTRX(12);
			wBSTRX[0]					= this.CustomKey1;
			wBSTRX[1]					= this.CustomKey2;
			wBSTRX[2]					= this.CustomKey3;
			wBSTRX[3]					= this.CustomKey4;
			wBSTRX[4]					= this.CustomKey5;
			wBSTRX[5]					= this.CustomOrderName;
			wBSTRX[6]					= this.CustomKeyString;
			// The enum is stored as its integer so the reader can cast it back.
			wBSTRX[7]					= ((int)(this.GraphType)).ToString();
			wBSTRX[8]					= this.WatchTimeMilliSeconds.ToString();
			wBSTRX[9]					= this.MinimumCustomValue.ToString();
			wBSTRX[10]					= this.MaximumCustomValue.ToString();
			wBSTRX[11]					= this.TotalCustomValue.ToString();
			this.StatisticsData			= wBSTRX.Base64Extension;
		}
		public override int GetJxx401()
		{
			return TBLMonitorStatus_Custom.SortKey2;
		}
		public override string GetJxx402()
		{
			// Hex-encodes the order name; DecodeJxx402 turns such a value back into the name.
			return ConvertMethod.String2HexString(this.CustomOrderName);
		}
		public static string DecodeJxx402(string inHexString)
		{
			return ConvertMethod.HexString2String(inHexString);
		}
		public override string GetJxx403()
		{
			// Keys 1 to 3 form this key, and keys 4 and 5 form GetJxx405.
			return TBLMonitorStatus_Custom.GetJxx403(this.CustomKey1, this.CustomKey2, this.CustomKey3);
		}
		public override string GetJxx404()
		{
			return ConvertMethod.String2HexString(this.CustomKeyString);
		}
		public override string GetJxx405()
		{
			return TBLMonitorStatus_Custom.GetJxx405(this.CustomKey4, this.CustomKey5);
		}
		/// <summary>
		/// Recovers the key string by hex-decoding a value produced by GetJxx404.
		/// </summary>
		public static void DecodeInstanceSortKey(string inJxx404, string inJxx405, out string outCustomKeyString)
		{
			outCustomKeyString			= ConvertMethod.HexString2String(inJxx404);
		}
    }
}
