/*
 * Holds a process error condition as a process name and a minimum and maximum count, mirrored into
 * the base class's encoded ErrorConditionValue string. Each constructor lets the base set the
 * string and then decodes it into the fields, with defaults when it is empty. It then registers
 * GetErrorConditionValue so the base can encode the current fields back into the string.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Windows.Forms;

namespace lorrevia.com.UCS.Central
{
    public class TBLErrorCondition_Process : TBLErrorCondition {
        private string m_ProcessName;
        private int m_ProcessMinCount;
        private int m_ProcessMaxCount;

        public string ProcessName {
            get {
                return m_ProcessName;
            }
            set {
                m_ProcessName = value;
            }
        }

        public int ProcessMinCount {
            get {
                return m_ProcessMinCount;
            }
            set {
                m_ProcessMinCount = value;
            }
        }

        public int ProcessMaxCount {
            get {
                return m_ProcessMaxCount;
            }
            set {
                m_ProcessMaxCount = value;
            }
        }

        /// <summary>
        /// Every constructor has the same two steps, decode and then register, and decoding relies
        /// on the base having already set ErrorConditionValue.
        /// </summary>
        public TBLErrorCondition_Process() : base(ErrorConditionTypeCode.Process) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        public TBLErrorCondition_Process(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        public TBLErrorCondition_Process(string inEncodeString) : base(inEncodeString) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        /// <summary>
        /// An empty value gives an empty ProcessName, a minimum of 1 and a maximum of -1. Otherwise
        /// slots 0 to 2 are read as name, minimum and maximum, and int.Parse throws FormatException
        /// on text that is not a number.
        /// </summary>
        private void SetErrorConditionValue() {
            if (ErrorConditionValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_ProcessName = string.Empty;
                m_ProcessMinCount = 1;
                m_ProcessMaxCount = -1;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_ProcessName = x[0];
                m_ProcessMinCount = int.Parse(x[1]);
                m_ProcessMaxCount = int.Parse(x[2]);
            }
        }

        /// <summary>
        /// Neither this encoder nor the decoder checks that the minimum is at most the maximum.
        /// Defaults encode as "", "1" and "-1".
        /// </summary>
        private void GetErrorConditionValue() {
            BSTRX x = new BSTRX(3);
            x[0] = m_ProcessName;
            x[1] = m_ProcessMinCount.ToString();
            x[2] = m_ProcessMaxCount.ToString();
            ErrorConditionValue = x.Base64Extension;
        }
    }
}
