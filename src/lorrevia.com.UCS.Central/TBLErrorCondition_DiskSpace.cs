/*
 * Holds a disk free space error condition as a drive name, a byte threshold and a percentage
 * threshold, mirrored into the base class's ErrorConditionValue string. Each constructor lets the
 * base set that string and then decodes it into the fields, with defaults when it is empty. It
 * then registers GetErrorConditionValue so the base can have the fields encoded back.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Windows.Forms;

namespace lorrevia.com.UCS.Central
{
    public class TBLErrorCondition_DiskSpace : TBLErrorCondition {
        private string m_DriveName;
        /// <summary>
        /// Declared long rather than int, so byte counts above int.MaxValue survive both the
        /// long.Parse decode and the ToString encode.
        /// </summary>
        private long m_FreeMinBytes;
        private int m_FreeMinPercent;

        public string DriveName {
            get {
                return m_DriveName;
            }
            set {
                m_DriveName = value;
            }
        }

        public long FreeMinBytes {
            get {
                return m_FreeMinBytes;
            }
            set {
                m_FreeMinBytes = value;
            }
        }

        public int FreeMinPercent {
            get {
                return m_FreeMinPercent;
            }
            set {
                m_FreeMinPercent = value;
            }
        }

        /// <summary>
        /// Decoding happens after the base constructor, which is what supplies ErrorConditionValue
        /// for each constructor form.
        /// </summary>
        public TBLErrorCondition_DiskSpace() : base(ErrorConditionTypeCode.DiskSpace) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        public TBLErrorCondition_DiskSpace(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        public TBLErrorCondition_DiskSpace(string inEncodeString) : base(inEncodeString) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        /// <summary>
        /// An empty value gives an empty DriveName, -1 bytes and 10 percent. Otherwise item 1 goes
        /// through long.Parse and item 2 through int.Parse, and either throws FormatException on
        /// text that is not a number.
        /// </summary>
        private void SetErrorConditionValue() {
            if (ErrorConditionValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_DriveName = string.Empty;
                m_FreeMinBytes = -1;
                m_FreeMinPercent = 10;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_DriveName = x[0];
                m_FreeMinBytes = long.Parse(x[1]);
                m_FreeMinPercent = int.Parse(x[2]);
            }
        }

        /// <summary>
        /// A default object encodes as "", "-1" and "10" in the same slot order the decoder
        /// expects.
        /// </summary>
        private void GetErrorConditionValue() {
            BSTRX x = new BSTRX(3);
            x[0] = m_DriveName;
            x[1] = m_FreeMinBytes.ToString();
            x[2] = m_FreeMinPercent.ToString();
            ErrorConditionValue = x.Base64Extension;
        }
    }
}
