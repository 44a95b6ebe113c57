/*
 * Holds a database-space error condition's settings: a database name, a minimum free byte count
 * and a minimum free percentage. Each constructor lets the base class load ErrorConditionValue. It
 * then unpacks that value into the three fields. Last, it registers GetErrorConditionValue as the
 * callback that packs the fields back into a three-item Base64Extension BSTRX string.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.LB4.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
	public class TBLErrorCondition_DBSpace: TBLErrorCondition
	{
        private string m_DBName;
        private long m_FreeMinBytes;
        private int m_FreeMinPercent;
        public string DBName { get { return m_DBName; } set { m_DBName = value; } }
        public long FreeMinBytes { get { return m_FreeMinBytes; } set { m_FreeMinBytes = value; } }
        public int FreeMinPercent { get { return m_FreeMinPercent; } set { m_FreeMinPercent = value; } }
        
        public TBLErrorCondition_DBSpace() : base(ErrorConditionTypeCode.DBSpace)
        {
			SetErrorConditionValue();
			SetCallBack(new TBLErrorCondition.CallBackMethod(GetErrorConditionValue));
		}
		public TBLErrorCondition_DBSpace(SqlDataReader inSqlReader) : base(inSqlReader)
        {
			SetErrorConditionValue();
			SetCallBack(new TBLErrorCondition.CallBackMethod(GetErrorConditionValue));
		}
		public TBLErrorCondition_DBSpace(string inEncodeString) : base(inEncodeString)
        {
			SetErrorConditionValue();
			SetCallBack(new TBLErrorCondition.CallBackMethod(GetErrorConditionValue));
		}
		private void SetErrorConditionValue()
        {
			// An empty stored value gives defaults instead of a parse: an empty name, FreeMinBytes
			// -1 and FreeMinPercent 10.
			if (this.ErrorConditionValue.Length == 0)
			{
                this.DBName = string.Empty;
                this.FreeMinBytes = -1;
                this.FreeMinPercent = 10;
			}
			else
			{
				// Items are read by position (0 name, 1 byte minimum, 2 percent minimum), the same
				// order GetErrorConditionValue writes them. long.Parse and int.Parse throw if
				// those items are not numeric text.
				BSTRX wBSTRX = new BSTRX(this.ErrorConditionValue, BSTRX.StringStyle.Base64Extension);
				this.DBName				= wBSTRX[0];
                this.FreeMinBytes       = long.Parse(wBSTRX[1]);
                this.FreeMinPercent     = int.Parse(wBSTRX[2]);
			}
		}
		private void GetErrorConditionValue()
		{
			// Builds exactly three items, so the stored value always matches the positions
			// SetErrorConditionValue reads.
			BSTRX wBSTRX = new BSTRX(3);
			wBSTRX[0]				= this.DBName;
            wBSTRX[1] = this.FreeMinBytes.ToString();
            wBSTRX[2] = this.FreeMinPercent.ToString();
			this.ErrorConditionValue	= wBSTRX.Base64Extension;
		}
	}
}
