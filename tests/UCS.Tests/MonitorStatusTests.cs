/*
 * Checks that each of the sixteen monitor status classes stored in B01T reads back from the
 * database with the same values it was inserted with. The tests also check that rows written in
 * older key/data layouts still decode, and that the stored sort keys (columns B01301 and B01302)
 * match what each class writes. Smaller tests cover the CPU key hex round trip, EditLimitOverTime
 * text and the derived DBSpace sizes. Each database test opens a fresh owner DB through the shared
 * fixture. Rows are written in a committed transaction and then read back outside it.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using lorrevia.com.UCS.Monitor;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Job C12: the 16 monitor statuses in B01T (typed values, old key/data forms, sort keys, Edit helpers, DBSpace views)
    /// </summary>
    [Collection("SqlServer")]
    public class MonitorStatusTests
    {
        /// <summary>
        /// The value carries 123 ms, so comparing SaveDateTimeWithMillisec after a round trip
        /// proves millisecond precision survives storage.
        /// </summary>
        private static readonly UTCDateTime s_Time = new UTCDateTime(new DateTime(2024, 5, 6, 7, 8, 9, 123, DateTimeKind.Utc));
        private readonly SqlServerFixture m_Fixture;

        public MonitorStatusTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// Runs inInsert in a committed transaction, then reads the first row of inSelect with inRead
        /// </summary>
        internal static T InsertAndRead<T>(UCSDBConnectOwner inConnect, Action<UCSDBTransactionOwner> inInsert, string inSelect, Func<SqlDataReader, T> inRead)
        {
            // The transaction is disposed before the select runs, so the read sees only committed
            // data and does not run inside the transaction.
            using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(inConnect))
            {
                inInsert(tmpTransaction);
                tmpTransaction.Commit();
            }
            using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand(inSelect, inConnect))
            using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
            {
                // Fails the test if the select returns no row; only the first row is passed to
                // inRead.
                Assert.True(tmpReader.Read());
                return inRead(tmpReader);
            }
        }

        /// <summary>
        /// Inserts the status, reads it back into its class and checks its values and the stored sort keys
        /// </summary>
        private static void Check<T>(UCSDBConnectOwner inConnect, T inStatus, Func<SqlDataReader, T> inRead, Func<T, object[]> inValues, int inSortKey2, string inSortKey3)
            where T : TBLMonitorStatus
        {
            // The reader callback fills tmpRow while the reader is still positioned on the row,
            // because the sort key columns can't be read once InsertAndRead returns.
            object[] tmpRow = null;
            T tmpCopy = InsertAndRead(inConnect, inStatus.Insert, "Select * From B01T Where B01000 = " + DBTableSQLBase.SetDBString(inStatus.MonitorStatusID), r =>
            {
                tmpRow = new object[] { DBControl.GetDBInt(r["B01301"]), DBControl.GetDBString(r["B01302"]) };
                return inRead(r);
            });
            // The expected sort keys are passed in by each caller and compared in the order B01301
            // (as int), then B01302 (as string).
            Assert.Equal(new object[] { inSortKey2, inSortKey3 }, tmpRow);
            Assert.Equal(new object[] { inStatus.MonitorStatusID, inStatus.NodeID, inStatus.NodeInstanceID, inStatus.MonitorType },
                new object[] { tmpCopy.MonitorStatusID, tmpCopy.NodeID, tmpCopy.NodeInstanceID, tmpCopy.MonitorType });
            // Compares the class-specific values selected by inValues on the original and on the
            // copy. Date values come through as millisecond strings, so both sides are compared as
            // text.
            Assert.Equal(inValues(inStatus), inValues(tmpCopy));
        }

        private static string Hex(string inString)
        {
            return ConvertMethod.String2HexString(inString);
        }

        private UCSDBConnectOwner Connect()
        {
            // Each call creates a new owner with a fresh code (second argument false) and connects
            // to its DB, so rows from other tests never appear here.
            return new UCSDBConnectOwner(SqlServerFixture.AppName, m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false));
        }

        [Fact]
        public void MonitorStatus_EachTypeRoundTripsItsValuesAndSortKeys()
        {
            using (UCSDBConnectOwner c = Connect())
            {
                string n = SqlServerFixture.NewCD("N");
                // Ping, Http and TCPPort carry the same counters. Their sort key 2 differs (3000,
                // 3100, 3200), and their sort key 3 is the hex of ForDisplayEndpoint.
                TBLMonitorStatus_Ping ping = new TBLMonitorStatus_Ping(n, "I1") { ForUseEndpoint = "ping.example", ForDisplayEndpoint = "Ping host", SuccessCount = 5, FailCount = 2, MinimumResponseTimeMilliSeconds = 1, MaximumResponseTimeMilliSeconds = 9, AverageResponseTimeMilliSeconds = 4 };
                Check(c, ping, r => new TBLMonitorStatus_Ping(r), s => new object[] { s.ForUseEndpoint, s.ForDisplayEndpoint, s.SuccessCount, s.FailCount, s.MinimumResponseTimeMilliSeconds, s.MaximumResponseTimeMilliSeconds, s.AverageResponseTimeMilliSeconds }, 3000, Hex("Ping host"));
                TBLMonitorStatus_Http http = new TBLMonitorStatus_Http(n, "I1") { ForUseEndpoint = "https://web.example/", ForDisplayEndpoint = "Web", SuccessCount = 7, FailCount = 1, MinimumResponseTimeMilliSeconds = 20, MaximumResponseTimeMilliSeconds = 800, AverageResponseTimeMilliSeconds = 90 };
                Check(c, http, r => new TBLMonitorStatus_Http(r), s => new object[] { s.ForUseEndpoint, s.ForDisplayEndpoint, s.SuccessCount, s.FailCount, s.MinimumResponseTimeMilliSeconds, s.MaximumResponseTimeMilliSeconds, s.AverageResponseTimeMilliSeconds }, 3100, Hex("Web"));
                TBLMonitorStatus_TCPPort tcp = new TBLMonitorStatus_TCPPort(n, "I1") { ForDisplayEndpoint = "DB port", SuccessCount = 3, FailCount = 4, MinimumResponseTimeMilliSeconds = 2, MaximumResponseTimeMilliSeconds = 30, AverageResponseTimeMilliSeconds = 11 };
                // TCPPort has no ForUseEndpoint in this test; HostName and Port are set on the
                // TCPPortInfo sub-object and are compared in its place.
                tcp.TCPPortInfo.HostName = "db.example";
                tcp.TCPPortInfo.Port = 1433;
                Check(c, tcp, r => new TBLMonitorStatus_TCPPort(r), s => new object[] { s.ForDisplayEndpoint, s.TCPPortInfo.HostName, s.TCPPortInfo.Port, s.SuccessCount, s.FailCount, s.MinimumResponseTimeMilliSeconds, s.MaximumResponseTimeMilliSeconds, s.AverageResponseTimeMilliSeconds }, 3200, Hex("DB port"));
                // For AzureInstance, sort key 3 is the hex of the slot name ("Staging") rather
                // than of any string property.
                Check(c, new TBLMonitorStatus_AzureInstance(n, "I1") { AzureDeploymentSlotType = AzureDeploymentSlotTypeCode.Staging, CurrentInstanceNumber = 3, ReadyInstanceNumber = 2 },
                    r => new TBLMonitorStatus_AzureInstance(r), s => new object[] { s.AzureDeploymentSlotType, s.CurrentInstanceNumber, s.ReadyInstanceNumber }, 4000, Hex("Staging"));
                // Both VM watch types store an empty sort key 3; only the sort key 2 value (4100
                // or 4200) tells them apart.
                Check(c, new TBLMonitorStatus_VMWatch_Azure(n, "vm-1") { StatusString = "ReadyRole" }, r => new TBLMonitorStatus_VMWatch_Azure(r), s => new object[] { s.StatusString }, 4100, string.Empty);
                Check(c, new TBLMonitorStatus_VMWatch_Amazon(n, "i-1") { StatusString = "running" }, r => new TBLMonitorStatus_VMWatch_Amazon(r), s => new object[] { s.StatusString }, 4200, string.Empty);
                Check(c, new TBLMonitorStatus_NTService(n, "I1") { ServiceName = "W3SVC", ServiceDisplayName = "World Wide Web", MonitorServiceStatusType = TBLMonitorStatus_NTService.MonitorServiceStatusTypeCode.StopPending },
                    r => new TBLMonitorStatus_NTService(r), s => new object[] { s.ServiceName, s.ServiceDisplayName, s.MonitorServiceStatusType }, 1500, Hex("World Wide Web"));
                Check(c, new TBLMonitorStatus_Process(n, "I1") { ProcessName = "w3wp.exe", DisplayProcessName = "IIS worker", ProcessCount = 3 },
                    r => new TBLMonitorStatus_Process(r), s => new object[] { s.ProcessName, s.DisplayProcessName, s.ProcessCount }, 1600, Hex("IIS worker"));
                // 500L << 30 is 536870912000 bytes, well above int.MaxValue, so this round trip
                // fails if the byte counts lose their upper bits.
                Check(c, new TBLMonitorStatus_DiskSpace(n, "I1") { DriveName = "C:", VolumeLabel = "System", CapacityBytes = 500L << 30, FreeSpaceBytes = 120L << 30 },
                    r => new TBLMonitorStatus_DiskSpace(r), s => new object[] { s.DriveName, s.VolumeLabel, s.CapacityBytes, s.FreeSpaceBytes }, 1400, Hex("C:"));
                Check(c, new TBLMonitorStatus_DiskBusy(n, "I1") { DriveName = "D:", BusyPercent = 42.5F, LimitOverTime = s_Time },
                    r => new TBLMonitorStatus_DiskBusy(r), s => new object[] { s.DriveName, s.BusyPercent, s.LimitOverTime.SaveDateTimeWithMillisec }, 1300, Hex("D:"));
                // The sort key 3 of a CPU named "Average" is the hex of "+A", not of the name.
                // Sort key 3 is therefore not always the hex of the display text.
                Check(c, new TBLMonitorStatus_CPUBusy(n, "I1") { CPUName = "Average", BusyPercent = 87.25F, LimitOverTime = s_Time },
                    r => new TBLMonitorStatus_CPUBusy(r), s => new object[] { s.CPUName, s.BusyPercent, s.LimitOverTime.SaveDateTimeWithMillisec }, 1000, Hex("+A"));
                // The memory types store an empty sort key 3 and are told apart by sort key 2
                // (1100 and 1200).
                Check(c, new TBLMonitorStatus_PhysicalMemory(n, "I1") { CapacityBytes = 16L << 30, FreeSpaceBytes = 3L << 30, LimitOverTime = s_Time },
                    r => new TBLMonitorStatus_PhysicalMemory(r), s => new object[] { s.CapacityBytes, s.FreeSpaceBytes, s.LimitOverTime.SaveDateTimeWithMillisec }, 1100, string.Empty);
                Check(c, new TBLMonitorStatus_VirtualMemory(n, "I1") { CapacityBytes = 32L << 30, FreeSpaceBytes = 5L << 30, LimitOverTime = s_Time },
                    r => new TBLMonitorStatus_VirtualMemory(r), s => new object[] { s.CapacityBytes, s.FreeSpaceBytes, s.LimitOverTime.SaveDateTimeWithMillisec }, 1200, string.Empty);
                // MaximumBytes is 10485760 bytes, AllocateBytes is 5242880 bytes and UsedBytes is
                // 2621440 bytes.
                TBLMonitorStatus_DBSpace dbSpace = new TBLMonitorStatus_DBSpace(n, "I1") { DBName = "sales", DBNameForDisplay = "Sales DB", MaximumBytes = 10L << 20, AllocateBytes = 5L << 20, UsedBytes = 2560L << 10 };
                Check(c, dbSpace, r => new TBLMonitorStatus_DBSpace(r), s => new object[] { s.DBName, s.DBNameForDisplay, s.MaximumBytes, s.AllocateBytes, s.UsedBytes }, 2000, Hex("Sales DB"));
                // GetJxx405 holds the hex of DBName ("sales"), while sort key 3 holds the hex of
                // DBNameForDisplay ("Sales DB").
                Assert.Equal(Hex("sales"), dbSpace.GetJxx405());
                TBLMonitorStatus_DBQuery dbQuery = new TBLMonitorStatus_DBQuery(n, "I1") { DBName = "sales", QueryCD = "Q1", ResponseTimeMilliSeconds = 250, DBNameForDisplay = "Sales DB", QueryCDForDisplay = "Orders" };
                // With two display keys, sort key 3 is built by Keys2HexString from both display
                // values in order.
                Check(c, dbQuery, r => new TBLMonitorStatus_DBQuery(r), s => new object[] { s.DBName, s.QueryCD, s.ResponseTimeMilliSeconds, s.DBNameForDisplay, s.QueryCDForDisplay }, 2100,
                    TBLMonitorStatus.Keys2HexString(new[] { "Sales DB", "Orders" }));
                // HexString2Keys reverses Keys2HexString: the DBQuery GetJxx405 value decodes to
                // the raw DBName and QueryCD, not to their display forms.
                Assert.Equal(new[] { "sales", "Q1" }, TBLMonitorStatus.HexString2Keys(dbQuery.GetJxx405()));
                TBLMonitorStatus_Custom custom = new TBLMonitorStatus_Custom(n, "I1") { CustomKey1 = "k1", CustomKey2 = "k2", CustomKey3 = "k3", CustomKey4 = "k4", CustomKey5 = "k5", CustomOrderName = "queue", CustomKeyString = "depth",
                    CustomValueString = "12 items", LimitOverTime = s_Time, CustomValue = 12.5F, GraphType = GraphTypeCode.Rate };
                // Custom sorts by CustomOrderName, then CustomKeyString, both packed into sort key
                // 3.
                Check(c, custom, r => new TBLMonitorStatus_Custom(r), s => new object[] { s.CustomKey1, s.CustomKey2, s.CustomKey3, s.CustomKey4, s.CustomKey5, s.CustomOrderName, s.CustomKeyString, s.CustomValueString,
                    s.LimitOverTime.SaveDateTimeWithMillisec, s.CustomValue, s.GraphType }, 5000, TBLMonitorStatus.Keys2HexString(new[] { "queue", "depth" }));
                // The five custom keys are split: keys 1–3 go into GetJxx403 and keys 4–5 into
                // GetJxx405.
                Assert.Equal(new[] { "k1", "k2", "k3" }, TBLMonitorStatus.HexString2Keys(custom.GetJxx403()));
                Assert.Equal(new[] { "k4", "k5" }, TBLMonitorStatus.HexString2Keys(custom.GetJxx405()));
                // A type without a GetJxx403 part, such as Ping, returns an empty string.
                Assert.Equal(string.Empty, ping.GetJxx403());
                Assert.Equal(Hex("Ping host"), ping.GetJxx405());
            }
        }

        /// <summary>
        /// A B01T row written in an older form, read back with inRead
        /// </summary>
        private static T ReadOldForm<T>(UCSDBConnectOwner inConnect, MonitorTypeCode inType, string[] inKey, string[] inData, Func<SqlDataReader, T> inRead)
        {
            // The "N" format gives 32 hex digits with no hyphens. A new ID per call keeps each
            // old-form row separate.
            string tmpID = Guid.NewGuid().ToString("N");
            // The raw insert writes the key and data string arrays through BSTRX Base64Extension
            // into B01201 and B01202. It stores 0 and '' as sort keys, fixed node 'N' and instance
            // 'I', and s_Time in both time columns, which bypasses each class's own Insert.
            return InsertAndRead(inConnect, t => TBLBaseOwner.ExecuteNonQuery("insert into B01T (B01000,B01101,B01102,B01103,B01201,B01202,B01301,B01302,B01901,B01902,B01903) values ("
                + DBTableSQLBase.SetDBString(tmpID) + ",'N','I'," + (int)inType + "," + DBTableSQLBase.SetDBString(new BSTRX(inKey).Base64Extension) + ","
                + DBTableSQLBase.SetDBString(new BSTRX(inData).Base64Extension) + ",0,''," + DBTableSQLBase.SetDBUTCDateTime(s_Time) + "," + DBTableSQLBase.SetDBUTCDateTime(s_Time) + ",0)", t, 30),
                "Select * From B01T Where B01000 = " + DBTableSQLBase.SetDBString(tmpID), inRead);
        }

        [Fact]
        public void MonitorStatus_OldKeyAndDataFormsStillDecode()
        {
            using (UCSDBConnectOwner c = Connect())
            {
                // The old data order is display endpoint, success, fail, min, max, average. The
                // numeric fields are parsed, so "1" reads back as 1L for the long properties.
                string[] tmpOldData = { "Display", "5", "2", "1", "9", "4" };
                TBLMonitorStatus_Ping ping = ReadOldForm(c, MonitorTypeCode.Ping, new[] { "use.example" }, tmpOldData, r => new TBLMonitorStatus_Ping(r));
                Assert.Equal(new object[] { "use.example", "Display", 5, 2, 1L, 9L, 4L },
                    new object[] { ping.ForUseEndpoint, ping.ForDisplayEndpoint, ping.SuccessCount, ping.FailCount, ping.MinimumResponseTimeMilliSeconds, ping.MaximumResponseTimeMilliSeconds, ping.AverageResponseTimeMilliSeconds });
                TBLMonitorStatus_Http http = ReadOldForm(c, MonitorTypeCode.Http, new[] { "https://use.example/" }, tmpOldData, r => new TBLMonitorStatus_Http(r));
                Assert.Equal(new object[] { "https://use.example/", "Display", 5, 2, 1L, 9L, 4L },
                    new object[] { http.ForUseEndpoint, http.ForDisplayEndpoint, http.SuccessCount, http.FailCount, http.MinimumResponseTimeMilliSeconds, http.MaximumResponseTimeMilliSeconds, http.AverageResponseTimeMilliSeconds });

                // Old DBQuery rows have no display names, so DBNameForDisplay and
                // QueryCDForDisplay fall back to the key values "sales" and "Q1".
                TBLMonitorStatus_DBQuery dbQuery = ReadOldForm(c, MonitorTypeCode.DBQuery, new[] { "sales", "Q1" }, new[] { "250" }, r => new TBLMonitorStatus_DBQuery(r));
                Assert.Equal(new object[] { 250L, "sales", "Q1" }, new object[] { dbQuery.ResponseTimeMilliSeconds, dbQuery.DBNameForDisplay, dbQuery.QueryCDForDisplay });
                // The three old data values map in order to MaximumBytes, AllocateBytes and
                // UsedBytes; the display name comes from the single key.
                TBLMonitorStatus_DBSpace dbSpace = ReadOldForm(c, MonitorTypeCode.DBSpace, new[] { "sales" }, new[] { "100", "50", "25" }, r => new TBLMonitorStatus_DBSpace(r));
                Assert.Equal(new object[] { 100L, 50L, 25L, "sales" }, new object[] { dbSpace.MaximumBytes, dbSpace.AllocateBytes, dbSpace.UsedBytes, dbSpace.DBNameForDisplay });
                // The one key becomes ProcessName, and the single data value is parsed as
                // ProcessCount.
                TBLMonitorStatus_Process process = ReadOldForm(c, MonitorTypeCode.Process, new[] { "IIS worker" }, new[] { "3" }, r => new TBLMonitorStatus_Process(r));
                Assert.Equal(new object[] { 3, "IIS worker" }, new object[] { process.ProcessCount, process.ProcessName });
                // The old custom form has five keys and four data values. CustomValue and
                // GraphType are absent there, so they read back as 0 and GraphTypeCode.Plain.
                TBLMonitorStatus_Custom custom = ReadOldForm(c, MonitorTypeCode.Custom, new[] { "a", "b", "c", "d", "e" }, new[] { "queue", "depth", "12", s_Time.SaveDateTimeWithMillisec }, r => new TBLMonitorStatus_Custom(r));
                Assert.Equal(new object[] { "e", "12", s_Time.SaveDateTimeWithMillisec, 0F, GraphTypeCode.Plain },
                    new object[] { custom.CustomKey5, custom.CustomValueString, custom.LimitOverTime.SaveDateTimeWithMillisec, custom.CustomValue, custom.GraphType });
            }
        }

        [Fact]
        public void MonitorStatus_CPUAverageKeyHex()
        {
            // GetKeyHex and DecodeKeyHex must round-trip both the special name "Average" and an
            // ordinary CPU name.
            Assert.Equal("Average", TBLMonitorStatus_CPUBusy.DecodeKeyHex(TBLMonitorStatus_CPUBusy.GetKeyHex("Average")));
            Assert.Equal("CPU0", TBLMonitorStatus_CPUBusy.DecodeKeyHex(TBLMonitorStatus_CPUBusy.GetKeyHex("CPU0")));
        }

        [Fact]
        public void MonitorStatus_EditLimitOverTimeAndDBSpaceViews()
        {
            TBLMonitorStatus_CPUBusy cpu = new TBLMonitorStatus_CPUBusy("N", "I");
            TBLMonitorStatus_DiskBusy disk = new TBLMonitorStatus_DiskBusy("N", "I") { LimitOverTime = s_Time };
            TBLMonitorStatus_PhysicalMemory physical = new TBLMonitorStatus_PhysicalMemory("N", "I");
            TBLMonitorStatus_VirtualMemory virtualMemory = new TBLMonitorStatus_VirtualMemory("N", "I") { LimitOverTime = s_Time };
            // EditLimitOverTime shows a set time in the machine's local zone, to whole seconds.
            // Without a set time it shows "not occurred", as the unset CPU and physical memory
            // objects show.
            string tmpLocal = s_Time.DateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
            Assert.Equal(new[] { "not occurred", tmpLocal, "not occurred", tmpLocal },
                new[] { cpu.EditLimitOverTime(), disk.EditLimitOverTime(), physical.EditLimitOverTime(), virtualMemory.EditLimitOverTime() });

            TBLMonitorStatus_DBSpace dbSpace = new TBLMonitorStatus_DBSpace("N", "I") { MaximumBytes = 10L << 20, AllocateBytes = 5L << 20, UsedBytes = 2560L << 10 };
            // KB values divide bytes by 1024 (10485760 → 10240). Used percent is 2560 / 10240 =
            // 25. Free space is measured against MaximumBytes, not AllocateBytes: 10485760 −
            // 2621440 = 7864320 bytes, or 7680 KB, which is 75 %.
            Assert.Equal(new object[] { 10240L, 5120L, 2560L, 25D, 7864320L, 7680L, 75D },
                new object[] { dbSpace.MaximumKB, dbSpace.AllocateKB, dbSpace.UsedKB, dbSpace.UsedPercent, dbSpace.FreeSpaceBytes, dbSpace.FreeSpaceKB, dbSpace.FreeSpacePercent });
            // Used now exceeds Maximum by 1 MiB. The test requires used percent clamped to 100 and
            // free bytes and free percent floored at 0 rather than going negative.
            dbSpace.UsedBytes = 11L << 20;
            Assert.Equal(new object[] { 100D, 0L, 0D }, new object[] { dbSpace.UsedPercent, dbSpace.FreeSpaceBytes, dbSpace.FreeSpacePercent });
            // Setting int.MinValue must read back as 2147483648, the magnitude of the value, not a
            // negative size.
            dbSpace.MaximumBytes = int.MinValue;
            Assert.Equal(2147483648L, dbSpace.MaximumBytes);
        }
    }
}
