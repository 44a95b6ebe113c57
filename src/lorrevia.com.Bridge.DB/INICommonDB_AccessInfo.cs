/*
 * Reads a common database's connection settings once, in the constructor, from an INI file named
 * after the database ID in the Bridge INI folder, and exposes them as read-only properties.
 * Dispose holds nothing to release.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// Access information of a common database, read from "CommonDB_&lt;DatabaseID&gt;.ini" in the Bridge INI folder;
    /// a missing file or key gives the coded default
    /// </summary>
    public class INICommonDB_AccessInfo : IDisposable
    {
        public enum DatabaseIDCode
        {
            DTASTAR_INICENTRALENV,
        }

        public INICommonDB_AccessInfo(DatabaseIDCode inDatabaseID)
        {
            // For DTASTAR_INICENTRALENV the file name is "CommonDB_DTASTAR_INICENTRALENV.ini".
            INIFile tmpINIFile = new INIFile(new BRGEnvironments(BRGEnvironments.BridgeSystemCD).INIFileFolderPath, "CommonDB_" + inDatabaseID.ToString() + ".ini", false);

            // Integer keys fall back to their default when missing or not an integer, so a value
            // of "abc" gives 15 seconds here.
            ConnectionTimeoutSeconds = tmpINIFile["ConnectionTimeoutSeconds"].GetIntSingleValue(15);
            CommandTimeoutSeconds = tmpINIFile["CommandTimeoutSeconds"].GetIntSingleValue(30);
            CreateDBTimeoutSeconds = tmpINIFile["CreateDBTimeoutSeconds"].GetIntSingleValue(600);
            MaxPoolSize = tmpINIFile["MaxPoolSize"].GetIntSingleValue(100);
            // String keys fall back only when the value read is null; an empty value is kept, so
            // an empty FQDN stays empty.
            FQDN = tmpINIFile["FQDN"].GetStringSingleValue("localhost");
            Port = tmpINIFile["Port"].GetIntSingleValue(1433);
            DBName = tmpINIFile["DBName"].GetStringSingleValue("UCSCommon");
            DBUser = tmpINIFile["DBUser"].GetStringSingleValue("sa");
            DBPassword = tmpINIFile["DBPassword"].GetStringSingleValue(string.Empty);
        }

        #region Property
        public int ConnectionTimeoutSeconds { get; private set; }

        public int CommandTimeoutSeconds { get; private set; }

        public int CreateDBTimeoutSeconds { get; private set; }

        public int MaxPoolSize { get; private set; }

        public string FQDN { get; private set; }

        public int Port { get; private set; }

        public string DBName { get; private set; }

        public string DBUser { get; private set; }

        public string DBPassword { get; private set; }
        #endregion

        public void Dispose()
        {
        }
    }
}
