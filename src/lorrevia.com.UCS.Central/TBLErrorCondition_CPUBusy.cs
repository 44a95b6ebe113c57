/*
 * Holds the settings of a CPU busy error condition in three typed fields and keeps them in step
 * with the base class's encoded string ErrorConditionValue. Each constructor lets the base set
 * ErrorConditionValue first. SetErrorConditionValue then decodes that string into the fields, or
 * falls back to defaults when it is empty. Last, the constructor registers GetErrorConditionValue
 * with the base so the fields can be encoded back into that string.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Windows.Forms;

namespace lorrevia.com.UCS.Central
{
    public class TBLErrorCondition_CPUBusy : TBLErrorCondition {
        private string m_CPUName;
        private int m_BusyMaxPercent;
        private int m_LimitMinutes;

        public string CPUName {
            get {
                return m_CPUName;
            }
            set {
                m_CPUName = value;
            }
        }

        public int BusyMaxPercent {
            get {
                return m_BusyMaxPercent;
            }
            set {
                m_BusyMaxPercent = value;
            }
        }

        public int LimitMinutes {
            get {
                return m_LimitMinutes;
            }
            set {
                m_LimitMinutes = value;
            }
        }

        /// <summary>
        /// All three constructors decode before they register the callback, because decoding reads
        /// ErrorConditionValue as the base constructor left it.
        /// </summary>
        public TBLErrorCondition_CPUBusy() : base(ErrorConditionTypeCode.CPUBusy) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        public TBLErrorCondition_CPUBusy(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        public TBLErrorCondition_CPUBusy(string inEncodeString) : base(inEncodeString) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        /// <summary>
        /// An empty value yields an empty CPUName, 90 and 15. Otherwise items 0, 1 and 2 become the
        /// name, the percent and the minutes, and int.Parse throws FormatException on an item that
        /// is not a number.
        /// </summary>
        private void SetErrorConditionValue() {
            if (ErrorConditionValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_CPUName = string.Empty;
                m_BusyMaxPercent = 90;
                m_LimitMinutes = 15;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_CPUName = x[0];
                m_BusyMaxPercent = int.Parse(x[1]);
                m_LimitMinutes = int.Parse(x[2]);
            }
        }

        /// <summary>
        /// Writes the items in the order the decoder reads them. A default object encodes as "",
        /// "90" and "15" and decodes back to the same values.
        /// </summary>
        private void GetErrorConditionValue() {
            BSTRX x = new BSTRX(3);
            x[0] = m_CPUName;
            x[1] = m_BusyMaxPercent.ToString();
            x[2] = m_LimitMinutes.ToString();
            ErrorConditionValue = x.Base64Extension;
        }
    }
}
