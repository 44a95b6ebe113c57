/*
 * Reads database connection settings for the Central environment from INICentralENV.INIFile, using
 * each key held in a constant below. The constructor opens an INICommonDB_AccessInfo for the
 * DTASTAR_INICENTRALENV database ID, and for every setting passes the matching value from that
 * object into the INI lookup. The long-update timeout is the one exception: it is derived from the
 * command timeout this class has just read. Once built, the values are read-only to callers.
 */
using System;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// UCS for Central D@TAStaR 設定INIファイル(INICentralENV)より取得した各情報保持クラス
    /// </summary>
    public class INICentralENV_AccessInfo
    {
        // INIパラメータ
        // DB接続関連
        const string c_ConnectionTimeoutSeconds = @"ConnectionTimeoutSeconds";
        /// <summary>
        /// The key strings must match the entry names in the INI file exactly, because each is used
        /// as the indexer key on INICentralENV.INIFile.
        /// </summary>
        const string c_CommandTimeoutSeconds = @"CommandTimeoutSeconds";
        const string c_LongUpdateCommandTimeoutSeconds = @"LongUpdateCommandTimeoutSeconds";
        const string c_DBCreateCommandTimeoutSeconds = @"DBCreateCommandTimeoutSeconds";
        const string c_MaxPoolSize = @"MaxPoolSize";    // コネクションプール同時最大可能数
        // 共通DB関連
        const string c_CommonDBHost = @"CommonDBHost";
        const string c_CommonDBPort = @"CommonDBPort";
        const string c_CommonDBName = @"CommonDBName";
        const string c_CommonDBUser = @"CommonDBUser";
        const string c_CommonDBPassword = @"CommonDBPassword";

        /// <summary>
        /// 接続タイムアウト(秒): ConnectionTimeout
        /// </summary>
        public Int32 ConnectionTimeoutSeconds { get; private set; }

        /// <summary>
        /// 通常コマンド実行タイムアウト(秒): CommandTimeout
        /// </summary> 
        public Int32 CommandTimeoutSeconds { get; private set; }

        /// <summary>
        /// 長時間更新コマンド実行タイムアウト(秒): CommandTimeout
        /// </summary>
        public Int32 LongUpdateCommandTimeoutSeconds { get; private set; }

        /// <summary>
        /// ＤＢ作成コマンド実行タイムアウト(秒): CommandTimeout
        /// </summary>
        public Int32 DBCreateCommandTimeoutSeconds { get; private set; }

        /// <summary>
        /// コネクションプール同時最大可能数: MaxPoolSize
        /// </summary>
        public Int32 MaxPoolSize { get; private set; }

        /// <summary>
        /// 共通DBホスト名: CommonDBHost
        /// </summary>
        public string CommonDBHost { get; private set; }

        /// <summary>
        /// 共通DBポート番号: CommonDBPort
        /// </summary>
        public Int32 CommonDBPort { get; private set; }

        /// <summary>
        /// 共通DB名: CommonDBName
        /// </summary>
        public string CommonDBName { get; private set; }

        /// <summary>
        /// 共通DBユーザ: CommonDBUser
        /// </summary>
        public string CommonDBUser { get; private set; }

        /// <summary>
        /// 共通DBパスワード: CommonDBPassword
        /// </summary>
        public string CommonDBPassword { get; private set; }

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        public INICentralENV_AccessInfo()
        {
            // The common DB access info is needed only while the properties are filled in. The
            // using block disposes it as soon as the constructor finishes reading.
            using (INICommonDB_AccessInfo cInICommonDB_AccessInfo = new INICommonDB_AccessInfo(INICommonDB_AccessInfo.DatabaseIDCode.DTASTAR_INICENTRALENV))
            {
                // Each timeout and pool setting is looked up by its key. The matching value from
                // the common DB access info is passed to GetIntSingleValue alongside it.
                ConnectionTimeoutSeconds = INICentralENV.INIFile[c_ConnectionTimeoutSeconds].GetIntSingleValue(cInICommonDB_AccessInfo.ConnectionTimeoutSeconds);
                CommandTimeoutSeconds = INICentralENV.INIFile[c_CommandTimeoutSeconds].GetIntSingleValue(cInICommonDB_AccessInfo.CommandTimeoutSeconds);
                // This line must stay after the CommandTimeoutSeconds assignment, because the
                // value passed in is twice that property. For example, if CommandTimeoutSeconds
                // resolves to 30, the long-update lookup is given 60.
                LongUpdateCommandTimeoutSeconds = INICentralENV.INIFile[c_LongUpdateCommandTimeoutSeconds].GetIntSingleValue(CommandTimeoutSeconds * 2);
                DBCreateCommandTimeoutSeconds = INICentralENV.INIFile[c_DBCreateCommandTimeoutSeconds].GetIntSingleValue(cInICommonDB_AccessInfo.CreateDBTimeoutSeconds);
                MaxPoolSize = INICentralENV.INIFile[c_MaxPoolSize].GetIntSingleValue(cInICommonDB_AccessInfo.MaxPoolSize);

                // The common DB host is paired with the FQDN of the common DB access info, not a
                // separate host field.
                CommonDBHost = INICentralENV.INIFile[c_CommonDBHost].GetStringSingleValue(cInICommonDB_AccessInfo.FQDN);
                CommonDBPort = INICentralENV.INIFile[c_CommonDBPort].GetIntSingleValue(cInICommonDB_AccessInfo.Port);
                CommonDBName = INICentralENV.INIFile[c_CommonDBName].GetStringSingleValue(cInICommonDB_AccessInfo.DBName);
                CommonDBUser = INICentralENV.INIFile[c_CommonDBUser].GetStringSingleValue(cInICommonDB_AccessInfo.DBUser);
                CommonDBPassword = INICentralENV.INIFile[c_CommonDBPassword].GetStringSingleValue(cInICommonDB_AccessInfo.DBPassword);
            }
        }
    }
}
