/*
 * Holds the ServiceNames list and the ServiceMonitorIntervalSeconds value from UCSServiceWatch.ini
 * as static state, which the static constructor fills through Load. The getters return the cached
 * values without checking the file, so callers must call Refresh to pick up an on-disk change, or
 * Reload to read the file unconditionally. Each setter marks its group dirty only when the value
 * differs. Save writes back just the dirty groups, then persists the file and clears every flag.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Watch
{
    /// <summary>
    /// UCSServiceWatch.iniファイル情報格納クラス
    /// </summary>
    public class INIServiceWatch
    {
        #region 宣言

        /// <summary>
        /// ファイル名
        /// </summary>
        public const String c_FileName = "UCSServiceWatch.ini";

        /// <summary>
        /// INIファイルクラス
        /// </summary>
        static private INIFile s_INIFile;

        /// <summary>
        /// グループ[ServiceNames]
        /// </summary>
        private const String c_ServiceNames = "ServiceNames";
        /// <summary>
        /// グループ[ServiceNames]値
        /// </summary>
        static private String[] s_ServiceNames;
        /// <summary>
        /// グループ[ServiceNames]更新フラグ
        /// </summary>
        static private Boolean s_UpdatedServiceNames;

        /// <summary>
        /// グループ[ServiceMonitorIntervalSeconds]
        /// </summary>
        private const String c_ServiceMonitorIntervalSeconds = "ServiceMonitorIntervalSeconds";
        /// <summary>
        /// グループ[ServiceMonitorIntervalSeconds]値
        /// </summary>
        static private Int32 s_ServiceMonitorIntervalSeconds;
        /// <summary>
        /// グループ[ServiceMonitorIntervalSeconds]更新フラグ
        /// </summary>
        static private Boolean s_UpdatedServiceMonitorIntervalSeconds;

        #endregion

        #region 公開用プロパティ

        /// <summary>
        /// INIファイルクラス
        /// </summary>
        static public INIFile INIFile { get { return s_INIFile; } }
        /// <summary>
        /// グループ[ServiceNames]値
        /// </summary>
        static public String[] ServiceNames
        {
            get { return s_ServiceNames; }
            set
            {
                // CheckMethod.CompareStrings decides whether the two arrays differ. The caller's
                // array reference is stored as is, so editing its elements afterwards sets no flag
                // and Save does not notice the change.
                if (!CheckMethod.CompareStrings(s_ServiceNames, value))
                {
                    s_UpdatedServiceNames = true;
                    s_ServiceNames = value;
                }
            }
        }

        /// <summary>
        /// 指定のサービス名をサービス名一覧から検索します。
        /// </summary>
        /// <param name="inServiceName">サービス名</param>
        /// <returns>true:見つかった</returns>
        static public Boolean FindServiceName(String inServiceName)
        {
            // Both sides are lowered, so the match ignores case: "Spooler" finds an entry written
            // "SPOOLER". The first match ends the scan.
            inServiceName = inServiceName.ToLower();
            foreach (String chkName in s_ServiceNames)
            {
                if (inServiceName == chkName.ToLower())
                {
                    return true;
                }
            }
            // Also reached when the list is empty.
            return false;
        }

        /// <summary>
        /// グループ[ServiceMonitorIntervalSeconds]値
        /// </summary>
        static public Int32 ServiceMonitorIntervalSeconds
        {
            get { return s_ServiceMonitorIntervalSeconds; }
            set
            {
                // No range check is made here, so zero or negative values are stored and saved as
                // given.
                if (s_ServiceMonitorIntervalSeconds != value)
                {
                    s_ServiceMonitorIntervalSeconds = value;
                    s_UpdatedServiceMonitorIntervalSeconds = true;
                }
            }
        }

        #endregion


        #region 公開用メソッド

        /// <summary>
        /// スタティック イニシャライザ
        /// </summary>
        static INIServiceWatch()
        {
            s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false);
            Load();
        }

        /// <summary>
        /// 指定のINIファイルを読み込んで各メンバーに格納しなおす。
        /// </summary>
        static private void Load()
        {
            s_ServiceNames = s_INIFile[c_ServiceNames].Params;
            // 1800 is passed to GetIntSingleValue as the fallback, which is 30 minutes when read
            // as seconds.
            s_ServiceMonitorIntervalSeconds = s_INIFile[c_ServiceMonitorIntervalSeconds].GetIntSingleValue(1800);

            // Both flags are cleared because the members now mirror the file, which discards any
            // unsaved assignments.
            doClearUpdate();
        }

        /// <summary>
        /// 更新フラグをクリアする
        /// </summary>
        static void doClearUpdate()
        {
            s_UpdatedServiceNames = false;
            s_UpdatedServiceMonitorIntervalSeconds = false;
        }

        /// <summary>
        /// INIファイルの更新を監視し、更新されていた場合再読み込みを行ないます。
        /// </summary>
        static public void Refresh()
        {
            // Load runs only when INIFile.Refresh returns true, so unsaved changes survive a call
            // that finds nothing new.
            if (s_INIFile.Refresh())
            {
                Load();
            }
        }

        /// <summary>
        /// INIファイルを強制的に再読み込みします。
        /// </summary>
        static public void Reload()
        {
            // Rereads the file whatever its state, which drops any values set since the last Save.
            Load();
        }

        /// <summary>
        /// 更新しているプロパティがある場合にINIファイルへの書き出しを行ないます。
        /// </summary>
        static public void Save()
        {
            // Only groups whose flag is set are copied into the INIFile object, so untouched
            // groups keep what the file held.
            if (s_UpdatedServiceNames) { s_INIFile[c_ServiceNames].Params = s_ServiceNames; }
            if (s_UpdatedServiceMonitorIntervalSeconds) { s_INIFile[c_ServiceMonitorIntervalSeconds].SetIntSingleValue(s_ServiceMonitorIntervalSeconds); }

            s_INIFile.Save(UCSEnvironments.SystemCD);

            // Reached only if Save returns normally. If it throws, the flags stay set.
            doClearUpdate();
        }

        #endregion
    }
}
