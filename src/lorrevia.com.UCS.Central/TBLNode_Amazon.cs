/*
 * Holds the Amazon cloud option settings of one TBLNode, which are read from and written back to
 * that node's CloudOptionString. The constructor either applies defaults for an empty string or
 * runs the private EncodeString setter. The setter decodes the string with a CryptoP2 built from
 * the node's NodeID and splits the plain BSTRX text into fields. The getter reverses this, so the
 * string can only be read back using the same NodeID. Decoded values are kept only when doReady
 * passes; otherwise all four fields are cleared.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// クラウドのOption(Amazon)
    /// </summary>
    public class TBLNode_Amazon
    {
        /// <summary>
        /// Node情報
        /// </summary>
        public TBLNode TBLNode
        {
            get;
            private set;
        }

        /// <summary>
        /// 監視するか
        /// </summary>
        public bool UseAPIWatch
        {
            get;
            set;
        }

        /// <summary>
        /// 証明書ID（証明書管理側のキー）
        /// </summary>
        public string CertificateID
        {
            get;
            set;
        }

        /// <summary>
        /// リージョンシステム名
        /// </summary>
        public string RegionSystemName
        {
            get;
            set;
        }

        /// <summary>
        /// インスタンスID
        /// </summary>
        public string InstanceID
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inTBLNode"></param>
        internal TBLNode_Amazon(TBLNode inTBLNode)
        {
            // TBLNode must be set first, because the EncodeString setter reads TBLNode.NodeID.
            TBLNode = inTBLNode;
            if (TBLNode.CloudOptionString.Length == 0)
            {
                doClear();
            }
            else
            {
                EncodeString = TBLNode.CloudOptionString;
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void doClear()
        {
            UseAPIWatch = false;
            CertificateID = String.Empty;
            RegionSystemName = String.Empty;
            InstanceID = String.Empty; 
        }

        /// <summary>
        /// 文字列エンコード⇔デコード
        /// </summary>
        internal string EncodeString
        {
            get
            {
                BSTRX tWrkBSTRX = new BSTRX(5);
                tWrkBSTRX[0] = UseAPIWatch.ToString();
                tWrkBSTRX[1] = CertificateID;
                // Slot 2 is always written empty and skipped on decode, which keeps
                // RegionSystemName and InstanceID at slots 3 and 4.
                tWrkBSTRX[2] = String.Empty;
                tWrkBSTRX[3] = RegionSystemName;
                tWrkBSTRX[4] = InstanceID;

                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                return tWrkCrypto.Encode(tWrkBSTRX.Plain);
            }
            private set
            {
                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                BSTRX tWrkBSTRX = new BSTRX(tWrkCrypto.Decode(value), BSTRX.StringStyle.Plain);

                // A slot 0 that bool.Parse cannot read raises FormatException.
                UseAPIWatch = bool.Parse(tWrkBSTRX[0]);
                CertificateID = tWrkBSTRX[1];
                RegionSystemName = tWrkBSTRX[3];
                InstanceID = tWrkBSTRX[4];

                // Example: a decoded UseAPIWatch of True with an empty InstanceID leaves the same
                // state as doClear, with watching off and every identifier empty.
                if (!doReady())
                {
                    UseAPIWatch = false;
                    CertificateID = String.Empty;
                    RegionSystemName = String.Empty;
                    InstanceID = String.Empty;
                }
            }
        }

        /// <summary>
        /// 正しい情報が入っているか
        /// </summary>
        /// <returns></returns>
        private bool doReady()
        {
            // Returns true only when watching is on and CertificateID, RegionSystemName and
            // InstanceID are all non-empty.
            if (!UseAPIWatch)
            {
                return false;
            }

            if (String.IsNullOrEmpty(CertificateID))
            {
                return false;
            }

            if (String.IsNullOrEmpty(RegionSystemName))
            {
                return false;
            }

            if (String.IsNullOrEmpty(InstanceID))
            {
                return false;
            }

            return true;
        }
    }
}
