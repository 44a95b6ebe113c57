/*
 * Caches five on/off notification settings from UCSLeadingNotification.ini in static fields,
 * loading them when the class is first used. Each property setter raises that setting's changed
 * flag only when the value actually differs. Save writes back only the flagged keys, saves the
 * file and clears every flag. Refresh reloads the fields only when the file object reports a
 * change, and that reload also discards any unsaved edits. When the file did not exist at startup,
 * values are copied from UCSWatchNotification.ini through the setters and saved at once.
 */
using System;
using System.IO;
using System.ServiceProcess;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Leading
{
    public class INILeadingNotification
    {
        #region Define

        // FileName
        public const string c_FileName = "UCSLeadingNotification.ini";

        // Old FileName
        private const string c_OldFileName = "UCSWatchNotification.ini";

        #endregion

        #region Fields

        // INIFile
        private static INIFile s_INIFile;

        // Setting_1

        private const string c_UseServiceStart = "UseServiceStart";
        /// <summary>
        /// Each setting is a trio of key name, cached value and changed flag. Save checks the flag,
        /// so a value assigned straight to the field without raising the flag is never written.
        /// </summary>
        private static bool s_UseServiceStart;
        private static bool s_UpdatedUseServiceStart;     // Changed flag

        private const string c_ExceptQuickStart = "ExceptQuickStart";
        private static bool s_ExceptQuickStart;
        private static bool s_UpdatedExceptQuickStart;    // Changed flag

        private const string c_UseServiceStop = "UseServiceStop";
        private static bool s_UseServiceStop;
        private static bool s_UpdatedUseServiceStop;      // Changed flag

        private const string c_UseServerShutdown = "UseServerShutdown";
        private static bool s_UseServerShutdown;
        private static bool s_UpdatedUseServerShutdown;   // Changed flag

        private const string c_UseCloudSetting = "UseCloudSetting";
        private static bool s_UseCloudSetting;
        private static bool s_UpdatedUseCloudSetting; // Changed flag

        #endregion

        #region Properties

        // INIFile
        public static INIFile INIFile
        {
            get { return s_INIFile; }
        }

        // Setting_1

        public static bool UseServiceStart
        {
            get { return s_UseServiceStart; }
            set
            {
                // A flag raised by a real change stays raised until Save or a reload clears it. So
                // switching false to true and back to false still leaves the flag true, and Save
                // writes false.
                if (s_UseServiceStart != value)
                {
                    s_UseServiceStart = value;
                    s_UpdatedUseServiceStart = true;
                }
            }
        }

        public static bool ExceptQuickStart
        {
            get { return s_ExceptQuickStart; }
            set
            {
                if (s_ExceptQuickStart != value)
                {
                    s_ExceptQuickStart = value;
                    s_UpdatedExceptQuickStart = true;
                }
            }
        }

        public static bool UseServiceStop
        {
            get { return s_UseServiceStop; }
            set
            {
                if (s_UseServiceStop != value)
                {
                    s_UseServiceStop = value;
                    s_UpdatedUseServiceStop = true;
                }
            }
        }

        public static bool UseServerShutdown
        {
            get { return s_UseServerShutdown; }
            set
            {
                if (s_UseServerShutdown != value)
                {
                    s_UseServerShutdown = value;
                    s_UpdatedUseServerShutdown = true;
                }
            }
        }

        public static bool UseCloudSetting
        {
            get { return s_UseCloudSetting; }
            set
            {
                if (s_UseCloudSetting != value)
                {
                    s_UseCloudSetting = value;
                    s_UpdatedUseCloudSetting = true;
                }
            }
        }

        #endregion

        #region [public] Constructors

        /// <summary>
        /// Runs once, on first use of any static member. The INIFile must be created before doLoad,
        /// because doLoad reads s_INIFile. The Exists check comes after loading, so the copied
        /// values go through the setters and are compared with the just-loaded ones. Only keys
        /// whose old-file value differs get flagged, and only those keys are written by the Save
        /// that follows.
        /// </summary>
        static INILeadingNotification()
        {
            // Create INI Object
            s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            // Load
            doLoad();
            if (!s_INIFile.INIAttribute.Exists)
            {
                CopyFromINIWatchNotification(INISystem.INIFileFolderPath);
                Save();
            }
        }

        /// <summary>
        /// Copy From UCSWatchNotification Setting Value
        /// </summary>
        public static void CopyFromINIWatchNotification(string inFolderPath)
        {
            // Values are assigned through the public properties rather than the fields so that the
            // changed flags are raised. Nothing is saved here, so any caller other than the static
            // constructor must call Save afterwards to persist the copied values.
            var ini = new INIFile(inFolderPath, c_OldFileName, false, false);

            UseServiceStart = ini[c_UseServiceStart].GetBoolSingleValue(false);   /* Apply new value */
            ExceptQuickStart = ini[c_ExceptQuickStart].GetBoolSingleValue(false);   /* Apply new value */
            UseServiceStop = ini[c_UseServiceStop].GetBoolSingleValue(false);   /* Apply new value */
            UseServerShutdown = ini[c_UseServerShutdown].GetBoolSingleValue(false);   /* Apply new value */
            UseCloudSetting = ini[c_UseCloudSetting].GetBoolSingleValue(false);   /* Apply new value */
        }

        #endregion

        #region [private] Analyze

        /// <summary>
        /// Load INI File 
        /// </summary>
        private static void doLoad()
        {
            // Setting_1
            s_UseServiceStart = s_INIFile[c_UseServiceStart].GetBoolSingleValue(false);
            // Like the line above, these reads assign the fields directly and bypass the setters,
            // so loading raises no flag. Each read passes false as its default argument.
            s_ExceptQuickStart = s_INIFile[c_ExceptQuickStart].GetBoolSingleValue(false);
            s_UseServiceStop = s_INIFile[c_UseServiceStop].GetBoolSingleValue(false);
            s_UseServerShutdown = s_INIFile[c_UseServerShutdown].GetBoolSingleValue(false);
            s_UseCloudSetting = s_INIFile[c_UseCloudSetting].GetBoolSingleValue(false);

            // Clear update flag
            doClearUpdate();
        }

        /// <summary>
        /// Clear Update flag
        /// </summary>
        private static void doClearUpdate()
        {
            // Setting_1
            s_UpdatedUseServiceStart = false;
            // Runs after every load and every save, so a raised flag means the value changed since
            // the last load or save.
            s_UpdatedExceptQuickStart = false;
            s_UpdatedUseServiceStop = false;
            s_UpdatedUseServerShutdown = false;
            s_UpdatedUseCloudSetting = false;
        }

        #endregion

        #region Method

        /// <summary>
        /// Refresh INI File
        /// </summary>
        public static void Refresh()
        {
            // INIファイルをリフレッシュ（再ロード）し、内容が変更されたかどうかを判別します。
            if (s_INIFile.Refresh())
            {
                // 内容が変更さされて場合のみ、読み直します。
                doLoad();
            }
        }

        /// <summary>
        /// Save Ini File
        /// </summary>
        public static void Save()
        {
            // Setting_1

            if (s_UpdatedUseServiceStart)
            {
                // Each key is written only when its flag is raised. Unflagged keys are left as the
                // file object already holds them.
                s_INIFile[c_UseServiceStart].SetBoolSingleValue(s_UseServiceStart);
            }
            if (s_UpdatedExceptQuickStart)
            {
                s_INIFile[c_ExceptQuickStart].SetBoolSingleValue(s_ExceptQuickStart);
            }

            if (s_UpdatedUseServiceStop)
            {
                s_INIFile[c_UseServiceStop].SetBoolSingleValue(s_UseServiceStop);
            }
            if (s_UpdatedUseServerShutdown)
            {
                s_INIFile[c_UseServerShutdown].SetBoolSingleValue(s_UseServerShutdown);
            }

            if (s_UpdatedUseCloudSetting)
            {
                s_INIFile[c_UseCloudSetting].SetBoolSingleValue(s_UseCloudSetting);
            }

            // Save
            s_INIFile.Save(UCSEnvironments.SystemCD);

            // Clear update flag
            doClearUpdate();
        }

        #endregion
    }
}
