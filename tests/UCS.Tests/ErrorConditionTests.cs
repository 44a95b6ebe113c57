/*
 * Tests for the thirteen error-condition classes stored in A11T: each one's default values, a
 * changed threshold written and read back into the same class, and how the custom condition
 * matches measured values. Check drives the round trip for every type by taking a reader
 * constructor, a selector for the fields that matter and the change to apply, so the one test
 * below lists all types in a single pass. The last test works through each comparison operator on
 * its target value and shows how disabled and enabled members combine.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Job C13: the 13 error-condition types in A11T (defaults, a changed threshold read back, the custom condition check)
    /// </summary>
    [Collection("SqlServer")]
    public class ErrorConditionTests
    {
        /// <summary>
        /// Injected by xUnit from the "SqlServer" collection fixture, which supplies owners and
        /// their databases.
        /// </summary>
        private readonly SqlServerFixture m_Fixture;

        public ErrorConditionTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// Checks the defaults of a new condition, then changes it, inserts it and reads it back into its class
        /// </summary>
        private static void Check<T>(UCSDBConnectOwner inConnect, T inCondition, Func<SqlDataReader, T> inRead, Func<T, object[]> inValues, object[] inDefaults, Action<T> inChange)
            where T : TBLErrorCondition
        {
            // The defaults are checked before inChange runs, because inChange mutates the same
            // object that is then inserted.
            Assert.Equal(inDefaults, inValues(inCondition));
            inChange(inCondition);
            // The insert goes through the condition's own Insert method, and the row is read back
            // by its ErrorConditionID in column A11000, so only this condition's row is returned.
            T tmpCopy = MonitorStatusTests.InsertAndRead(inConnect, inCondition.Insert, "Select * From A11T Where A11000 = " + DBTableSQLBase.SetDBString(inCondition.ErrorConditionID), inRead);
            // The type is compared separately because the value selectors leave it out.
            Assert.Equal(inCondition.ErrorConditionType, tmpCopy.ErrorConditionType);
            // Both sides go through the same selector, so the field order lines up and
            // Assert.Equal compares element by element.
            Assert.Equal(inValues(inCondition), inValues(tmpCopy));
        }

        [Fact]
        public void ErrorCondition_EachTypeHasItsDefaultsAndRoundTripsAChangedThreshold()
        {
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            // A single owner database holds every condition type, each inserted as its own row.
            using (UCSDBConnectOwner c = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                Check(c, new TBLErrorCondition_CPUBusy(), r => new TBLErrorCondition_CPUBusy(r), e => new object[] { e.CPUName, e.BusyMaxPercent, e.LimitMinutes }, new object[] { "", 90, 15 }, e => { e.CPUName = "CPU1"; e.BusyMaxPercent = 75; });
                Check(c, new TBLErrorCondition_DiskBusy(), r => new TBLErrorCondition_DiskBusy(r), e => new object[] { e.DriveName, e.BusyMaxPercent, e.LimitMinutes }, new object[] { "", 90, 15 }, e => { e.DriveName = "D:"; e.LimitMinutes = 5; });
                // FreeMinBytes becomes 5L << 30, which is 5368709120 bytes (5 GiB), and
                // FreeMinPercent becomes -1, the same value FreeMinBytes has by default.
                Check(c, new TBLErrorCondition_DiskSpace(), r => new TBLErrorCondition_DiskSpace(r), e => new object[] { e.DriveName, e.FreeMinBytes, e.FreeMinPercent }, new object[] { "", -1L, 10 }, e => { e.FreeMinBytes = 5L << 30; e.FreeMinPercent = -1; });
                Check(c, new TBLErrorCondition_EventLog(), r => new TBLErrorCondition_EventLog(r),
                    e => new object[] { e.LogNamePattern, e.LogNameIgnoreCase, (int)e.EntryType, e.SourcePattern, e.SourceIgnoreCase, e.MessageID, e.MessagePattern, e.MessageIgnoreCase },
                    new object[] { "", true, 30, "", true, -1L, "", true }, e => { e.LogNamePattern = "System"; e.SourcePattern = "Disk"; e.SourceIgnoreCase = false; e.MessageID = 7; });
                Check(c, new TBLErrorCondition_Process(), r => new TBLErrorCondition_Process(r), e => new object[] { e.ProcessName, e.ProcessMinCount, e.ProcessMaxCount }, new object[] { "", 1, -1 }, e => { e.ProcessName = "w3wp.exe"; e.ProcessMaxCount = 8; });
                // 512L << 20 is 536870912 bytes (512 MiB).
                Check(c, new TBLErrorCondition_PhysicalMemory(), r => new TBLErrorCondition_PhysicalMemory(r), e => new object[] { e.FreeMinBytes, e.FreeMinPercent, e.LimitMinutes }, new object[] { -1L, -1, 30 }, e => { e.FreeMinBytes = 512L << 20; e.LimitMinutes = 10; });
                Check(c, new TBLErrorCondition_VirtualMemory(), r => new TBLErrorCondition_VirtualMemory(r), e => new object[] { e.FreeMinBytes, e.FreeMinPercent, e.LimitMinutes }, new object[] { -1L, 10, 15 }, e => { e.FreeMinPercent = 20; });
                Check(c, new TBLErrorCondition_TextLog(), r => new TBLErrorCondition_TextLog(r),
                    e => new object[] { e.FolderPathPattern, e.FolderPathIgnoreCase, e.FileNamePattern, e.FileNameIgnoreCase, e.FileDescriptionPattern, e.FileDescriptionIgnoreCase, e.TextPattern, e.TextIgnoreCase },
                    new object[] { "", true, "", true, "", true, "ERROR", true }, e => { e.FileNamePattern = @"app\d+\.log"; e.TextPattern = "FATAL"; e.TextIgnoreCase = false; });
                Check(c, new TBLErrorCondition_Ping(), r => new TBLErrorCondition_Ping(r), e => new object[] { e.ConditionType, e.EndpointString, e.ResponseMilliSeconds },
                    new object[] { TBLErrorCondition_Ping.ConditionTypeCode.NoCondition, "", 500 }, e => { e.ConditionType = TBLErrorCondition_Ping.ConditionTypeCode.Display; e.EndpointString = "Ping host"; e.ResponseMilliSeconds = 200; });
                Check(c, new TBLErrorCondition_Http(), r => new TBLErrorCondition_Http(r), e => new object[] { e.ConditionType, e.EndpointString, e.ResponseMilliSeconds },
                    new object[] { TBLErrorCondition_Http.ConditionTypeCode.NoCondition, "", 10000 }, e => { e.ConditionType = TBLErrorCondition_Http.ConditionTypeCode.Use; e.EndpointString = "https://web.example/"; e.ResponseMilliSeconds = 3000; });
                Check(c, new TBLErrorCondition_TCPPort(), r => new TBLErrorCondition_TCPPort(r), e => new object[] { e.ConditionType, e.EndpointString, e.ResponseMilliSeconds },
                    new object[] { TBLErrorCondition_TCPPort.ConditionTypeCode.NoCondition, "", 10000 }, e => { e.ConditionType = TBLErrorCondition_TCPPort.ConditionTypeCode.PortNumber; e.EndpointString = "1433"; });
                // 100L << 20 is 104857600 bytes (100 MiB).
                Check(c, new TBLErrorCondition_DBSpace(), r => new TBLErrorCondition_DBSpace(r), e => new object[] { e.DBName, e.FreeMinBytes, e.FreeMinPercent }, new object[] { "", -1L, 10 }, e => { e.DBName = "sales"; e.FreeMinBytes = 100L << 20; });
                Check(c, new TBLErrorCondition_Custom(), r => new TBLErrorCondition_Custom(r),
                    e => new object[] { e.CustomWatchCD, e.UseConditional, e.UseLimit, e.LimitMinutes, string.Join("|", Array.ConvertAll(e.CustomConditionMembers, m => m.EncodeString)) },
                    new object[] { "", true, true, 15, "" }, e =>
                    {
                        e.CustomWatchCD = "queue";
                        e.LimitMinutes = 30;
                        // One member is disabled, so the round trip must also keep the Enable
                        // flag, and the fractional 90.5F checks that the float value is stored
                        // intact.
                        e.CustomConditionMembers = new[] { Member(true, ConditionalTargetCode.Maximum, ConditionalOperatorCode.Greater, 90.5F), Member(false, ConditionalTargetCode.Minimum, ConditionalOperatorCode.Less, 1F) };
                    });
            }
        }

        private static CustomConditionMember Member(bool inEnable, ConditionalTargetCode inTarget, ConditionalOperatorCode inOperator, float inValue)
        {
            // Builds a custom-condition member from its flag, target, operator and threshold.
            return new CustomConditionMember { Enable = inEnable, ConditionalTarget = inTarget, ConditionalOperator = inOperator, ConditionalValue = inValue };
        }

        [Fact]
        public void ErrorConditionCustom_CheckConditionMatchesEnabledMembersOnTheirTarget()
        {
            TBLErrorCondition_Custom tmpCondition = new TBLErrorCondition_Custom();
            // A new custom condition without configured members matches nothing.
            Assert.False(tmpCondition.CheckCondition(1F, 1F, 1F));

            // each operator on its target: a value inside the condition, then one outside (average, minimum, maximum)
            object[][] tmpCases =
            {
                new object[] { ConditionalTargetCode.Maximum, ConditionalOperatorCode.Greater, new[] { 0F, 0F, 10.5F }, new[] { 20F, 20F, 10F } },
                new object[] { ConditionalTargetCode.Minimum, ConditionalOperatorCode.GreaterEqual, new[] { 0F, 10F, 0F }, new[] { 20F, 9F, 20F } },
                new object[] { ConditionalTargetCode.Average, ConditionalOperatorCode.Equal, new[] { 10F, 0F, 0F }, new[] { 11F, 10F, 10F } },
                new object[] { ConditionalTargetCode.Average, ConditionalOperatorCode.LessEqual, new[] { 10F, 20F, 20F }, new[] { 11F, 0F, 0F } },
                new object[] { ConditionalTargetCode.Minimum, ConditionalOperatorCode.Less, new[] { 20F, 9F, 20F }, new[] { 0F, 10F, 0F } },
                new object[] { ConditionalTargetCode.Maximum, ConditionalOperatorCode.NotEqual, new[] { 10F, 10F, 11F }, new[] { 0F, 0F, 10F } },
            };
            foreach (object[] tmpCase in tmpCases)
            {
                // Each case uses a single enabled member with threshold 10; the arguments are
                // average, minimum and maximum in that order, and the other two values in each
                // case are set so that only the targeted one decides the result.
                tmpCondition.CustomConditionMembers = new[] { Member(true, (ConditionalTargetCode)tmpCase[0], (ConditionalOperatorCode)tmpCase[1], 10F) };
                float[] tmpIn = (float[])tmpCase[2];
                float[] tmpOut = (float[])tmpCase[3];
                // For example, Maximum Greater: inside passes max 10.5 > 10; outside passes max
                // 10, which is not greater, even though average and minimum are 20.
                Assert.True(tmpCondition.CheckCondition(tmpIn[0], tmpIn[1], tmpIn[2]), tmpCase[1] + " inside");
                // The operator name is passed as the assertion message so a failure shows which
                // case broke.
                Assert.False(tmpCondition.CheckCondition(tmpOut[0], tmpOut[1], tmpOut[2]), tmpCase[1] + " outside");
            }

            // a disabled member is skipped; any enabled member that matches is enough
            tmpCondition.CustomConditionMembers = new[] { Member(false, ConditionalTargetCode.Average, ConditionalOperatorCode.Equal, 5F), Member(true, ConditionalTargetCode.Maximum, ConditionalOperatorCode.Greater, 90F) };
            // With max 90 the enabled Maximum Greater 90 member fails, and the disabled Average
            // Equal 5 member is skipped even though the average is 5, so the result is false.
            Assert.False(tmpCondition.CheckCondition(5F, 5F, 90F));
            Assert.True(tmpCondition.CheckCondition(5F, 5F, 95F));
        }
    }
}
