/*
 * Holds a text-log error exception setting: four match patterns (folder path, file name, file
 * description, text content), each paired with its own ignore-case flag. The setting is kept in
 * fields and stored in the base class's single ErrorExceptValue string. Each constructor first
 * lets the base constructor run, then SetErrorExceptValue decodes ErrorExceptValue into the
 * fields, and finally GetErrorExceptValue is registered as the base callback that encodes the
 * fields back into ErrorExceptValue. Both directions use an eight-slot BSTRX in Base64 extension
 * form, so the slot order in the two methods must stay identical.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// The parameterless constructor passes ErrorExceptTypeCode.TextLog to the base, while the
    /// reader and encoded-string constructors hand their input to the base unchanged.
    /// </summary>
    public class TBLErrorExcept_TextLog : TBLErrorExcept
    {
        #region TBLErrorExcept_TextLogメンバ

        // フォルダーパス
        private string m_FolderPathPattern;
        /// <summary>
        /// Each pattern field has a matching flag, and all four flags default to true when
        /// ErrorExceptValue is empty.
        /// </summary>
        private bool m_FolderPathIgnoreCase;

        // ファイル名
        private string m_FileNamePattern;
        private bool m_FileNameIgnoreCase;

        // ファイルの説明
        private string m_FileDescriptionPattern;
        private bool m_FileDescriptionIgnoreCase;

        // テキスト内容
        private string m_TextPattern;
        private bool m_TextIgnoreCase;

        #endregion

        #region TBLErrorExcept_TextLogプロパティ

        /// <summary>
        /// ファイルフォルダーパス
        /// </summary>
        public string FolderPathPattern
        {
            set
            {
                m_FolderPathPattern = value;
            }
            get
            {
                return (m_FolderPathPattern);
            }
        }

        /// <summary>
        /// FilesFolderPathPatternのワイルドカードを常時OFFにする
        /// </summary>
        public bool FolderPathIgnoreCase
        {
            set
            {
                m_FolderPathIgnoreCase = value;
            }
            get
            {
                return (m_FolderPathIgnoreCase);
            }
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileNamePattern
        {
            set
            {
                m_FileNamePattern = value;
            }
            get
            {
                return (m_FileNamePattern);
            }
        }

        /// <summary>
        /// FilesFileNamePatternのワイルドカードを常時OFFにする
        /// </summary>
        public bool FileNameIgnoreCase
        {
            set
            {
                m_FileNameIgnoreCase = value;
            }
            get
            {
                return (m_FileNameIgnoreCase);
            }
        }

        /// <summary>
        /// ファイルの説明
        /// </summary>
        public string FileDescriptionPattern
        {
            set
            {
                m_FileDescriptionPattern = value;
            }
            get
            {
                return (m_FileDescriptionPattern);
            }
        }

        /// <summary>
        /// FilesFileDescriptionPatternのワイルドカードを常時OFFにする
        /// </summary>
        public bool FileDescriptionIgnoreCase
        {
            set
            {
                m_FileDescriptionIgnoreCase = value;
            }
            get
            {
                return (m_FileDescriptionIgnoreCase);
            }
        }

        // テキスト内容
        public string TextPattern
        {
            set
            {
                m_TextPattern = value;
            }
            get
            {
                return (m_TextPattern);
            }
        }

        /// <summary>
        /// TextPatternのワイルドカードを常時OFFにする
        /// </summary>
        public bool TextIgnoreCase
        {
            set
            {
                m_TextIgnoreCase = value;
            }
            get
            {
                return (m_TextIgnoreCase);
            }
        }

        #endregion

        #region TBLErrorExcept_TextLogコンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TBLErrorExcept_TextLog() :
            base(ErrorExceptTypeCode.TextLog)
        {
            // C# always runs the base constructor before this body, so whatever ErrorExceptValue
            // the base leaves is what gets decoded here; an empty value yields empty patterns and
            // true flags.
            SetErrorExceptValue();
            // Hands GetErrorExceptValue to the base as a CallBackMethod delegate so the base can
            // have the current field values written back into ErrorExceptValue; all three
            // constructors end with these same two steps.
            SetCallBack(new TBLErrorExcept.CallBackMethod(GetErrorExceptValue));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TBLErrorExcept_TextLog(
            SqlDataReader inSqlReader) :
            base(inSqlReader)
        {
            SetErrorExceptValue();
            SetCallBack(new TBLErrorExcept.CallBackMethod(GetErrorExceptValue));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TBLErrorExcept_TextLog(
            string inEncodeString) :
            base(inEncodeString)
        {
            SetErrorExceptValue();
            SetCallBack(new TBLErrorExcept.CallBackMethod(GetErrorExceptValue));
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 設定からフィールドに反映します
        /// </summary>
        private void SetErrorExceptValue()
        {
            // An empty stored value means there is nothing to decode, so fixed defaults are used
            // instead of building a BSTRX.
            if (ErrorExceptValue.Length == 0)
            {
                m_FolderPathPattern = string.Empty;
                m_FolderPathIgnoreCase = true;
                m_FileNamePattern = string.Empty;
                m_FileNameIgnoreCase = true;
                m_FileDescriptionPattern = string.Empty;
                m_FileDescriptionIgnoreCase = true;
                m_TextPattern = string.Empty;
                m_TextIgnoreCase = true;
            }
            else
            {
                // Slots alternate pattern and flag: 0 and 1 folder path, 2 and 3 file name, 4 and
                // 5 file description, 6 and 7 text. bool.Parse accepts the "True" or "False" text
                // written by GetErrorExceptValue, case-insensitively, and throws FormatException
                // for any other text.
                BSTRX wRet = new BSTRX(ErrorExceptValue, BSTRX.StringStyle.Base64ExtensionString);
                m_FolderPathPattern = wRet[0];
                m_FolderPathIgnoreCase = bool.Parse(wRet[1]);
                m_FileNamePattern = wRet[2];
                m_FileNameIgnoreCase = bool.Parse(wRet[3]);
                m_FileDescriptionPattern = wRet[4];
                m_FileDescriptionIgnoreCase = bool.Parse(wRet[5]);
                m_TextPattern = wRet[6];
                m_TextIgnoreCase = bool.Parse(wRet[7]);
            }
        }

        /// <summary>
        /// フィールドの値を設定に変換します
        /// </summary>
        private void GetErrorExceptValue()
        {
            // Eight slots in the exact order SetErrorExceptValue reads them; bool.ToString
            // produces "True" or "False", which bool.Parse turns back into the same value, so a
            // round trip keeps every field.
            BSTRX wRet = new BSTRX(8);
            wRet[0] = m_FolderPathPattern;
            wRet[1] = m_FolderPathIgnoreCase.ToString();
            wRet[2] = m_FileNamePattern;
            wRet[3] = m_FileNameIgnoreCase.ToString();
            wRet[4] = m_FileDescriptionPattern;
            wRet[5] = m_FileDescriptionIgnoreCase.ToString();
            wRet[6] = m_TextPattern;
            wRet[7] = m_TextIgnoreCase.ToString();
            // Stores the encoded text in ErrorExceptValue, the same property SetErrorExceptValue
            // decodes from.
            ErrorExceptValue = wRet.Base64Extension;
        }

        #endregion
    }
}
