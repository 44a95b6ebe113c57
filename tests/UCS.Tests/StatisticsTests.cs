/*
 * Feeds statistics samples of each monitor type through AppendMonitor and checks the hourly (J11T)
 * and daily (J13T) sum rows they produce. The s_Cases table gives, per type, a factory for three
 * samples of an item plus the aggregates expected from them; the theories run once per table key.
 * Sum rows are read back with hand-built SQL whose table and column names come from JxxConst for
 * the hour or date sum type. Sum objects are built by reflection from the reader, and their
 * properties are compared by name. Each sample is appended in its own committed transaction, and
 * every owner gets its own DB so that node IDs never collide.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using lorrevia.com.UCS.Monitor;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Statistics samples folded into hourly (J11T) and daily (J13T) sums, per sample type, against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class StatisticsTests
    {
        /// <summary>
        /// A sample type: sample v (0..2) of an item, its sum class, the sum values compared, what the daily sum of item "A"'s
        /// three samples holds, its sort key, and its keys Jxx402..405 (each HexString2Keys, joined by ',') and DecodeInstanceSortKey's outputs
        /// </summary>
        private sealed class Case
        {
            /// <summary>
            /// Arguments: node ID, sample time, item name, and the index v (0 to 2) into the data
            /// arrays below.
            /// </summary>
            public Func<string, UTCDateTime, string, int, TBLStatisticsMonitor> NewSample;
            public Type SumType;
            /// <summary>
            /// Property names read by reflection, in the same order as Expected.
            /// </summary>
            public string[] Values;
            public object[] Expected;
            public int SortKey;
            /// <summary>
            /// The four decoded key columns, joined by '|'; this default applies to types whose
            /// only key is the item name.
            /// </summary>
            public string Keys = "|||A";
            public string Decoded = "A";
            /// <summary>
            /// False for types whose samples carry no item name; the extra item "B" sample is then
            /// skipped, and one row fewer is expected per sum.
            /// </summary>
            public bool HasItems = true;
        }

        private static readonly string[] s_BusyValues = { "WatchTimeMilliSeconds", "MinimumBusyPercent", "MaximumBusyPercent", "AverageBusyPercent" };
        private static readonly string[] s_UsedValues = { "MinimumUsedPercent", "MaximumUsedPercent", "AverageUsedPercent" };
        private static readonly string[] s_ResponseValues = { "SuccessCount", "FailCount", "MinimumResponseTimeMilliSeconds", "MaximumResponseTimeMilliSeconds", "AverageResponseTimeMilliSeconds" };

        // busy (ms, min, max, total), memory and disk space (minutes or count, free avg, free min, free max; capacity 1000),
        // network (minutes, received, sent, total received, total sent), response (successes, fails, min, max, total), DB (allocated, maximum, used)
        private static readonly double[][] s_Busy = { new double[] { 60000, 10, 50, 1.8e6 }, new double[] { 120000, 5, 40, 2.4e6 }, new double[] { 60000, 20, 90, 3.6e6 } };
        /// <summary>
        /// With a capacity of 1000, the used percent is 100 minus the free share: free maximum 900
        /// gives used minimum 10%, free minimum 50 gives used maximum 95%, and the minute-weighted
        /// average is (400×10 + 200×20 + 900×10) / 40 = 42.5%.
        /// </summary>
        private static readonly long[][] s_Space = { new long[] { 10, 600, 500, 700 }, new long[] { 20, 800, 700, 900 }, new long[] { 10, 100, 50, 200 } };
        /// <summary>
        /// The rate averages divide the totals by the minutes: received (1000+1000+3000) / 40 = 125
        /// and sent (100+800+200) / 40 = 27.5; the minimum and maximum rates come from the
        /// per-sample rates.
        /// </summary>
        private static readonly double[][] s_Net = { new double[] { 10, 100, 10, 1000, 100 }, new double[] { 20, 50, 40, 1000, 800 }, new double[] { 10, 300, 20, 3000, 200 } };
        /// <summary>
        /// The successes add up to 4 and the fails to 3. The third sample, with no successes, adds
        /// nothing to the minimum (5) or maximum (50). The average is (60+50+0) / 4 = 27.5, stored
        /// as 27.
        /// </summary>
        private static readonly int[][] s_Response = { new[] { 3, 1, 10, 30, 60 }, new[] { 1, 0, 5, 50, 50 }, new[] { 0, 2, 0, 0, 0 } };
        /// <summary>
        /// The used bytes average (50+150+400) / 3 = 200, and AverageUsedPercent 10 equals that
        /// average over the largest maximum: 200 / 2000 × 100.
        /// </summary>
        private static readonly long[][] s_DB = { new long[] { 100, 1000, 50 }, new long[] { 200, 1000, 150 }, new long[] { 300, 2000, 400 } };
        /// <summary>
        /// The -1 sample is counted as a fail, so 2 successes with minimum 100, maximum 300 and
        /// average 200.
        /// </summary>
        private static readonly long[] s_Query = { 100, -1, 300 };

        private static readonly Dictionary<string, Case> s_Cases = new Dictionary<string, Case>
        {
            { "CPUBusy", new Case { SumType = typeof(TBLStatisticsSum_CPUBusy), Values = s_BusyValues, Expected = new object[] { 240000d, 5f, 90f, 32.5d }, SortKey = 1000,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_CPUBusy(new MNTCPUBusy(n, t, i, s_Busy[v][0], (float)s_Busy[v][1], (float)s_Busy[v][2], s_Busy[v][3])) } },
            { "DiskBusy", new Case { SumType = typeof(TBLStatisticsSum_DiskBusy), Values = s_BusyValues, Expected = new object[] { 240000d, 5f, 90f, 32.5d }, SortKey = 1300,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_DiskBusy(new MNTDiskBusy(n, t, i, s_Busy[v][0], (float)s_Busy[v][1], (float)s_Busy[v][2], s_Busy[v][3])) } },
            { "Custom1", new Case { SumType = typeof(TBLStatisticsSum_Custom1), Values = new[] { "WatchTimeMilliSeconds", "MinimumCustomValue", "MaximumCustomValue", "AverageCustomValue", "GraphType" },
                Expected = new object[] { 240000d, 5f, 90f, 32.5f, GraphTypeCode.Plain }, SortKey = 5000, Keys = "order|k1,k2,k3|keys A|k4,A", Decoded = "keys A",
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_Custom1(new MNTCustom1(n, t, "k1", "k2", "k3", "k4", i, "keys " + i, "order", (float)s_Busy[v][1], (float)s_Busy[v][2], s_Busy[v][3], 0, s_Busy[v][0])) } },
            { "PhysicalMemory", new Case { SumType = typeof(TBLStatisticsSum_PhysicalMemory), Values = new[] { "WatchMinutes" }.Concat(s_UsedValues).ToArray(),
                Expected = new object[] { 40d, 10f, 95f, 42.5d }, SortKey = 1100, Keys = "|||", Decoded = null, HasItems = false,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_PhysicalMemory(new MNTPhysicalMemory(n, t, s_Space[v][0], 1000, s_Space[v][1], s_Space[v][2], s_Space[v][3])) } },
            { "VirtualMemory", new Case { SumType = typeof(TBLStatisticsSum_VirtualMemory), Values = new[] { "WatchMinutes" }.Concat(s_UsedValues).ToArray(),
                Expected = new object[] { 40d, 10f, 95f, 42.5d }, SortKey = 1200, Keys = "|||", Decoded = null, HasItems = false,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_VirtualMemory(new MNTVirtualMemory(n, t, s_Space[v][0], 1000, s_Space[v][1], s_Space[v][2], s_Space[v][3])) } },
            { "DiskSpace", new Case { SumType = typeof(TBLStatisticsSum_DiskSpace), Values = new[] { "WatchCount" }.Concat(s_UsedValues).ToArray(),
                Expected = new object[] { 40, 10f, 95f, 42.5d }, SortKey = 1400,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_DiskSpace(new MNTDiskSpace(n, t, i, (int)s_Space[v][0], 1000, 1000, 1000, s_Space[v][1], s_Space[v][2], s_Space[v][3])) } },
            { "Network", new Case { SumType = typeof(TBLStatisticsSum_Network),
                Values = new[] { "WatchMinutes", "MinimumReceiveBytesPerSec", "MaximumReceiveBytesPerSec", "AverageReceiveBytesPerSec", "MinimumSentBytesPerSec", "MaximumSentBytesPerSec", "AverageSentBytesPerSec" },
                Expected = new object[] { 40d, 50f, 300f, 125d, 10f, 40f, 27.5d }, SortKey = 3900,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_Network(new MNTNetwork(n, t, i, s_Net[v][0], (float)s_Net[v][1], (float)s_Net[v][2], s_Net[v][3], s_Net[v][4])) } },
            { "Ping", new Case { SumType = typeof(TBLStatisticsSum_Ping), Values = s_ResponseValues, Expected = new object[] { 4, 3, 5L, 50L, 27L }, SortKey = 3000,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_Ping(new MNTPing(n, t, i, s_Response[v][0], s_Response[v][1], s_Response[v][2], s_Response[v][3], s_Response[v][4])) } },
            { "Http", new Case { SumType = typeof(TBLStatisticsSum_Http), Values = s_ResponseValues, Expected = new object[] { 4, 3, 5L, 50L, 27L }, SortKey = 3100,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_Http(new MNTHttp(n, t, i, s_Response[v][0], s_Response[v][1], s_Response[v][2], s_Response[v][3], s_Response[v][4])) } },
            { "TCPPort", new Case { SumType = typeof(TBLStatisticsSum_TCPPort), Values = s_ResponseValues, Expected = new object[] { 4, 3, 5L, 50L, 27L }, SortKey = 3200,
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_TCPPort(new MNTTCPPort(n, t, i, s_Response[v][0], s_Response[v][1], s_Response[v][2], s_Response[v][3], s_Response[v][4])) } },
            { "DBSpace", new Case { SumType = typeof(TBLStatisticsSum_DBSpace),
                Values = new[] { "WatchCount", "MaximumBytes", "MinimumAllocateBytes", "MaximumAllocateBytes", "AverageAllocateBytes", "MinimumUsedBytes", "MaximumUsedBytes", "AverageUsedBytes", "AverageUsedPercent" },
                Expected = new object[] { 3, 2000L, 100L, 300L, 200L, 50L, 400L, 200L, 10d }, SortKey = 2000, Keys = "||DB A|dbA", Decoded = "DB A",
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_DBSpace(new MNTDBSpace(n, t, "db" + i, "DB " + i, s_DB[v][0], s_DB[v][1], s_DB[v][2])) } },
            { "DBQuery", new Case { SumType = typeof(TBLStatisticsSum_DBQuery), Values = s_ResponseValues, Expected = new object[] { 2, 1, 100L, 300L, 200L }, SortKey = 2100,
                Keys = "||DB,Query A|db,qA", Decoded = "DB|Query A",
                NewSample = (n, t, i, v) => new TBLStatisticsMonitor_DBQuery(new MNTDBQuery(n, t, "db", "DB", "q" + i, "Query " + i, s_Query[v])) } },
        };

        /// <summary>
        /// One argument row per key of s_Cases, the shape MemberData needs for the theories.
        /// </summary>
        public static IEnumerable<object[]> CaseNames
        {
            get { return s_Cases.Keys.Select(k => new object[] { k }); }
        }

        private readonly SqlServerFixture m_Fixture;

        public StatisticsTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// inHour:inMinute of 2024-05-01 in the owner's statistics time zone, as UTC
        /// </summary>
        private static UTCDateTime Local(TBLOwner inOwner, int inHour, int inMinute)
        {
            // Subtracts the owner's offset to turn local time into UTC: with an offset of 540
            // minutes, 08:35 local is 23:35 UTC on the day before.
            return new UTCDateTime(new DateTime(2024, 5, 1, inHour, inMinute, 0, DateTimeKind.Utc).AddMinutes(-inOwner.StatisticsTimeZoneMinutes));
        }

        /// <summary>
        /// Returns AppendMonitor's result, which says whether the sample was stored; the commit
        /// runs either way.
        /// </summary>
        private static bool Append(UCSDBConnectOwner inConnect, TBLStatisticsMonitor inSample)
        {
            using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(inConnect))
            {
                bool tmpStored = inSample.AppendMonitor(tmpTransaction);
                tmpTransaction.Commit();
                return tmpStored;
            }
        }

        /// <summary>
        /// Runs raw SQL on the owner connection and maps each row with inRead, closing the reader
        /// before returning.
        /// </summary>
        private static List<T> Select<T>(UCSDBConnectOwner inConnect, string inSQL, Func<SqlDataReader, T> inRead)
        {
            List<T> tmpRows = new List<T>();
            using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand(inSQL, inConnect))
            using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
            {
                while (tmpReader.Read())
                {
                    tmpRows.Add(inRead(tmpReader));
                }
            }
            return tmpRows;
        }

        /// <summary>
        /// The SumTimes of the node's sums in the table of inStatisticsSumType
        /// </summary>
        private static List<string> SumTimes(UCSDBConnectOwner inConnect, StatisticsSumTypeCode inStatisticsSumType, string inNodeID)
        {
            // Gives the table and column names of the chosen sum type: JxxT is the table, Jxx001
            // the node column and Jxx102 the sum time.
            JxxConst tmpJxx = new JxxConst(inStatisticsSumType);
            return Select(inConnect, "Select " + tmpJxx.Jxx102 + " From " + tmpJxx.JxxT + " Where " + tmpJxx.Jxx001 + " = " + DBTableSQLBase.SetDBString(inNodeID) + " Order by " + tmpJxx.Jxx102,
                r => DBSQLControl.GetDBString(r[0]));
        }

        // job C15
        [Theory]
        [MemberData(nameof(CaseNames))]
        public void C15_SamplesFoldIntoHourlyAndDailySumsPerItem(string inCase)
        {
            Case tmpCase = s_Cases[inCase];
            // The shared-DB flag is set here and unset in the other tests, so both layouts are
            // covered.
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), true);
            string tmpNodeID = GUID.GetGUID();
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                // 08:35 and 08:45 in one hour, 09:35 the next (with the default +9h: across the UTC date line, one local day)
                Assert.True(Append(tmpConnect, tmpCase.NewSample(tmpNodeID, Local(tmpOwner, 8, 35), "A", 0)));
                Assert.True(Append(tmpConnect, tmpCase.NewSample(tmpNodeID, Local(tmpOwner, 8, 45), "A", 1)));
                Assert.True(Append(tmpConnect, tmpCase.NewSample(tmpNodeID, Local(tmpOwner, 9, 35), "A", 2)));
                if (tmpCase.HasItems)
                {
                    // B falls in hour 8 too, so that hour gets two rows, one per item.
                    Assert.True(Append(tmpConnect, tmpCase.NewSample(tmpNodeID, Local(tmpOwner, 8, 40), "B", 0)));
                }

                // The expected sum times are the local hour starts and the local midnight, in the
                // stored text form.
                string tmpHour8 = Local(tmpOwner, 8, 0).SaveDateTimeWithMillisec, tmpHour9 = Local(tmpOwner, 9, 0).SaveDateTimeWithMillisec, tmpDay = Local(tmpOwner, 0, 0).SaveDateTimeWithMillisec;
                // Samples at 08:35 and 08:45 share one hourly row per item, while 09:35 opens a
                // new one.
                Assert.Equal(tmpCase.HasItems ? new[] { tmpHour8, tmpHour8, tmpHour9 } : new[] { tmpHour8, tmpHour9 }, SumTimes(tmpConnect, StatisticsSumTypeCode.Hour, tmpNodeID));
                // All samples fall on one local day, so there is one daily row per item, even
                // though the UTC times cross midnight.
                Assert.Equal(tmpCase.HasItems ? new[] { tmpDay, tmpDay } : new[] { tmpDay }, SumTimes(tmpConnect, StatisticsSumTypeCode.Date, tmpNodeID));
                // J01T keeps every raw sample, one row each.
                Assert.Equal(tmpCase.HasItems ? 4 : 3, Select(tmpConnect, "Select J01000 From J01T Where J01001 = " + DBTableSQLBase.SetDBString(tmpNodeID), r => 0).Count);
            }
        }

        // job C16
        [Theory]
        [MemberData(nameof(CaseNames))]
        public void C16_DailySumReadsBackAggregatesAndKeys(string inCase)
        {
            Case tmpCase = s_Cases[inCase];
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            string tmpNodeID = GUID.GetGUID();
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                for (int v = 0; v < 3; v++)
                {
                    // Samples at 10:05, 11:05 and 12:05 local: three hours on one day, folded into
                    // a single daily row for item A.
                    Append(tmpConnect, tmpCase.NewSample(tmpNodeID, Local(tmpOwner, 10 + v, 5), "A", v));
                }

                JxxConst tmpJxx = new JxxConst(StatisticsSumTypeCode.Date);
                // The constructor reached by reflection reads the daily row; the sort column and
                // the four key columns are also read raw for the comparisons below.
                var tmpRow = Assert.Single(Select(tmpConnect, "Select * From J13T Where J13001 = " + DBTableSQLBase.SetDBString(tmpNodeID),
                    r => new { Sum = (TBLStatisticsSum)Activator.CreateInstance(tmpCase.SumType, tmpJxx, r), Sort = DBSQLControl.GetDBInt(r["J13401"]), Keys = new[] { "J13402", "J13403", "J13404", "J13405" }.Select(c => DBSQLControl.GetDBString(r[c])).ToArray() }));

                Assert.Equal(tmpCase.Expected, tmpCase.Values.Select(p => tmpCase.SumType.GetProperty(p).GetValue(tmpRow.Sum)).ToArray());
                Assert.Equal(tmpCase.SortKey, tmpRow.Sort);
                // The sum object must report the same sort key as the one stored in J13401.
                Assert.Equal(tmpCase.SortKey, tmpRow.Sum.GetJxx401());
                Assert.Equal(new[] { tmpRow.Sum.GetJxx402(), tmpRow.Sum.GetJxx403(), tmpRow.Sum.GetJxx404(), tmpRow.Sum.GetJxx405() }, tmpRow.Keys);
                // Each key column is hex text that HexString2Keys decodes into parts; the parts
                // are joined by ',' and the columns by '|'.
                Assert.Equal(tmpCase.Keys, string.Join("|", tmpRow.Keys.Select(k => string.Join(",", TBLMonitorStatus.HexString2Keys(k)))));

                MethodInfo tmpDecode = tmpCase.SumType.GetMethod("DecodeInstanceSortKey");
                // DecodeInstanceSortKey is static and takes the third and fourth key columns, plus
                // either no out slots or two; Take trims the array to the method's parameter
                // count.
                object[] tmpArguments = new object[] { tmpRow.Keys[2], tmpRow.Keys[3], null, null }.Take(tmpDecode == null ? 0 : tmpDecode.GetParameters().Length).ToArray();
                // Invoke writes the out values back into tmpArguments, and they are read from
                // there on the next line; with no such method, Decoded is expected to be null.
                tmpDecode?.Invoke(null, tmpArguments);
                Assert.Equal(tmpCase.Decoded, tmpDecode == null ? null : string.Join("|", tmpArguments.Skip(2)));
            }
        }

        [Fact]
        public void Custom1_RateSample_IsSummedAsRate()
        {
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            string tmpNodeID = GUID.GetGUID();
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                // The same sample shape as Custom1's, but with 200 in place of the 0 in that
                // position; both the hourly and the daily sum then carry GraphTypeCode.Rate.
                Assert.True(Append(tmpConnect, new TBLStatisticsMonitor_Custom1(new MNTCustom1(tmpNodeID, Local(tmpOwner, 10, 5), "k1", "k2", "k3", "k4", "A", "keys A", "order", 5, 90, 1.8e6, 200, 60000))));
                foreach (StatisticsSumTypeCode tmpSumType in new[] { StatisticsSumTypeCode.Hour, StatisticsSumTypeCode.Date })
                {
                    JxxConst tmpJxx = new JxxConst(tmpSumType);
                    Assert.Equal(GraphTypeCode.Rate, Assert.Single(Select(tmpConnect, "Select * From " + tmpJxx.JxxT + " Where " + tmpJxx.Jxx001 + " = " + DBTableSQLBase.SetDBString(tmpNodeID),
                        r => new TBLStatisticsSum_Custom1(tmpJxx, r).GraphType)));
                }
            }
        }

        [Fact]
        public void AppendMonitor_EmptySamplesAreNotStored()
        {
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            string tmpNodeID = GUID.GetGUID();
            UTCDateTime tmpNow = UTCDateTime.NowDateTime;
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                // Each of these samples makes AppendMonitor return false: a ping with no successes
                // and no fails, and samples with a watch time of 0.5.
                Assert.False(Append(tmpConnect, new TBLStatisticsMonitor_Ping(new MNTPing(tmpNodeID, tmpNow, "A", 0, 0, 0, 0, 0))));
                Assert.False(Append(tmpConnect, new TBLStatisticsMonitor_CPUBusy(new MNTCPUBusy(tmpNodeID, tmpNow, "A", 0.5, 1, 2, 1))));
                Assert.False(Append(tmpConnect, new TBLStatisticsMonitor_VirtualMemory(new MNTVirtualMemory(tmpNodeID, tmpNow, 0.5, 1000, 500, 400, 600))));
                // Nothing was stored at all: there is no raw row and no hourly sum for the node.
                Assert.Empty(Select(tmpConnect, "Select J01000 From J01T Where J01001 = " + DBTableSQLBase.SetDBString(tmpNodeID), r => 0));
                Assert.Empty(SumTimes(tmpConnect, StatisticsSumTypeCode.Hour, tmpNodeID));
            }
        }
    }
}
