/*
 * Exception that carries the BRGResultInfo of a failed call, so a handler can read the response
 * and its message ID. Its text comes either from the result's ExceptionMessage or from a
 * caller-supplied message.
 */
using lorrevia.com.Bridge.Common;
using System.Net.Http;

namespace lorrevia.com.Bridge.Rest
{
    public class BRGRestException : UserException
    {
        public BRGResultInfo BRGResultInfo { get; private set; }

        //----------------------------------------------------------------------------------
        /// <summary>
        /// 引数付きコンストラクタです。
        /// </summary>
        /// <param name="inBRGResultInfo">例外情報を指定します。</param>
        public BRGRestException(BRGResultInfo inBRGResultInfo)
            : base(inBRGResultInfo.ExceptionMessage)
        {
            // inBRGResultInfo is dereferenced in the base-constructor call, so a null argument
            // throws before this body runs.
            this.BRGResultInfo = inBRGResultInfo;
        }

        //----------------------------------------------------------------------------------
        /// <summary>
        /// 引数付きコンストラクタです。
        /// </summary>
        /// <param name="inMessage">メッセージを指定します。</param>
        /// <param name="inBRGResultInfo">例外情報を指定します。</param>
        public BRGRestException(string inMessage, BRGResultInfo inBRGResultInfo)
            : base(inMessage)
        {
            // Nothing here dereferences inBRGResultInfo, so this overload accepts null.
            this.BRGResultInfo = inBRGResultInfo;
        }
    }
}
