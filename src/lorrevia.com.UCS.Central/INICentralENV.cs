/*
 * Loads a fixed set of integer settings from UCSCentralENV.ini, in the folder given by
 * INISystem.INIFileFolderPath, into static fields and exposes them through read-only static
 * properties. The static constructor calls doLoad, so the file is read the first time any member
 * of the class is touched, and the values stay fixed for the rest of the process. Each setting
 * pairs a const key string with a backing field and a getter. The loaded INIFile object is exposed
 * as well, so callers can read keys the class does not cover.
 */
using lorrevia.com.Bridge.Common;

using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// 全体環境設定
    /// </summary>
    public class INICentralENV
    {
        #region INI共通情報
        /// <summary>
        /// ファイル名
        /// </summary>
        private const string c_FileName = "UCSCentralENV.ini";
        /// <summary>
        /// Set once by doLoad. The runtime finishes the static constructor before any static member
        /// can be read, so callers of INIFile never see it unassigned.
        /// </summary>
        private static INIFile s_INIFile;

        /// <summary>
        /// プロパティ INIFile
        /// </summary>
        public static INIFile INIFile
        {
            get { return s_INIFile; }
        }
        #endregion

        #region プロパティ DBCleanCommandTimeoutSeconds
        /// <summary>
        /// DBCleanCommandTimeoutSeconds
        /// </summary>
        private const string c_DBCleanCommandTimeoutSeconds = "DBCleanCommandTimeoutSeconds";
        private static int    s_DBCleanCommandTimeoutSeconds;

        /// <summary>
        /// プロパティ DBCleanCommandTimeoutSeconds
        /// </summary>
        public static int DBCleanCommandTimeoutSeconds
        {
            get { return s_DBCleanCommandTimeoutSeconds; }
        }
        #endregion

        #region 初期値
        /// <summary>
        /// 共通DBのデフォルトサイズMB
        /// </summary>
        private const string c_DefaultCommonDBSizeMB = "DefaultCommonDBSizeMB";
        /// <summary>
        /// The six size fields are plain ints in megabytes. Nothing here checks their range, so
        /// whatever GetIntSingleValue returns is stored as it is.
        /// </summary>
        private static int    s_DefaultCommonDBSizeMB;

        /// <summary>
        /// プロパティ DefaultCommonDBSizeMB
        /// </summary>
        public static int DefaultCommonDBSizeMB
        {
            get { return s_DefaultCommonDBSizeMB; }
        }

        
        /// <summary>
        /// 共通DBのデフォルトログサイズMB
        /// </summary>
        private const string c_DefaultCommonDBLogSizeMB = "DefaultCommonDBLogSizeMB";
        private static int    s_DefaultCommonDBLogSizeMB;

        /// <summary>
        /// プロパティ DefaultCommonDBLogSizeMB
        /// </summary>
        public static int DefaultCommonDBLogSizeMB
        {
            get { return s_DefaultCommonDBLogSizeMB; }
        }


        /// <summary>
        /// 個別DBのデフォルトサイズMB
        /// </summary>
        private const string c_DefaultOwnerDBSizeMB = "DefaultOwnerDBSizeMB";
        private static int    s_DefaultOwnerDBSizeMB;

        /// <summary>
        /// プロパティ DefaultOwnerDBSizeMB
        /// </summary>
        public static int DefaultOwnerDBSizeMB
        {
            get { return s_DefaultOwnerDBSizeMB; }
        }

        
        /// <summary>
        /// 個別DBのデフォルトログサイズMB
        /// </summary>
        private const string c_DefaultOwnerDBLogSizeMB = "DefaultOwnerDBLogSizeMB";
        private static int    s_DefaultOwnerDBLogSizeMB;

        /// <summary>
        /// プロパティ DefaultOwnerDBLogSizeMB
        /// </summary>
        public static int DefaultOwnerDBLogSizeMB
        {
            get { return s_DefaultOwnerDBLogSizeMB; }
        }


        /// <summary>
        /// 共有テーブルのデフォルトサイズMB
        /// </summary>
        private const string c_DefaultSharedOwnerDBSizeMB = "DefaultSharedOwnerDBSizeMB";
        private static int    s_DefaultSharedOwnerDBSizeMB;

        /// <summary>
        /// プロパティ DefaultSharedOwnerDBSizeMB
        /// </summary>
        public static int DefaultSharedOwnerDBSizeMB
        {
            get { return s_DefaultSharedOwnerDBSizeMB; }
        }

        
        /// <summary>
        /// 共有テーブルのデフォルトログサイズMB
        /// </summary>
        private const string c_DefaultSharedOwnerDBLogSizeMB = "DefaultSharedOwnerDBLogSizeMB";
        private static int    s_DefaultSharedOwnerDBLogSizeMB;

        /// <summary>
        /// プロパティ DefaultSharedOwnerDBLogSizeMB
        /// </summary>
        public static int DefaultSharedOwnerDBLogSizeMB
        {
            get { return s_DefaultSharedOwnerDBLogSizeMB; }
        }
        #endregion


        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static INICentralENV()
        {
            // Because loading runs inside the static constructor, an exception while reading the
            // file reaches callers as a TypeInitializationException. The runtime does not retry
            // the load on later accesses, so the type stays unusable for that process.
            doLoad();
        }

        
        /// <summary>
        /// INIファイルの内容をロードする
        /// </summary>
        private static void doLoad()
        {
            // The INIFile object must be created before the lines below, since each of them reads
            // its key through this object's indexer.
            s_INIFile          = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            
            // DBClean接続用タイムアウトSec数
            s_DBCleanCommandTimeoutSeconds    = s_INIFile[c_DBCleanCommandTimeoutSeconds].GetIntSingleValue(600);

            // Each line looks up one key and passes its own integer literal to GetIntSingleValue,
            // for example 1024 for the common DB size and 512 for its log.
            s_DefaultCommonDBSizeMB           = s_INIFile[c_DefaultCommonDBSizeMB         ].GetIntSingleValue(1024);
            s_DefaultCommonDBLogSizeMB        = s_INIFile[c_DefaultCommonDBLogSizeMB      ].GetIntSingleValue(512);
            s_DefaultOwnerDBSizeMB            = s_INIFile[c_DefaultOwnerDBSizeMB          ].GetIntSingleValue(512);
            s_DefaultOwnerDBLogSizeMB         = s_INIFile[c_DefaultOwnerDBLogSizeMB       ].GetIntSingleValue(256);
            // 5 * 1024 is a constant expression that the compiler folds to 5120. That makes the
            // shared-table size five times the common DB's 1024.
            s_DefaultSharedOwnerDBSizeMB      = s_INIFile[c_DefaultSharedOwnerDBSizeMB    ].GetIntSingleValue(5 * 1024);
            s_DefaultSharedOwnerDBLogSizeMB   = s_INIFile[c_DefaultSharedOwnerDBLogSizeMB ].GetIntSingleValue(1024);
        }
    }
}
