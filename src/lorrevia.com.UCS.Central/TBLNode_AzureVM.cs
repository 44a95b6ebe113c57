/*
 * Holds the Azure VM cloud option settings of one TBLNode, which are read from and written back to
 * that node's CloudOptionString. The constructor applies defaults when that string is empty and
 * otherwise runs the private EncodeString setter. The setter decodes the string with a CryptoP2
 * built from the node's NodeID and reads seven BSTRX slots into the properties. The getter writes
 * the same slots in the same order and encodes them with that key, so the string can only be read
 * back using the same NodeID. Decoded values are kept as they are.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// クラウドのOption(Azure VM)
    /// </summary>
    public class TBLNode_AzureVM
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
        /// 証明書パスワード
        /// </summary>
        public string CertificatePassword
        {
            get;
            set;
        }

        /// <summary>
        /// サブスクリプションID
        /// </summary>
        public string SubscriptionID
        {
            get;
            set;
        }

        /// <summary>
        /// クラウドサービス名
        /// </summary>
        public string CloudServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// そのロールが含まれるデプロイメント名
        /// </summary>
        public string DeploymentName
        {
            get;
            set;
        }

        /// <summary>
        /// ロール名
        /// </summary>
        public string RoleName
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inTBLNode"></param>
        internal TBLNode_AzureVM(TBLNode inTBLNode)
        {
            // Assigned before EncodeString runs, because decoding is keyed by TBLNode.NodeID.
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
            // Watching is off and every identifier is empty until a non-empty CloudOptionString is
            // decoded.
            UseAPIWatch = false;
            CertificateID = String.Empty;
            CertificatePassword = String.Empty;
            SubscriptionID = String.Empty;
            CloudServiceName = String.Empty;
            DeploymentName = String.Empty;
            RoleName = String.Empty;
        }

        /// <summary>
        /// 文字列エンコード⇔デコード
        /// </summary>
        internal string EncodeString
        {
            get
            {
                // The slot order must match the order the setter reads, from slot 0 for
                // UseAPIWatch to slot 6 for RoleName.
                BSTRX tWrkBSTRX = new BSTRX(7);
                tWrkBSTRX[0] = UseAPIWatch.ToString();
                tWrkBSTRX[1] = CertificateID;
                tWrkBSTRX[2] = CertificatePassword;
                tWrkBSTRX[3] = SubscriptionID;
                tWrkBSTRX[4] = CloudServiceName;
                tWrkBSTRX[5] = DeploymentName;
                tWrkBSTRX[6] = RoleName;

                // The encoded form depends on NodeID, so the same settings produce a different
                // string for a different node.
                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                return tWrkCrypto.Encode(tWrkBSTRX.Plain);
            }
            private set
            {
                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                // There is no readiness check here: a decoded UseAPIWatch of True is kept even if
                // the identifiers are empty.
                BSTRX tWrkBSTRX = new BSTRX(tWrkCrypto.Decode(value), BSTRX.StringStyle.Plain);

                // A slot 0 that bool.Parse cannot read raises FormatException and stops the
                // constructor.
                UseAPIWatch = bool.Parse(tWrkBSTRX[0]);
                CertificateID = tWrkBSTRX[1];
                CertificatePassword = tWrkBSTRX[2];
                SubscriptionID = tWrkBSTRX[3];
                CloudServiceName = tWrkBSTRX[4];
                DeploymentName = tWrkBSTRX[5];
                RoleName = tWrkBSTRX[6];
            }
        }
    }
}
