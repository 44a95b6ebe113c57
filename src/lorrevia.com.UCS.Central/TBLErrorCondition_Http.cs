/*
 * Holds the settings of an HTTP endpoint watch condition. They are stored in the base class's
 * ErrorConditionValue string as a three-slot Base64Extension BSTRX: condition type, endpoint and
 * response time. Each constructor unpacks that string after the base constructor has filled it,
 * then registers GetErrorConditionValue with the base through SetCallBack to pack the properties
 * back in the same order.
 */
using System;

namespace lorrevia.com.UCS.Central
{
    /// <summary>コンソール状態監視条件(Http)</summary>
    public class TBLErrorCondition_Http : TBLErrorCondition
    {
        /// <summary>条件タイプ</summary>
        public enum ConditionTypeCode
        {
            /// <summary>監視しない</summary>
            NoCondition = 100,
            /// <summary>監視データとして扱う</summary>
            Display = 200,
            /// <summary>監視条件にも使用する</summary>
            Use = 300
        }

        /// <summary>条件タイプ</summary>
        public ConditionTypeCode ConditionType { get; set; }

        /// <summary>エンドポイントのURI文字列</summary>
        public string EndpointString { get; set; }

        /// <summary>応答時間                       </summary>
        public int ResponseMilliSeconds { get; set; }

        /// <summary>コンストラクター</summary>
        public TBLErrorCondition_Http() : base(ErrorConditionTypeCode.Http) 
        {
            // Runs after the base constructor, so ErrorConditionValue is already set; an empty
            // value yields the defaults.
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>コンストラクター(DBの現在行データ)</summary>
        public TBLErrorCondition_Http(System.Data.SqlClient.SqlDataReader inSqlReader) : base(inSqlReader) 
        {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>コンストラクター(エンコード文字列から作成)</summary>
        public TBLErrorCondition_Http(string inEncodeString) : base(inEncodeString) 
        {
            SetErrorConditionValue();
            SetCallBack(GetErrorConditionValue);
        }

        /// <summary>リポジトリから設定値を取得</summary>
        private void SetErrorConditionValue()
        {
            // Empty stored value: not watched, no endpoint, 10000 ms response time.
            if (ErrorConditionValue.Length == 0)
            {
                ConditionType = ConditionTypeCode.NoCondition;
                EndpointString = String.Empty;
                ResponseMilliSeconds = 10000;
                return;
            }
            Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(ErrorConditionValue, Bridge.Common.BSTRX.StringStyle.Base64Extension);
            // The condition type is stored as its int (100, 200 or 300). Other ints are cast
            // without a check, and int.Parse throws on non-numeric text.
            ConditionType = (ConditionTypeCode)int.Parse(lbstrx[0]);
            EndpointString = lbstrx[1];
            ResponseMilliSeconds = int.Parse(lbstrx[2]);
        }

        /// <summary>リポジトリへ設定値を設定</summary>
        private void GetErrorConditionValue()
        {
            // Slot order must match SetErrorConditionValue: type as int, endpoint, milliseconds.
            Bridge.Common.BSTRX lbstrx = new Bridge.Common.BSTRX(3);
            lbstrx[0] = ((int)ConditionType).ToString();
            lbstrx[1] = EndpointString;
            lbstrx[2] = ResponseMilliSeconds.ToString();
            ErrorConditionValue = lbstrx.Base64Extension;
        }

    }
}
