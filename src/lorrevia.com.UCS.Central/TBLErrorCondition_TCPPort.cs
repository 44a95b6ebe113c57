using System;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// ErrorConditionValueの値フォーマットのうち、TCPポート監視の場合
    /// </summary>
    public class TBLErrorCondition_TCPPort : TBLErrorCondition
    {
        /// <summary>
        /// 監視条件タイプ
        /// </summary>
        public enum ConditionTypeCode : int
        {
            /// <summary>
            /// 条件未設定
            /// </summary>
            NoCondition = 100,

            /// <summary>
            /// 文字列
            /// </summary>
            Display = 200,

            /// <summary>
            /// Fully Qualified Domain Name
            /// </summary>
            FQDN = 300,

            /// <summary>
            /// ポート番号
            /// </summary>
            PortNumber = 310,
        }

        /// <summary>
        /// ConditionType
        /// </summary>
        public ConditionTypeCode ConditionType { get; set; }

        /// <summary>
        /// Endpoint string expressed ConditionType
        /// </summary>
        public string EndpointString { get; set; }

        /// <summary>
        /// Response milli seconds
        /// </summary>
        public Int32 ResponseMilliSeconds { get; set; }


        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        public TBLErrorCondition_TCPPort()
            : base(ErrorConditionTypeCode.TCPPort)
        {
            // Runs after the base constructor, which supplies the ErrorConditionValue being
            // parsed.
            SetErrorConditionValue();                       // ErrorConditionValue --> 各要素の内訳情報
            SetCallBack(GetErrorConditionValue);            // 各要素の内訳情報 --> ErrorConditionValue
        }

        /// <summary>
        /// DBから読んだ情報でインスタンスを作成する
        /// </summary>
        /// <param name="inSqlReader">SqlDataReader</param>
        public TBLErrorCondition_TCPPort(SqlDataReader inSqlReader)
            : base(inSqlReader)
        {
            SetErrorConditionValue();                       // ErrorConditionValue --> 各要素の内訳情報
            SetCallBack(GetErrorConditionValue);            // 各要素の内訳情報 --> ErrorConditionValue
        }

        /// <summary>
        /// 文字列表現からインスタンスを作成する
        /// </summary>
        /// <param name="inEncodeString">文字列表現</param>
        public TBLErrorCondition_TCPPort(string inEncodeString)
            : base(inEncodeString)
        {
            SetErrorConditionValue();                       // ErrorConditionValue --> 各要素の内訳情報
            SetCallBack(GetErrorConditionValue);            // 各要素の内訳情報 --> ErrorConditionValue
        }

        /// <summary>
        /// 有る場合はErrorConditionValueの値フォーマットに従って
        /// 各情報に分解し、ない場合はデフォルト値を設定する
        /// </summary>
        void SetErrorConditionValue()
        {
            // With no stored value, the timeout defaults to 10 * 1000 = 10000 ms.
            if (ErrorConditionValue.Length == 0)
            {
                ConditionType = ConditionTypeCode.NoCondition;
                EndpointString = string.Empty;
                ResponseMilliSeconds = 10 * 1000;
                return;
            }

			// Index 0 is the type code, 1 the endpoint and 2 the milliseconds. Parse throws on
			// non-numeric text.
			BSTRX bs = new BSTRX(ErrorConditionValue, BSTRX.StringStyle.Base64Extension);
			// Here code 300 decodes as FQDN and 310 as PortNumber. This differs from the Http and
			// Ping enums, where 300 is Use.
			ConditionType  = (ConditionTypeCode)Int32.Parse(bs[0]);
			EndpointString = bs[1];
			ResponseMilliSeconds = Int32.Parse(bs[2]);
        }

        /// <summary>
        /// ErrorConditionValueの値フォーマットに従って
        /// 各情報を結合し、ErrorConditionValueにセットする
        /// </summary>
        void GetErrorConditionValue()
        {
            // Must write the three fields in the order SetErrorConditionValue reads them.
            BSTRX bs = new BSTRX(3);
            bs[0] = ((Int32)ConditionType).ToString();
            bs[1] = EndpointString;
            bs[2] = ResponseMilliSeconds.ToString();
            ErrorConditionValue = bs.Base64Extension;
        }
    }
}
