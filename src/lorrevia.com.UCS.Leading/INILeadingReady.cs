/*
 * Keeps the boolean from the Ready group of UCSLeadingReady.ini in static state, which the static
 * constructor loads once. Reading Ready first calls Refresh, so a changed file on disk is reloaded
 * before the value is returned, and that reload also clears the pending-change flag. Setting Ready
 * only marks it dirty, and nothing reaches disk until Save writes the value back.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Leading
{
    /// <summary>
    /// UCSLeadingReady.iniファイル情報格納クラス
    /// </summary>
    public class INILeadingReady
    {
        #region 宣言

        /// <summary>
        /// ファイル名
        /// </summary>
        public const String c_FileName = "UCSLeadingReady.ini";

        /// <summary>
        /// INIファイルクラス
        /// </summary>
        static private INIFile s_INIFile;

        /// <summary>
        /// グループ[Ready]
        /// </summary>
        private const String c_Ready = "Ready";
        /// <summary>
        /// グループ[Ready]値
        /// </summary>
        static private Boolean s_Ready;
        /// <summary>
        /// グループ[Ready]更新フラグ
        /// </summary>
        static private Boolean s_UpdatedReady;

        #endregion

        #region 公開用プロパティ

        /// <summary>
        /// INIファイルクラス
        /// </summary>
        static public INIFile INIFile { get { return s_INIFile; } }

        /// <summary>
        /// グループ[Ready]値
        /// </summary>
        static public Boolean Ready
        {
            get
            {
                // Because Refresh runs inside the getter, a value that was set but not yet saved
                // is replaced by the file's value whenever Refresh reports a change.
                Refresh();
                return s_Ready;
            }
            set
            {
                // Assigning the current value leaves the flag untouched, so such an assignment
                // does not make Save rewrite the group.
                if (s_Ready != value)
                {
                    s_Ready = value;
                    s_UpdatedReady = true;
                }
            }
        }

        #endregion
        #region 公開用メソッド

        /// <summary>
        /// スタティック イニシャライザ
        /// </summary>
        static INILeadingReady()
        {
            s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            doLoad();
        }

        /// <summary>
        /// 指定のINIファイルを読み込んで各メンバーに格納しなおす。
        /// </summary>
        static private void doLoad()
        {
            // false is passed to GetBoolSingleValue as the fallback value.
            s_Ready = s_INIFile[c_Ready].GetBoolSingleValue(false);

            // The member now mirrors the file, so nothing counts as changed.
            doClearUpdate();
        }

        /// <summary>
        /// 更新フラグをクリアする
        /// </summary>
        static void doClearUpdate()
        {
            s_UpdatedReady = false;
        }

        /// <summary>
        /// INIファイルの更新を監視し、更新されていた場合再読み込みを行ないます。
        /// </summary>
        static public void Refresh()
        {
            if (s_INIFile.Refresh())
            {
                doLoad();
            }
        }

        /// <summary>
        /// 更新しているプロパティがある場合にINIファイルへの書き出しを行ないます。
        /// </summary>
        static public void Save()
        {
            if (s_UpdatedReady) { s_INIFile[c_Ready].SetBoolSingleValue(s_Ready); }

            // The file is saved even when nothing was marked dirty. The flag is cleared only after
            // this call returns, so if it throws, the flag stays set.
            s_INIFile.Save(UCSEnvironments.SystemCD);

            doClearUpdate();
        }

        #endregion
    }
}
