/*
 * Caches eighteen integer settings from UCSLeadingSRV.ini in static fields, loaded by the static
 * constructor when the class is first used. Each value is read with a fixed default argument
 * passed to GetIntSingleValue. A property setter stores a new value and raises that setting's
 * changed flag only when it differs from the cached one. Save then writes just the flagged keys,
 * saves the file and clears every flag. Unlike the notification settings, this class has no
 * Refresh and no copy from an older file, so the cached fields are read from the file only once.
 */
using System;
using System.IO;
using System.ServiceProcess;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Leading
{
    public class INILeadingSRV
    {
        #region Define

        // FileName
        private const string c_FileName = "UCSLeadingSRV.ini";

        #endregion

        #region Fields

        // INIFile
        private static INIFile s_INIFile;

        // Setting_1

        private const string c_ServiceStartWaitSeconds_Boot = "ServiceStartWaitSeconds_Boot";
        /// <summary>
        /// Every setting below follows the same trio of key name, cached int and changed flag. A
        /// new setting must be added to doLoad, doClearUpdate and Save. If it is left out of Save,
        /// it is read but never written. If it is left out of doClearUpdate, its flag never clears.
        /// </summary>
        private static int s_ServiceStartWaitSeconds_Boot;
        private static bool s_UpdatedServiceStartWaitSeconds_Boot;      // Changed flag

        /// <summary>
        /// The doLoad default for this key is 0, against 90 for the Boot key above.
        /// </summary>
        private const string c_ServiceStartWaitSeconds_Quick = "ServiceStartWaitSeconds_Quick";
        private static int s_ServiceStartWaitSeconds_Quick;
        private static bool s_UpdatedServiceStartWaitSeconds_Quick;     // Changed flag

        /// <summary>
        /// The doLoad default is 60 * 2, which is 120.
        /// </summary>
        private const string c_CloudSettingIntervalSeconds = "CloudSettingIntervalSeconds";
        private static int s_CloudSettingIntervalSeconds;
        private static bool s_UpdatedCloudSettingIntervalSeconds;   // Changed flag

        private const string c_ServiceMonitorStartWaitSeconds = "ServiceMonitorStartWaitSeconds";
        private static int s_ServiceMonitorStartWaitSeconds;
        private static bool s_UpdatedServiceMonitorStartWaitSeconds;    // Changed flag

        private const string c_ServiceMonitorIntervalSeconds = "ServiceMonitorIntervalSeconds";
        private static int s_ServiceMonitorIntervalSeconds;
        private static bool s_UpdatedServiceMonitorIntervalSeconds; // Changed flag

        /// <summary>
        /// The doLoad default is 60 * 5, which is 300: ten times the 30 used for
        /// ServiceMonitorIntervalSeconds.
        /// </summary>
        private const string c_ServiceMonitorSendIntervalSeconds = "ServiceMonitorSendIntervalSeconds";
        private static int s_ServiceMonitorSendIntervalSeconds;
        private static bool s_UpdatedServiceMonitorSendIntervalSeconds; // Changed flag

        private const string c_ServiceCheckIntervalSeconds = "ServiceCheckIntervalSeconds";
        private static int s_ServiceCheckIntervalSeconds;
        private static bool s_UpdatedServiceCheckIntervalSeconds;     // Changed flag

        private const string c_ServiceRestartIntervalSeconds = "ServiceRestartIntervalSeconds";
        private static int s_ServiceRestartIntervalSeconds;
        private static bool s_UpdatedServiceRestartIntervalSeconds; // Changed flag

        /// <summary>
        /// The doLoad default is 1, against 30 for ServiceRestartIntervalSeconds.
        /// </summary>
        private const string c_ServiceRestartShortIntervalSeconds = "ServiceRestartShortIntervalSeconds";
        private static int s_ServiceRestartShortIntervalSeconds;
        private static bool s_UpdatedServiceRestartShortIntervalSeconds; // Changed flag

        /// <summary>
        /// Kept as a plain int with a doLoad default of 2470. No range is enforced, so any int
        /// assigned through the setter is saved unchanged.
        /// </summary>
        private const string c_LeadRemotingServicePort = "LeadRemotingServicePort";
        private static int s_LeadRemotingServicePort;
        private static bool s_UpdatedLeadRemotingServicePort;   // Changed flag

        /// <summary>
        /// The doLoad defaults are 3 for this count and 500 for the wait that follows.
        /// </summary>
        private const string c_SendMonitorRetryMaximumCount = "SendMonitorRetryMaximumCount";
        private static int s_SendMonitorRetryMaximumCount;
        private static bool s_UpdatedSendMonitorRetryMaximumCount;  // Changed flag

        private const string c_SendMonitorRetryWaitMilliSeconds = "SendMonitorRetryWaitMilliSeconds";
        private static int s_SendMonitorRetryWaitMilliSeconds;
        private static bool s_UpdatedSendMonitorRetryWaitMilliSeconds;  // Changed flag

        /// <summary>
        /// Both the start and the stop pairs default to 300 for Alarm1 and 900 for Alarm2. Nothing
        /// here keeps Alarm1 below Alarm2, so the setters can make them equal or reversed.
        /// </summary>
        private const string c_ServiceStartPendingAlarm1Seconds = "ServiceStartPendingAlarm1Seconds";
        private static int s_ServiceStartPendingAlarm1Seconds;
        private static bool s_UpdatedServiceStartPendingAlarm1Seconds;  // Changed flag

        private const string c_ServiceStartPendingAlarm2Seconds = "ServiceStartPendingAlarm2Seconds";
        private static int s_ServiceStartPendingAlarm2Seconds;
        private static bool s_UpdatedServiceStartPendingAlarm2Seconds;  // Changed flag

        private const string c_ServiceStopPendingAlarm1Seconds = "ServiceStopPendingAlarm1Seconds";
        private static int s_ServiceStopPendingAlarm1Seconds;
        private static bool s_UpdatedServiceStopPendingAlarm1Seconds;   // Changed flag

        private const string c_ServiceStopPendingAlarm2Seconds = "ServiceStopPendingAlarm2Seconds";
        private static int s_ServiceStopPendingAlarm2Seconds;
        private static bool s_UpdatedServiceStopPendingAlarm2Seconds;   // Changed flag

        /// <summary>
        /// The doLoad defaults are 5 for this count and 500 for the sleep that follows.
        /// </summary>
        private const string c_SaveExceptionRetryCount = "SaveExceptionRetryCount";
        private static int s_SaveExceptionRetryCount;
        private static bool s_UpdatedSaveExceptionRetryCount;   // Changed flag

        private const string c_SaveExceptionSleepMilliseconds = "SaveExceptionSleepMilliseconds";
        private static int s_SaveExceptionSleepMilliseconds;
        private static bool s_UpdatedSaveExceptionSleepMilliseconds;    // Changed flag

        #endregion

        #region Properties

        // INIFile
        public static INIFile INIFile
        {
            // Returns the same file object the class reads and writes. doLoad runs only from the
            // static constructor, so values changed through this object never reach the cached
            // properties. Save writes flagged keys over whatever the object holds.
            get { return s_INIFile; }
        }

        // Setting_1

        public static int ServiceStartWaitSeconds_Boot
        {
            get { return s_ServiceStartWaitSeconds_Boot; }
            set
            {
                // The comparison is against the cached value, not the file. For example, if the
                // key is absent and the cached value is the default 90, assigning 90 raises no
                // flag. Save then skips the key, and the file still lacks it.
                if (s_ServiceStartWaitSeconds_Boot != value)
                {
                    s_ServiceStartWaitSeconds_Boot = value;
                    s_UpdatedServiceStartWaitSeconds_Boot = true;
                }
            }
        }

        public static int ServiceStartWaitSeconds_Quick
        {
            get { return s_ServiceStartWaitSeconds_Quick; }
            set
            {
                // A change followed by a change back leaves the flag raised. For example, going 0
                // to 5 to 0 still makes Save write 0 for this key.
                if (s_ServiceStartWaitSeconds_Quick != value)
                {
                    s_ServiceStartWaitSeconds_Quick = value;
                    s_UpdatedServiceStartWaitSeconds_Quick = true;
                }
            }
        }

        public static int CloudSettingIntervalSeconds
        {
            get { return s_CloudSettingIntervalSeconds; }
            set
            {
                // Any int is accepted, negative and zero included. Only equality with the cached
                // value decides whether the flag is raised.
                if (s_CloudSettingIntervalSeconds != value)
                {
                    s_CloudSettingIntervalSeconds = value;
                    s_UpdatedCloudSettingIntervalSeconds = true;
                }
            }
        }

        public static int ServiceMonitorStartWaitSeconds
        {
            get { return s_ServiceMonitorStartWaitSeconds; }
            set
            {
                if (s_ServiceMonitorStartWaitSeconds != value)
                {
                    s_ServiceMonitorStartWaitSeconds = value;
                    s_UpdatedServiceMonitorStartWaitSeconds = true;
                }
            }
        }

        public static int ServiceMonitorIntervalSeconds
        {
            get { return s_ServiceMonitorIntervalSeconds; }
            set
            {
                if (s_ServiceMonitorIntervalSeconds != value)
                {
                    s_ServiceMonitorIntervalSeconds = value;
                    s_UpdatedServiceMonitorIntervalSeconds = true;
                }
            }
        }

        public static int ServiceMonitorSendIntervalSeconds
        {
            get { return s_ServiceMonitorSendIntervalSeconds; }
            set
            {
                if (s_ServiceMonitorSendIntervalSeconds != value)
                {
                    s_ServiceMonitorSendIntervalSeconds = value;
                    s_UpdatedServiceMonitorSendIntervalSeconds = true;
                }
            }
        }

        public static int ServiceCheckIntervalSeconds
        {
            get { return s_ServiceCheckIntervalSeconds; }
            set
            {
                if (s_ServiceCheckIntervalSeconds != value)
                {
                    s_ServiceCheckIntervalSeconds = value;
                    s_UpdatedServiceCheckIntervalSeconds = true;
                }
            }
        }

        public static int ServiceRestartIntervalSeconds
        {
            get { return s_ServiceRestartIntervalSeconds; }
            set
            {
                if (s_ServiceRestartIntervalSeconds != value)
                {
                    s_ServiceRestartIntervalSeconds = value;
                    s_UpdatedServiceRestartIntervalSeconds = true;
                }
            }
        }

        public static int ServiceRestartShortIntervalSeconds
        {
            get { return s_ServiceRestartShortIntervalSeconds; }
            set
            {
                if (s_ServiceRestartShortIntervalSeconds != value)
                {
                    s_ServiceRestartShortIntervalSeconds = value;
                    s_UpdatedServiceRestartShortIntervalSeconds = true;
                }
            }
        }

        public static int LeadRemotingServicePort
        {
            get { return s_LeadRemotingServicePort; }
            set
            {
                if (s_LeadRemotingServicePort != value)
                {
                    s_LeadRemotingServicePort = value;
                    s_UpdatedLeadRemotingServicePort = true;
                }
            }
        }

        /// <summary>
        /// Assigning the same number repeatedly raises the flag at most once between saves, because
        /// later equal assignments take the unchanged branch.
        /// </summary>
        public static int SendMonitorRetryMaximumCount
        {
            get { return s_SendMonitorRetryMaximumCount; }
            set
            {
                if (s_SendMonitorRetryMaximumCount != value)
                {
                    s_SendMonitorRetryMaximumCount = value;
                    s_UpdatedSendMonitorRetryMaximumCount = true;
                }
            }
        }

        public static int SendMonitorRetryWaitMilliSeconds
        {
            get { return s_SendMonitorRetryWaitMilliSeconds; }
            set
            {
                if (s_SendMonitorRetryWaitMilliSeconds != value)
                {
                    s_SendMonitorRetryWaitMilliSeconds = value;
                    s_UpdatedSendMonitorRetryWaitMilliSeconds = true;
                }
            }

        }
        /// <summary>
        /// Setting this does not touch ServiceStartPendingAlarm2Seconds. The two are flagged and
        /// written independently.
        /// </summary>
        public static int ServiceStartPendingAlarm1Seconds
        {
            get { return s_ServiceStartPendingAlarm1Seconds; }
            set
            {
                if (s_ServiceStartPendingAlarm1Seconds != value)
                {
                    s_ServiceStartPendingAlarm1Seconds = value;
                    s_UpdatedServiceStartPendingAlarm1Seconds = true;
                }
            }
        }
        public static int ServiceStartPendingAlarm2Seconds
        {
            get { return s_ServiceStartPendingAlarm2Seconds; }
            set
            {
                if (s_ServiceStartPendingAlarm2Seconds != value)
                {
                    s_ServiceStartPendingAlarm2Seconds = value;
                    s_UpdatedServiceStartPendingAlarm2Seconds = true;
                }
            }
        }

        public static int ServiceStopPendingAlarm1Seconds
        {
            get { return s_ServiceStopPendingAlarm1Seconds; }
            set
            {
                if (s_ServiceStopPendingAlarm1Seconds != value)
                {
                    s_ServiceStopPendingAlarm1Seconds = value;
                    s_UpdatedServiceStopPendingAlarm1Seconds = true;
                }
            }
        }

        public static int ServiceStopPendingAlarm2Seconds
        {
            get { return s_ServiceStopPendingAlarm2Seconds; }
            set
            {
                if (s_ServiceStopPendingAlarm2Seconds != value)
                {
                    s_ServiceStopPendingAlarm2Seconds = value;
                    s_UpdatedServiceStopPendingAlarm2Seconds = true;
                }
            }
        }

        /// <summary>
        /// Like every other setter, this one changes only the cached field and its flag. The file
        /// object is untouched until Save runs.
        /// </summary>
        public static int SaveExceptionRetryCount
        {
            get { return s_SaveExceptionRetryCount; }
            set
            {
                if (s_SaveExceptionRetryCount != value)
                {
                    s_SaveExceptionRetryCount = value;
                    s_UpdatedSaveExceptionRetryCount = true;
                }
            }

        }

        public static int SaveExceptionSleepMilliseconds
        {
            get { return s_SaveExceptionSleepMilliseconds; }
            set
            {
                if (s_SaveExceptionSleepMilliseconds != value)
                {
                    s_SaveExceptionSleepMilliseconds = value;
                    s_UpdatedSaveExceptionSleepMilliseconds = true;
                }
            }
        }

        #endregion

        #region [public] Constructors

        /// <summary>
        /// Runs once, before first use of any static member. The INIFile must be created before
        /// doLoad, because doLoad reads s_INIFile. Unlike the notification class, no existence
        /// check or immediate Save follows the load.
        /// </summary>
        static INILeadingSRV()
        {
            // Create INI Object
            s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);

            // Load
            doLoad();
        }

        #endregion

        #region [private] Analyze

        /// <summary>
        /// Load INI File 
        /// </summary>
        private static void doLoad()
        {
            // Setting_1
            s_ServiceStartWaitSeconds_Boot = s_INIFile[c_ServiceStartWaitSeconds_Boot].GetIntSingleValue(90);
            // As on the line above, each field is assigned directly and bypasses its setter, so
            // loading raises no flag. The number passed to GetIntSingleValue is the default
            // argument for that key.
            s_ServiceStartWaitSeconds_Quick = s_INIFile[c_ServiceStartWaitSeconds_Quick].GetIntSingleValue(0);
            // 60 * 2 is a constant expression and evaluates to 120.
            s_CloudSettingIntervalSeconds = s_INIFile[c_CloudSettingIntervalSeconds].GetIntSingleValue(60 * 2);
            s_ServiceMonitorStartWaitSeconds = s_INIFile[c_ServiceMonitorStartWaitSeconds].GetIntSingleValue(90);
            s_ServiceMonitorIntervalSeconds = s_INIFile[c_ServiceMonitorIntervalSeconds].GetIntSingleValue(30);
            // 60 * 5 evaluates to 300.
            s_ServiceMonitorSendIntervalSeconds = s_INIFile[c_ServiceMonitorSendIntervalSeconds].GetIntSingleValue(60 * 5);
            s_ServiceCheckIntervalSeconds = s_INIFile[c_ServiceCheckIntervalSeconds].GetIntSingleValue(30);
            s_ServiceRestartIntervalSeconds = s_INIFile[c_ServiceRestartIntervalSeconds].GetIntSingleValue(30);
            s_ServiceRestartShortIntervalSeconds = s_INIFile[c_ServiceRestartShortIntervalSeconds].GetIntSingleValue(1);
            // This is the only key whose default is not a duration or a count, going by the
            // fields' names.
            s_LeadRemotingServicePort = s_INIFile[c_LeadRemotingServicePort].GetIntSingleValue(2470);
            s_SendMonitorRetryMaximumCount = s_INIFile[c_SendMonitorRetryMaximumCount].GetIntSingleValue(3);
            s_SendMonitorRetryWaitMilliSeconds = s_INIFile[c_SendMonitorRetryWaitMilliSeconds].GetIntSingleValue(500);
            s_ServiceStartPendingAlarm1Seconds = s_INIFile[c_ServiceStartPendingAlarm1Seconds].GetIntSingleValue(300);
            // The Alarm2 defaults of 900 are three times the Alarm1 defaults of 300, for both the
            // start and the stop pairs.
            s_ServiceStartPendingAlarm2Seconds = s_INIFile[c_ServiceStartPendingAlarm2Seconds].GetIntSingleValue(900);
            s_ServiceStopPendingAlarm1Seconds = s_INIFile[c_ServiceStopPendingAlarm1Seconds].GetIntSingleValue(300);
            s_ServiceStopPendingAlarm2Seconds = s_INIFile[c_ServiceStopPendingAlarm2Seconds].GetIntSingleValue(900);
            s_SaveExceptionRetryCount = s_INIFile[c_SaveExceptionRetryCount].GetIntSingleValue(5);
            s_SaveExceptionSleepMilliseconds = s_INIFile[c_SaveExceptionSleepMilliseconds].GetIntSingleValue(500);

            // Clear update flag
            doClearUpdate();
        }

        /// <summary>
        /// Clear Update flag
        /// </summary>
        private static void doClearUpdate()
        {
            // Setting_1
            s_UpdatedServiceStartWaitSeconds_Boot = false;
            // Every flag must be listed here. A flag missing from this list would stay raised
            // after Save, and every later Save would rewrite that key.
            s_UpdatedServiceStartWaitSeconds_Quick = false;
            s_UpdatedCloudSettingIntervalSeconds = false;
            s_UpdatedServiceMonitorStartWaitSeconds = false;
            s_UpdatedServiceMonitorIntervalSeconds = false;
            s_UpdatedServiceMonitorSendIntervalSeconds = false;
            s_UpdatedServiceCheckIntervalSeconds = false;
            s_UpdatedServiceRestartIntervalSeconds = false;
            s_UpdatedServiceRestartShortIntervalSeconds = false;
            s_UpdatedLeadRemotingServicePort = false;
            s_UpdatedSendMonitorRetryMaximumCount = false;
            s_UpdatedSendMonitorRetryWaitMilliSeconds = false;
            s_UpdatedServiceStartPendingAlarm1Seconds = false;
            s_UpdatedServiceStartPendingAlarm2Seconds = false;
            s_UpdatedServiceStopPendingAlarm1Seconds = false;
            s_UpdatedServiceStopPendingAlarm2Seconds = false;
            s_UpdatedSaveExceptionRetryCount = false;
            s_UpdatedSaveExceptionSleepMilliseconds = false;
        }

        #endregion

        #region Method

        /// <summary>
        /// Save Ini File
        /// </summary>
        public static void Save()
        {
            // Setting_1

            if (s_UpdatedServiceStartWaitSeconds_Boot)
            {
                // Each block tests only its own flag and writes only its own key, so unchanged
                // settings are not written back.
                s_INIFile[c_ServiceStartWaitSeconds_Boot].SetIntSingleValue(s_ServiceStartWaitSeconds_Boot);
            }
            if (s_UpdatedServiceStartWaitSeconds_Quick)
            {
                s_INIFile[c_ServiceStartWaitSeconds_Quick].SetIntSingleValue(s_ServiceStartWaitSeconds_Quick);
            }
            if (s_UpdatedCloudSettingIntervalSeconds)
            {
                s_INIFile[c_CloudSettingIntervalSeconds].SetIntSingleValue(s_CloudSettingIntervalSeconds);
            }
            if (s_UpdatedServiceMonitorStartWaitSeconds)
            {
                s_INIFile[c_ServiceMonitorStartWaitSeconds].SetIntSingleValue(s_ServiceMonitorStartWaitSeconds);
            }
            if (s_UpdatedServiceMonitorIntervalSeconds)
            {
                s_INIFile[c_ServiceMonitorIntervalSeconds].SetIntSingleValue(s_ServiceMonitorIntervalSeconds);
            }
            if (s_UpdatedServiceMonitorSendIntervalSeconds)
            {
                s_INIFile[c_ServiceMonitorSendIntervalSeconds].SetIntSingleValue(s_ServiceMonitorSendIntervalSeconds);
            }
            if (s_UpdatedServiceCheckIntervalSeconds)
            {
                s_INIFile[c_ServiceCheckIntervalSeconds].SetIntSingleValue(s_ServiceCheckIntervalSeconds);
            }
            if (s_UpdatedServiceRestartIntervalSeconds)
            {
                s_INIFile[c_ServiceRestartIntervalSeconds].SetIntSingleValue(s_ServiceRestartIntervalSeconds);
            }
            if (s_UpdatedServiceRestartShortIntervalSeconds)
            {
                s_INIFile[c_ServiceRestartShortIntervalSeconds].SetIntSingleValue(s_ServiceRestartShortIntervalSeconds);
            }
            // The port goes through the same SetIntSingleValue path as the durations, with no
            // extra checks.
            if (s_UpdatedLeadRemotingServicePort)
            {
                s_INIFile[c_LeadRemotingServicePort].SetIntSingleValue(s_LeadRemotingServicePort);
            }
            if (s_UpdatedSendMonitorRetryMaximumCount)
            {
                s_INIFile[c_SendMonitorRetryMaximumCount].SetIntSingleValue(s_SendMonitorRetryMaximumCount);
            }
            if (s_UpdatedSendMonitorRetryWaitMilliSeconds)
            {
                s_INIFile[c_SendMonitorRetryWaitMilliSeconds].SetIntSingleValue(s_SendMonitorRetryWaitMilliSeconds);
            }
            if (s_UpdatedServiceStartPendingAlarm1Seconds)
            {
                s_INIFile[c_ServiceStartPendingAlarm1Seconds].SetIntSingleValue(s_ServiceStartPendingAlarm1Seconds);
            }
            if (s_UpdatedServiceStartPendingAlarm2Seconds)
            {
                s_INIFile[c_ServiceStartPendingAlarm2Seconds].SetIntSingleValue(s_ServiceStartPendingAlarm2Seconds);
            }
            if (s_UpdatedServiceStopPendingAlarm1Seconds)
            {
                s_INIFile[c_ServiceStopPendingAlarm1Seconds].SetIntSingleValue(s_ServiceStopPendingAlarm1Seconds);
            }
            if (s_UpdatedServiceStopPendingAlarm2Seconds)
            {
                s_INIFile[c_ServiceStopPendingAlarm2Seconds].SetIntSingleValue(s_ServiceStopPendingAlarm2Seconds);
            }
            if (s_UpdatedSaveExceptionRetryCount)
            {
                s_INIFile[c_SaveExceptionRetryCount].SetIntSingleValue(s_SaveExceptionRetryCount);
            }
            if (s_UpdatedSaveExceptionSleepMilliseconds)
            {
                // After the last key, the file object is saved with UCSEnvironments.SystemCD and
                // every flag is cleared. If that save throws, doClearUpdate is not reached and the
                // flags stay raised, so a later Save writes the same keys again.
                s_INIFile[c_SaveExceptionSleepMilliseconds].SetIntSingleValue(s_SaveExceptionSleepMilliseconds);
            }

            // Save
            s_INIFile.Save(UCSEnvironments.SystemCD);

            // Clear update flag
            doClearUpdate();
        }

        #endregion
    }
}
