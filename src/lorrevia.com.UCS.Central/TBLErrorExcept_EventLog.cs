/*
 * Holds an event log exception rule as eight match settings, mirrored into the base class's
 * encoded ErrorExceptValue string. The settings are three patterns with ignore-case flags, an
 * entry type and a message ID. Each constructor lets the TBLErrorExcept base set that string,
 * decodes it into the fields or uses defaults when it is empty, and then registers
 * GetErrorExceptValue so the base can re-encode the fields. It uses the same eight-slot layout and
 * defaults as the event log error condition, but over ErrorExceptValue.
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
    public class TBLErrorExcept_EventLog : TBLErrorExcept
    {
        private string m_LogNamePattern;
        private bool m_LogNameIgnoreCase;
        /// <summary>
        /// Kept as an enum but carried in slot 2 of the encoded string as its integer value, so the
        /// decoder can use int.Parse and a cast.
        /// </summary>
        private EventLogTypeCode m_EntryType;
        private string m_SourcePattern;
        private bool m_SourceIgnoreCase;
        /// <summary>
        /// A long, round-tripped through long.Parse and ToString. Its default is -1.
        /// </summary>
        private long m_MessageID;
        private string m_MessagePattern;
        private bool m_MessageIgnoreCase;

        public string LogNamePattern {
            get {
                return m_LogNamePattern;
            }
            set {
                m_LogNamePattern = value;
            }
        }

        public bool LogNameIgnoreCase {
            get {
                return m_LogNameIgnoreCase;
            }
            set {
                m_LogNameIgnoreCase = value;
            }
        }

        public EventLogTypeCode EntryType {
            get {
                return m_EntryType;
            }
            set {
                m_EntryType = value;
            }
        }

        public string SourcePattern {
            get {
                return m_SourcePattern;
            }
            set {
                m_SourcePattern = value;
            }
        }

        public bool SourceIgnoreCase {
            get {
                return m_SourceIgnoreCase;
            }
            set {
                m_SourceIgnoreCase = value;
            }
        }

        public long MessageID {
            get {
                return m_MessageID;
            }
            set {
                m_MessageID = value;
            }
        }

        public string MessagePattern {
            get {
                return m_MessagePattern;
            }
            set {
                m_MessagePattern = value;
            }
        }

        public bool MessageIgnoreCase {
            get {
                return m_MessageIgnoreCase;
            }
            set {
                m_MessageIgnoreCase = value;
            }
        }

        /// <summary>
        /// Registers the exception type with the base, then decodes and registers the encoder in
        /// the same order as the other two constructors.
        /// </summary>
        public TBLErrorExcept_EventLog() : base(ErrorExceptTypeCode.EventLog) {
            SetErrorExceptValue();
            SetCallBack(GetErrorExceptValue);
        }

        public TBLErrorExcept_EventLog(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorExceptValue();
            SetCallBack(GetErrorExceptValue);
        }
        public TBLErrorExcept_EventLog(string inEncodeString) : base(inEncodeString) {
            SetErrorExceptValue();
            SetCallBack(GetErrorExceptValue);
        }
        /// <summary>
        /// An empty ErrorExceptValue gives empty patterns, true flags, MessageID -1 and EntryType
        /// as the enum cast of 30. Otherwise slots 0 to 7 are read in order, and any bool.Parse,
        /// int.Parse or long.Parse failure throws FormatException.
        /// </summary>
        private void SetErrorExceptValue() {
            if (ErrorExceptValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_LogNamePattern = string.Empty;
                m_LogNameIgnoreCase = true;
                m_EntryType = (EventLogTypeCode)30;
                m_SourcePattern = string.Empty;
                m_SourceIgnoreCase = true;
                m_MessageID = -1;
                m_MessagePattern = string.Empty;
                m_MessageIgnoreCase = true;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorExceptValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_LogNamePattern = x[0];
                m_LogNameIgnoreCase = bool.Parse(x[1]);
                // The int-to-enum cast performs no range check, so any integer stored in slot 2
                // becomes the entry type.
                m_EntryType = (EventLogTypeCode)int.Parse(x[2]);
                m_SourcePattern = x[3];
                m_SourceIgnoreCase = bool.Parse(x[4]);
                m_MessageID = long.Parse(x[5]);
                m_MessagePattern = x[6];
                m_MessageIgnoreCase = bool.Parse(x[7]);
            }
        }

        /// <summary>
        /// Must keep the slot order of SetErrorExceptValue. Writing the flags with bool.ToString
        /// gives "True" or "False", which bool.Parse accepts on the way back.
        /// </summary>
        private void GetErrorExceptValue() {
            BSTRX x = new BSTRX(8);
            x[0] = m_LogNamePattern;
            x[1] = m_LogNameIgnoreCase.ToString();
            x[2] = ((int)m_EntryType).ToString();
            x[3] = m_SourcePattern;
            x[4] = m_SourceIgnoreCase.ToString();
            x[5] = m_MessageID.ToString();
            x[6] = m_MessagePattern;
            x[7] = m_MessageIgnoreCase.ToString();
            ErrorExceptValue = x.Base64Extension;
        }
    }
}
