/*
 * Reads twelve on/off feature flags for one owner attribute code from the settings file it is
 * given, each under the key "OwnerAttribute.<code>.<flag>". The values are copied into read-only
 * properties at construction, so an existing object does not see later changes to the file.
 * INISystemValues.GetINIOwnerAttribute builds a new object on each call.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Functions an owner attribute allows, read from the system values file
    /// (keys "OwnerAttribute.&lt;OwnerAttributeCD&gt;.&lt;Flag&gt;"); a missing key gives the coded default
    /// </summary>
    public class INIOwnerAttribute
    {
        private const string c_KeyPrefix = "OwnerAttribute.";

        internal INIOwnerAttribute(INIFile inINIFile, string inOwnerAttributeCD)
        {
            // For code "A1" this gives keys such as "OwnerAttribute.A1.AllowDTS".
            string tmpPrefix = c_KeyPrefix + inOwnerAttributeCD + ".";

            // When a key is absent, browser download, custom watch, extension data, local LAN
            // watch, statistics and TCP port watch are allowed. Phone calls in every mode, DTS,
            // LB4 and the control agent watch are off.
            AllowBrowserDownload = inINIFile[tmpPrefix + "AllowBrowserDownload"].GetBoolSingleValue(true);
            AllowCallPhone = inINIFile[tmpPrefix + "AllowCallPhone"].GetBoolSingleValue(false);
            AllowCallPhone_Automatic = inINIFile[tmpPrefix + "AllowCallPhone_Automatic"].GetBoolSingleValue(false);
            AllowCallPhone_Manual = inINIFile[tmpPrefix + "AllowCallPhone_Manual"].GetBoolSingleValue(false);
            AllowCustomWatch = inINIFile[tmpPrefix + "AllowCustomWatch"].GetBoolSingleValue(true);
            AllowDTS = inINIFile[tmpPrefix + "AllowDTS"].GetBoolSingleValue(false);
            AllowExtensionData = inINIFile[tmpPrefix + "AllowExtensionData"].GetBoolSingleValue(true);
            AllowLB4 = inINIFile[tmpPrefix + "AllowLB4"].GetBoolSingleValue(false);
            AllowLocalLANWatch = inINIFile[tmpPrefix + "AllowLocalLANWatch"].GetBoolSingleValue(true);
            AllowStatistics = inINIFile[tmpPrefix + "AllowStatistics"].GetBoolSingleValue(true);
            AllowTCPPortWatch = inINIFile[tmpPrefix + "AllowTCPPortWatch"].GetBoolSingleValue(true);
            UseControlAgentWatch = inINIFile[tmpPrefix + "UseControlAgentWatch"].GetBoolSingleValue(false);
        }

        #region Property
        public bool AllowBrowserDownload { get; private set; }

        public bool AllowCallPhone { get; private set; }

        public bool AllowCallPhone_Automatic { get; private set; }

        public bool AllowCallPhone_Manual { get; private set; }

        public bool AllowCustomWatch { get; private set; }

        public bool AllowDTS { get; private set; }

        public bool AllowExtensionData { get; private set; }

        public bool AllowLB4 { get; private set; }

        public bool AllowLocalLANWatch { get; private set; }

        public bool AllowStatistics { get; private set; }

        public bool AllowTCPPortWatch { get; private set; }

        public bool UseControlAgentWatch { get; private set; }
        #endregion
    }
}
