/*
 * Holds a text log error condition as four patterns (folder path, file name, file description and
 * text), each with an ignore-case flag, mirrored into the base class's ErrorConditionValue string.
 * Each constructor lets the base set that string, decodes it into the eight fields or uses
 * defaults when it is empty, and then registers GetErrorConditionValue with the base. Pattern
 * strings and flag strings alternate in one fixed eight-slot layout that the encoder and decoder
 * share.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using System.Windows.Forms;

namespace lorrevia.com.UCS.Central
{
    public class TBLErrorCondition_TextLog : TBLErrorCondition {
        /// <summary>
        /// Each pattern field is directly followed by its flag field, which is the same pairing the
        /// encoded slots use: pattern at an even index, flag at the next odd one.
        /// </summary>
        private string m_FolderPathPattern;
        private bool m_FolderPathIgnoreCase;
        private string m_FileNamePattern;
        private bool m_FileNameIgnoreCase;
        private string m_FileDescriptionPattern;
        private bool m_FileDescriptionIgnoreCase;
        private string m_TextPattern;
        private bool m_TextIgnoreCase;
        public string FolderPathPattern {
            get {
                return m_FolderPathPattern;
            }
            set {
                m_FolderPathPattern = value;
            }
        }

        public bool FolderPathIgnoreCase {
            get {
                return m_FolderPathIgnoreCase;
            }
            set {
                m_FolderPathIgnoreCase = value;
            }
        }

        public string FileNamePattern {
            get {
                return m_FileNamePattern;
            }
            set {
                m_FileNamePattern = value;
            }
        }

        public bool FileNameIgnoreCase {
            get {
                return m_FileNameIgnoreCase;
            }
            set {
                m_FileNameIgnoreCase = value;
            }
        }

        public string FileDescriptionPattern {
            get {
                return m_FileDescriptionPattern;
            }
            set {
                m_FileDescriptionPattern = value;
            }
        }

        public bool FileDescriptionIgnoreCase {
            get {
                return m_FileDescriptionIgnoreCase;
            }
            set {
                m_FileDescriptionIgnoreCase = value;
            }
        }

        public string TextPattern {
            get {
                return m_TextPattern;
            }
            set {
                m_TextPattern = value;
            }
        }

        public bool TextIgnoreCase {
            get {
                return m_TextIgnoreCase;
            }
            set {
                m_TextIgnoreCase = value;
            }
        }
        /// <summary>
        /// An empty value sets the first three patterns to empty, the text pattern to "ERROR" and
        /// all four flags to true. Otherwise even slots are taken as patterns and odd slots go
        /// through bool.Parse, which throws FormatException on anything other than true or false in
        /// any letter case.
        /// </summary>
        private void SetErrorConditionValue() {
            if (ErrorConditionValue.Length == 0) {
                //データベースの指定がない->規定値設定
                m_FolderPathPattern = string.Empty;
                m_FolderPathIgnoreCase = true;
                m_FileNamePattern = string.Empty;
                m_FileNameIgnoreCase = true;
                m_FileDescriptionPattern = string.Empty;
                m_FileDescriptionIgnoreCase = true;
                // This is the only non-empty default pattern in the layout.
                m_TextPattern = "ERROR";
                m_TextIgnoreCase = true;
            } else {
                //データベースの指定あり
                BSTRX x = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);//エンコードされているので、デコード。
                m_FolderPathPattern = x[0];
                m_FolderPathIgnoreCase = bool.Parse(x[1]);
                m_FileNamePattern = x[2];
                m_FileNameIgnoreCase = bool.Parse(x[3]);
                m_FileDescriptionPattern = x[4];
                m_FileDescriptionIgnoreCase = bool.Parse(x[5]);
                m_TextPattern = x[6];
                m_TextIgnoreCase = bool.Parse(x[7]);
            }
        }

        /// <summary>
        /// Flags are written with bool.ToString as "True" or "False", which the decoder's
        /// bool.Parse reads back. Defaults encode as "", "True", "", "True", "", "True", "ERROR",
        /// "True".
        /// </summary>
        private void GetErrorConditionValue() {
            BSTRX x = new BSTRX(8);
            x[0] = m_FolderPathPattern;
            x[1] = m_FolderPathIgnoreCase.ToString();
            x[2] = m_FileNamePattern;
            x[3] = m_FileNameIgnoreCase.ToString();
            x[4] = m_FileDescriptionPattern;
            x[5] = m_FileDescriptionIgnoreCase.ToString();
            x[6] = m_TextPattern;
            x[7] = m_TextIgnoreCase.ToString();
            ErrorConditionValue = x.Base64Extension;
        }

        /// <summary>
        /// Placing the constructors after the helpers does not change behaviour. Each one still
        /// decodes after the base constructor and then registers the encoder.
        /// </summary>
        public TBLErrorCondition_TextLog() : base(ErrorConditionTypeCode.TextLog) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        public TBLErrorCondition_TextLog(SqlDataReader inSqlReader) : base(inSqlReader){
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
        public TBLErrorCondition_TextLog(string inEncodeString) : base(inEncodeString) {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }
    }
}
