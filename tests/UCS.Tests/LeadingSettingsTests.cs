/*
 * Tests the INI-backed settings of the leading and watch services: INILeadingSRV parsing, defaults
 * and saving; INILeadingNotification taking over an older file and refreshing; INIServiceWatch
 * service names with save, reload and refresh; and INILeadingReady re-reading a file that has
 * changed. Each test writes its file through TestINI before touching the static settings class,
 * because the classes read the file on access.
 */
using System.IO;
using lorrevia.com.UCS.Leading;
using lorrevia.com.UCS.Watch;
using Xunit;

namespace UCS.Tests
{
    public class LeadingSettingsTests
    {
        [Fact]
        public void INILeadingSRV_ReadsValuesDefaultsAndSavesOnlyChanges()
        {
            TestINI.Write("UCSLeadingSRV.ini", "ServiceStartWaitSeconds_Boot=11", "LeadRemotingServicePort=3000", "SendMonitorRetryMaximumCount=abc");

            Assert.Equal(11, INILeadingSRV.ServiceStartWaitSeconds_Boot);
            Assert.Equal(3000, INILeadingSRV.LeadRemotingServicePort);
            // "abc" cannot be parsed, so the default 3 is used.
            Assert.Equal(3, INILeadingSRV.SendMonitorRetryMaximumCount);
            Assert.Equal(120, INILeadingSRV.CloudSettingIntervalSeconds);
            Assert.Equal(900, INILeadingSRV.ServiceStopPendingAlarm2Seconds);

            INILeadingSRV.ServiceStartWaitSeconds_Boot = 12;
            // 120 is also the value read by default, and the saved file must not contain the key,
            // so a value equal to its default is left out of the file.
            INILeadingSRV.CloudSettingIntervalSeconds = 120;
            INILeadingSRV.Save();

            string tmpSaved = TestINI.Read("UCSLeadingSRV.ini");
            Assert.Contains("ServiceStartWaitSeconds_Boot=12", tmpSaved);
            Assert.Contains("LeadRemotingServicePort=3000", tmpSaved);
            Assert.DoesNotContain("CloudSettingIntervalSeconds", tmpSaved);
            Assert.DoesNotContain("ServiceStopPendingAlarm2Seconds", tmpSaved);
            // Right after Save, Refresh reports no change, so the class's own write is not treated
            // as an outside edit.
            Assert.False(INILeadingSRV.INIFile.Refresh());
        }

        [Fact]
        public void INILeadingNotification_MigratesOldFileThenRefreshes()
        {
            // The new file is deleted so that only UCSWatchNotification.ini exists, which forces
            // the migration path.
            File.Delete(TestINI.PathOf("UCSLeadingNotification.ini"));
            TestINI.Write("UCSWatchNotification.ini", "UseServiceStart=True", "UseServerShutdown=True");

            Assert.True(INILeadingNotification.UseServiceStart);
            Assert.True(INILeadingNotification.UseServerShutdown);
            Assert.False(INILeadingNotification.UseCloudSetting);
            // Reading the settings copies the old values into a newly written
            // UCSLeadingNotification.ini.
            Assert.Contains("UseServiceStart=True", TestINI.Read("UCSLeadingNotification.ini"));

            INILeadingNotification.Refresh();
            Assert.True(INILeadingNotification.UseServiceStart);

            TestINI.Write("UCSLeadingNotification.ini", "UseServiceStart=False", "UseCloudSetting=True");
            INILeadingNotification.Refresh();
            Assert.False(INILeadingNotification.UseServiceStart);
            Assert.True(INILeadingNotification.UseCloudSetting);
            // UseServerShutdown was true but is missing from the rewritten file, so Refresh resets
            // it to false instead of keeping the earlier value.
            Assert.False(INILeadingNotification.UseServerShutdown);
        }

        [Fact]
        public void INIServiceWatch_NamesIntervalSaveAndRefresh()
        {
            TestINI.Write("UCSServiceWatch.ini", "ServiceNames=Spooler, W32Time");

            // The comma list is split and each name trimmed, so the space after the comma does not
            // reach the name.
            Assert.Equal(new[] { "Spooler", "W32Time" }, INIServiceWatch.ServiceNames);
            // The lookup ignores case: "w32time" matches "W32Time".
            Assert.True(INIServiceWatch.FindServiceName("w32time"));
            Assert.False(INIServiceWatch.FindServiceName("Other"));
            Assert.Equal(1800, INIServiceWatch.ServiceMonitorIntervalSeconds);

            INIServiceWatch.ServiceNames = new[] { "Spooler", "W32Time", "Dhcp" };
            INIServiceWatch.ServiceMonitorIntervalSeconds = 60;
            INIServiceWatch.Save();
            // Save joins names with commas and no spaces.
            Assert.Contains("ServiceNames=Spooler,W32Time,Dhcp", TestINI.Read("UCSServiceWatch.ini"));

            INIServiceWatch.ServiceNames = new[] { "Changed" };
            TestINI.Write("UCSServiceWatch.ini", "ServiceNames=OnlyOne", "ServiceMonitorIntervalSeconds=45");
            // Reload replaces the in-memory "Changed" list with the file's contents.
            INIServiceWatch.Reload();
            Assert.Equal(new[] { "OnlyOne" }, INIServiceWatch.ServiceNames);
            Assert.Equal(45, INIServiceWatch.ServiceMonitorIntervalSeconds);

            TestINI.Write("UCSServiceWatch.ini", "ServiceMonitorIntervalSeconds=90");
            INIServiceWatch.Refresh();
            // The file no longer has a ServiceNames key, so Refresh leaves an empty list rather
            // than the previous names.
            Assert.Empty(INIServiceWatch.ServiceNames);
            Assert.Equal(90, INIServiceWatch.ServiceMonitorIntervalSeconds);
        }

        [Fact]
        public void INILeadingReady_ReReadsChangedFileAndSaves()
        {
            TestINI.Write("UCSLeadingReady.ini", "Ready=False");
            Assert.False(INILeadingReady.Ready);

            TestINI.Write("UCSLeadingReady.ini", "Ready=True");
            // No explicit refresh call: reading Ready picks up the rewritten file by itself.
            Assert.True(INILeadingReady.Ready);

            INILeadingReady.Ready = false;
            INILeadingReady.Save();
            // Save writes the in-memory false, and reading Ready again afterwards stays false.
            Assert.Contains("Ready=False", TestINI.Read("UCSLeadingReady.ini"));
            Assert.False(INILeadingReady.Ready);
        }
    }
}
