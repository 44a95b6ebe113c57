/*
 * Holds a physical memory error condition as a free byte threshold, a free percentage threshold
 * and a minute limit, mirrored into the base class's ErrorConditionValue string. Each constructor
 * decodes that string after the base constructor has set it, with defaults when it is empty. It
 * then registers GetErrorConditionValue so the base can re-encode the fields. The two threshold
 * getters report a stored zero as -1.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Windows.Forms;

namespace lorrevia.com.UCS.Central
{
    public class TBLErrorCondition_PhysicalMemory : TBLErrorCondition {
        private long m_FreeMinBytes;
        private int m_FreeMinPercent;
        private int m_LimitMinutes;

        public long FreeMinBytes {
            get {
                // A stored 0 is reported as -1, so for callers 0 and -1 look the same. The encoder
                // reads the field, not this property, so a 0 is still written as "0".
                if (m_FreeMinBytes==0){
                    return -1;
                }
                return m_FreeMinBytes;
            }
            set {
                m_FreeMinBytes = value;
            }
        }

        public int FreeMinPercent {
            get {
                // Works like FreeMinBytes. After FreeMinPercent = 0 the getter returns -1, but the
                // encoded slot 1 is still "0".
                if (m_FreeMinPercent == 0)
                {
                    return -1;
                }
                return m_FreeMinPercent;
            }
            set {
                m_FreeMinPercent = value;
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

        public TBLErrorCondition_PhysicalMemory() : base(ErrorConditionTypeCode.PhysicalMemory) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        public TBLErrorCondition_PhysicalMemory(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        public TBLErrorCondition_PhysicalMemory(string inEncodeString) : base(inEncodeString) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        /// <summary>
        /// An empty value sets both thresholds to -1 and the limit to 30. Otherwise slots 0, 1 and
        /// 2 are bytes, percent and minutes, parsed with long.Parse, int.Parse and int.Parse. This
        /// layout has no name slot.
        /// </summary>
        private void SetErrorConditionValue() {
            if (ErrorConditionValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_FreeMinBytes = -1;
                m_FreeMinPercent = -1;
                m_LimitMinutes = 30;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_FreeMinBytes = long.Parse(x[0]);
                m_FreeMinPercent = int.Parse(x[1]);
                m_LimitMinutes = int.Parse(x[2]);
            }
        }

        /// <summary>
        /// Writes the raw fields in decoder order, so defaults encode as "-1", "-1" and "30".
        /// </summary>
        private void GetErrorConditionValue() {
            BSTRX x = new BSTRX(3);
            x[0] = m_FreeMinBytes.ToString();
            x[1] = m_FreeMinPercent.ToString();
            x[2] = m_LimitMinutes.ToString();
            ErrorConditionValue = x.Base64Extension;
        }
    }
}
