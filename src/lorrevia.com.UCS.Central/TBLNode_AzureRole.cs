/*
 * Holds the Azure role cloud option settings of one TBLNode, which are read from and written back
 * to that node's CloudOptionString. The constructor applies defaults when the string is empty and
 * otherwise runs the private EncodeString setter. The setter decodes the string with a CryptoP2
 * built from the node's NodeID and splits the plain BSTRX text into eight slots. The getter writes
 * the same eight slots in the same order and encodes them with that key. Unlike the Amazon option,
 * decoded values are kept as they are, with no completeness check.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// クラウドのOption(Azure Role)
    /// </summary>
    public class TBLNode_AzureRole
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
        /// このRoleのフォローするDeployment
        /// </summary>
        public FollowupAzureDeploymentSlotTypeCode FollowupAzureDeploymentSlotType
        {
            get;
            set;
        }

        /// <summary>
        /// Production（本番環境）を監視するか
        /// </summary>
        public bool UseAPIWatch_Production
        {
            get;
            set;
        }

        /// <summary>
        /// Staging（Swap用ステージ環境）を監視するか
        /// </summary>
        public bool UseAPIWatch_Staging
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
        /// ホスト名
        /// </summary>
        public string HostedServiceName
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
        internal TBLNode_AzureRole(TBLNode inTBLNode)
        {
            // Assigned first because the EncodeString setter reads TBLNode.NodeID.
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
            // NoFollowup is the default for both an empty CloudOptionString and a new node.
            FollowupAzureDeploymentSlotType = FollowupAzureDeploymentSlotTypeCode.NoFollowup;
            UseAPIWatch_Production = false;
            UseAPIWatch_Staging = false;
            CertificateID = String.Empty;
            CertificatePassword = String.Empty;
            SubscriptionID = String.Empty;
            HostedServiceName = String.Empty;
            RoleName = String.Empty;
        }

        /// <summary>
        /// 文字列エンコード⇔デコード
        /// </summary>
        internal string EncodeString
        {
            get
            {
                BSTRX tWrkBSTRX = new BSTRX(8);
                // The enum is stored as its integer value, which the setter casts back.
                tWrkBSTRX[0] = ((int)FollowupAzureDeploymentSlotType).ToString();
                tWrkBSTRX[1] = UseAPIWatch_Production.ToString();
                tWrkBSTRX[2] = UseAPIWatch_Staging.ToString();
                tWrkBSTRX[3] = CertificateID;
                // The certificate password is part of the encoded string, so it travels wherever
                // CloudOptionString goes.
                tWrkBSTRX[4] = CertificatePassword;
                tWrkBSTRX[5] = SubscriptionID;
                tWrkBSTRX[6] = HostedServiceName;
                tWrkBSTRX[7] = RoleName;

                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                return tWrkCrypto.Encode(tWrkBSTRX.Plain);
            }
            private set
            {
                CryptoP2 tWrkCrypto = new CryptoP2(TBLNode.NodeID);
                // int.Parse and bool.Parse raise FormatException on malformed slots 0 to 2.
                BSTRX tWrkBSTRX = new BSTRX(tWrkCrypto.Decode(value), BSTRX.StringStyle.Plain);

                // The cast accepts any integer, even one that matches no named value of
                // FollowupAzureDeploymentSlotTypeCode.
                FollowupAzureDeploymentSlotType = (FollowupAzureDeploymentSlotTypeCode)int.Parse(tWrkBSTRX[0]);
                UseAPIWatch_Production = bool.Parse(tWrkBSTRX[1]);
                UseAPIWatch_Staging = bool.Parse(tWrkBSTRX[2]);
                CertificateID = tWrkBSTRX[3];
                CertificatePassword = tWrkBSTRX[4];
                SubscriptionID = tWrkBSTRX[5];
                HostedServiceName = tWrkBSTRX[6];
                RoleName = tWrkBSTRX[7];
            }
        }
    }
}
