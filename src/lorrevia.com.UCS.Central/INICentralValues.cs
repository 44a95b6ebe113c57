using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Central values (LB4, DTS extension plans), read from "UCSCentralValues.ini" in the INI folder;
    /// a missing file or key gives the coded default. The one settings object re-reads the file when it changed.
    /// </summary>
    public class INICentralValues
    {
        #region Define
        private const string c_FileName = "UCSCentralValues.ini";
        #endregion

        #region Fields
        /// <summary>
        /// Guards creation and reloading so two threads never load or refresh the one object at
        /// once.
        /// </summary>
        private static readonly object s_Lock = new object();
        private static INICentralValues s_Instance;

        private INIFile m_INIFile;
        #endregion

        #region Constructor
        private INICentralValues()
        {
            m_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);
            doLoad();
        }
        #endregion

        #region Instance
        /// <summary>
        /// The settings object, re-read when the file changed since it was read
        /// </summary>
        public static INICentralValues INIInstance
        {
            get
            {
                // Every access takes the lock and checks the file, so a caller should read
                // INIInstance once per operation, as DTSExtensionInfo does.
                lock (s_Lock)
                {
                    if (s_Instance == null)
                    {
                        s_Instance = new INICentralValues();
                    }
                    else if (s_Instance.m_INIFile.Refresh())
                    {
                        // doLoad gives each plan property a new object, so a plan object a caller
                        // already holds keeps the values it was read with.
                        s_Instance.doLoad();
                    }
                    return s_Instance;
                }
            }
        }
        #endregion

        #region Property
        public bool LB4_Enable { get; private set; }

        public INICentralValues_DTS_Extention_Price DTS_Extension_Price_Minimum { get; private set; }

        public INICentralValues_DTS_Extention_Price DTS_Extension_Price_Small { get; private set; }

        public INICentralValues_DTS_Extention_Price DTS_Extension_Price_Medium { get; private set; }

        public INICentralValues_DTS_Extention_Price DTS_Extension_Price_Large { get; private set; }
        #endregion

        #region private
        /// <summary>
        /// A plan's key holds Price, MaximumUploadHostCount, MaximumUploadCount, MaximumUploadSizeGB,
        /// MaximumDownloadHostCount, MaximumDownloadCount, MaximumDownloadSizeGB separated by commas
        /// </summary>
        private void doLoad()
        {
            // LB4 stays disabled unless the key says otherwise.
            LB4_Enable = m_INIFile["LB4_Enable"].GetBoolSingleValue(false);
            // Defaults are in the order listed above, e.g. Minimum costs 1000 with 1 upload host,
            // 100 uploads and 1 GB, and the same three download limits.
            DTS_Extension_Price_Minimum = new INICentralValues_DTS_Extention_Price(m_INIFile["DTS_Extension_Price_Minimum"].Params, new int[] { 1000, 1, 100, 1, 1, 100, 1 });
            DTS_Extension_Price_Small = new INICentralValues_DTS_Extention_Price(m_INIFile["DTS_Extension_Price_Small"].Params, new int[] { 3000, 3, 300, 5, 3, 300, 5 });
            DTS_Extension_Price_Medium = new INICentralValues_DTS_Extention_Price(m_INIFile["DTS_Extension_Price_Medium"].Params, new int[] { 5000, 5, 1000, 20, 5, 1000, 20 });
            DTS_Extension_Price_Large = new INICentralValues_DTS_Extention_Price(m_INIFile["DTS_Extension_Price_Large"].Params, new int[] { 10000, 10, 3000, 100, 10, 3000, 100 });
        }
        #endregion
    }
}
