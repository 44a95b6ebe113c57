/*
 * Holds the central system values in one shared object, built lazily from UCSSystemValues.ini in
 * the INI folder. Under a static lock, GetInstance creates the object on the first call. On later
 * calls it asks the INIFile to refresh and reruns doLoad when the file changed. doLoad overwrites
 * the cached properties of that same instance, so callers that keep an older reference also see
 * the new values. Owner-attribute flags and node type names are not cached: they are read from the
 * file on demand under the same lock.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;
using lorrevia.INIStoreV2.UCSCTR;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// System values of the UCS Central, read from "UCSSystemValues.ini" in the INI folder;
    /// a missing file or key gives the coded default. The one settings object re-reads the file when it changed.
    /// </summary>
    public class INISystemValues
    {
        #region Define
        private const string c_FileName = "UCSSystemValues.ini";
        private const string c_NodeTypeKeyPrefix = "NodeType.";
        #endregion

        #region Fields
        /// <summary>
        /// One lock serializes creation, refresh and the on-demand key reads, which all use the
        /// same INIFile.
        /// </summary>
        private static readonly object s_Lock = new object();
        private static INISystemValues s_Instance;

        private INIFile m_INIFile;
        #endregion

        #region Constructor
        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private INISystemValues()
        {
            m_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);
            doLoad();
        }
        #endregion

        #region Instance
        /// <summary>
        /// The settings object (same as GetInstance())
        /// </summary>
        public static INISystemValues INIInstance
        {
            get { return GetInstance(); }
        }

        /// <summary>
        /// The settings object, re-read when the file changed since it was read
        /// </summary>
        public static INISystemValues GetInstance()
        {
            // Lazy creation under the lock means the file is opened and loaded once, even when
            // first calls happen at the same time.
            lock (s_Lock)
            {
                if (s_Instance == null)
                {
                    s_Instance = new INISystemValues();
                }
                else if (s_Instance.m_INIFile.Refresh())
                {
                    // When Refresh reports a change, every cached property is reloaded in place.
                    // When nothing changed, the existing values are returned without parsing
                    // again.
                    s_Instance.doLoad();
                }
                return s_Instance;
            }
        }
        #endregion

        #region Property
        public int CreateOwner_ConsoleMessageHoldingTimeDays { get; private set; }

        public int CreateOwner_ConsoleMessageUnreadHoldingTimeDays { get; private set; }

        public int CreateOwner_NodeActiveHoldingTimeMonths { get; private set; }

        public int CreateOwner_StatisticsTimeZoneMinutes { get; private set; }

        public int CreateOwner_StatusHoldingTimeMinutes { get; private set; }

        public SystemMessageVersionCode CreateOwner_SystemMessageVersion { get; private set; }

        public string Mail_FromAddress { get; private set; }

        public string Twilio_PhoneFromNumber { get; private set; }

        /// <summary>
        /// Relay URL of CloudWatch webhooks (%OwnerCD% and %Token% are replaced)
        /// </summary>
        public string WebHook_RelayPoint_CloudWatch { get; private set; }

        /// <summary>
        /// Relay URL of mail (SendGrid) webhooks (%Token% is replaced)
        /// </summary>
        public string WebHook_RelayPoint_EMail { get; private set; }

        public int Node_Tag_MaximumCount { get; private set; }

        public bool Teams_Enable { get; private set; }

        public string Teams_Pattern { get; private set; }

        public bool Slack_Enable { get; private set; }

        public string Slack_Channel_Pattern { get; private set; }

        public string Slack_UserToken_Pattern { get; private set; }

        public string Slack_BotToken_Pattern { get; private set; }

        public string Node_Display_MultiInstance { get; private set; }

        public string Node_Display_SingleInstance { get; private set; }
        #endregion

        #region Method
        /// <summary>
        /// Functions the owner attribute allows
        /// </summary>
        public INIOwnerAttribute GetINIOwnerAttribute(string inOwnerAttributeCD)
        {
            // A new flag object is built from the current INIFile on each call; nothing is cached
            // per attribute code.
            lock (s_Lock)
            {
                return new INIOwnerAttribute(m_INIFile, inOwnerAttributeCD);
            }
        }

        /// <summary>
        /// Display name of a node type (key "NodeType.&lt;member&gt;")
        /// </summary>
        public string EditNodeType(AllowSalesNodeTypeCode inAllowSalesNodeType)
        {
            lock (s_Lock)
            {
                // The key uses the enum member name, for example "NodeType.LinuxOnAmazon". When
                // that key is absent, the built-in name is returned, here "Linux (Amazon EC2)".
                return m_INIFile[c_NodeTypeKeyPrefix + inAllowSalesNodeType.ToString()].GetStringSingleValue(doGetDefaultNodeTypeName(inAllowSalesNodeType));
            }
        }
        #endregion

        #region private
        private void doLoad()
        {
            // A missing key gives the coded default, for example 30 days when
            // CreateOwner_ConsoleMessageHoldingTimeDays is absent.
            CreateOwner_ConsoleMessageHoldingTimeDays = m_INIFile["CreateOwner_ConsoleMessageHoldingTimeDays"].GetIntSingleValue(30);
            CreateOwner_ConsoleMessageUnreadHoldingTimeDays = m_INIFile["CreateOwner_ConsoleMessageUnreadHoldingTimeDays"].GetIntSingleValue(90);
            CreateOwner_NodeActiveHoldingTimeMonths = m_INIFile["CreateOwner_NodeActiveHoldingTimeMonths"].GetIntSingleValue(13);
            CreateOwner_StatisticsTimeZoneMinutes = m_INIFile["CreateOwner_StatisticsTimeZoneMinutes"].GetIntSingleValue(540);
            // The default is one week: 7 * 24 * 60 = 10080 minutes.
            CreateOwner_StatusHoldingTimeMinutes = m_INIFile["CreateOwner_StatusHoldingTimeMinutes"].GetIntSingleValue(7 * 24 * 60);

            SystemMessageVersionCode tmpVersion;
            // When EnumMethod.TryParse_Number fails, for instance on a missing key read as empty,
            // PATCHVER4_1 is used instead.
            if (!EnumMethod.TryParse_Number(m_INIFile["CreateOwner_SystemMessageVersion"].GetStringSingleValue(string.Empty), out tmpVersion))
            {
                tmpVersion = SystemMessageVersionCode.PATCHVER4_1;
            }
            CreateOwner_SystemMessageVersion = tmpVersion;

            Mail_FromAddress = m_INIFile["Mail_FromAddress"].GetStringSingleValue(string.Empty);
            Twilio_PhoneFromNumber = m_INIFile["Twilio_PhoneFromNumber"].GetStringSingleValue(string.Empty);

            // The %OwnerCD% and %Token% placeholders are kept as written; nothing here replaces
            // them.
            WebHook_RelayPoint_CloudWatch = m_INIFile["WebHook_RelayPoint_CloudWatch"].GetStringSingleValue("https://localhost/WebHook/CloudWatch/%OwnerCD%/%Token%");
            WebHook_RelayPoint_EMail = m_INIFile["WebHook_RelayPoint_EMail"].GetStringSingleValue("https://localhost/WebHook/EMail/%Token%");

            Node_Tag_MaximumCount = m_INIFile["Node_Tag_MaximumCount"].GetIntSingleValue(10);

            Teams_Enable = m_INIFile["Teams_Enable"].GetBoolSingleValue(true);
            // These values are regular-expression texts kept as strings. Nothing here compiles or
            // checks them, so a malformed pattern in the file is cached as written.
            Teams_Pattern = m_INIFile["Teams_Pattern"].GetStringSingleValue(@"https://[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.office(365)?\.com/\S+");
            Slack_Enable = m_INIFile["Slack_Enable"].GetBoolSingleValue(true);
            Slack_Channel_Pattern = m_INIFile["Slack_Channel_Pattern"].GetStringSingleValue(@"#?[a-z0-9_\-]{1,80}");
            Slack_UserToken_Pattern = m_INIFile["Slack_UserToken_Pattern"].GetStringSingleValue(@"xoxp-[A-Za-z0-9\-]+");
            Slack_BotToken_Pattern = m_INIFile["Slack_BotToken_Pattern"].GetStringSingleValue(@"xoxb-[A-Za-z0-9\-]+");

            Node_Display_MultiInstance = m_INIFile["Node_Display_MultiInstance"].GetStringSingleValue("(Multi Instance)");
            Node_Display_SingleInstance = m_INIFile["Node_Display_SingleInstance"].GetStringSingleValue(string.Empty);
        }

        private static string doGetDefaultNodeTypeName(AllowSalesNodeTypeCode inAllowSalesNodeType)
        {
            // Windows and AzureRole190 share "Windows", and Linux and AzureRole290 share "Linux".
            // Any member not listed here falls to "Network Device".
            switch (inAllowSalesNodeType)
            {
                case AllowSalesNodeTypeCode.Windows:
                case AllowSalesNodeTypeCode.AzureRole190:
                    return "Windows";
                case AllowSalesNodeTypeCode.WindowsOnAzureRole:
                    return "Windows (Azure Role)";
                case AllowSalesNodeTypeCode.WindowsOnAzureVM:
                    return "Windows (Azure VM)";
                case AllowSalesNodeTypeCode.WindowsOnAmazon:
                    return "Windows (Amazon EC2)";
                case AllowSalesNodeTypeCode.Linux:
                case AllowSalesNodeTypeCode.AzureRole290:
                    return "Linux";
                case AllowSalesNodeTypeCode.LinuxOnAzureVM:
                    return "Linux (Azure VM)";
                case AllowSalesNodeTypeCode.LinuxOnAmazon:
                    return "Linux (Amazon EC2)";
                case AllowSalesNodeTypeCode.SQLAzure:
                    return "SQL Azure";
                default:
                    return "Network Device";
            }
        }
        #endregion
    }
}
