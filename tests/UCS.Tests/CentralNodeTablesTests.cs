/*
 * Exercises the tables behind a node's contract limits, INI file, monitored instances, endpoints
 * and error excepts against a live SQL Server connection from the shared base class. Each test
 * makes a fresh NodeID so its rows cannot collide with other tests, writes rows through Insert,
 * reads them back by id, under lock or by page query, and checks that EncodeString round-trips. An
 * object left behind by another object's Update is refused with SQLNonQueryException on its own
 * Update or Delete. DefineUps reads the change counters in A22T, so the tests can count how many
 * changes each endpoint or error-except write records.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using lorrevia.com.UCS.Monitor;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// A node's contract limits (C8), INI file (C9), instances (C10), endpoints (C11) and error excepts (C14), against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class CentralNodeTablesTests : OwnerDBTest
    {
        /// <summary>
        /// xUnit injects the fixture shared by the "SqlServer" collection, and the base class keeps
        /// it to back Open and Commit.
        /// </summary>
        public CentralNodeTablesTests(SqlServerFixture inFixture) : base(inFixture)
        {
        }

        /// <summary>
        /// The definition changes of the type recorded in A22T: "NodeID/tags" to the number of changes
        /// </summary>
        private static Dictionary<string, int> DefineUps(UCSDBConnectOwner inConnect, TBLDefineUp.DefineUpTypeCode inDefineUpType)
        {
            // Keys join A22001 and the comma-joined tags around a slash. A row for node "abc" with
            // no tags gives "abc/", and a row with an empty node and tags db and web gives
            // "/db,web". Dictionary.Add throws on a repeated key, so every call also checks that
            // each node/tags pair has only one counter row.
            Dictionary<string, int> tmpChanges = new Dictionary<string, int>();
            // The type code is cast to int and put into the SQL text, so only that kind of change
            // is read.
            using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select * From A22T Where A22002 = " + (int)inDefineUpType, inConnect))
            using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
            {
                while (tmpReader.Read())
                {
                    // A22851 can be NULL; the null default then makes the tag part of the key
                    // empty.
                    string tmpTags = DBSQLControl.GetDBBase64ExtensionString_Null(tmpReader["A22851"], null);
                    // Tags are split with BSTRX in plain style and joined in stored order. The
                    // asserts expect them sorted, as in "/db,web".
                    tmpChanges.Add(DBSQLControl.GetDBString(tmpReader["A22001"]) + "/" + (tmpTags == null ? string.Empty : string.Join(",", new BSTRX(tmpTags, BSTRX.StringStyle.Plain).Items)),
                        DBSQLControl.GetDBInt(tmpReader["A22903"]));
                }
            }
            return tmpChanges;
        }

        /// <summary>
        /// Two junction rows for one node are read back by id and by page, then a stale update is
        /// refused and a locked row is deleted.
        /// </summary>
        [Fact]
        public void TBLNodePriceJunction_CRUDLimitsServicePeriodAndPage()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                string tmpNodeID = GUID.GetGUID();
                TBLNodePriceJunction tmpFirst = new TBLNodePriceJunction();
                tmpFirst.NodeID = tmpNodeID;
                tmpFirst.StatisticsLimitDays = 31;
                tmpFirst.AllowAPIWatch = true;
                tmpFirst.PingWatchMaxNumber = 3;
                tmpFirst.TCPPortWatchMaxNumber = 1;
                tmpFirst.AllowAgentLog = false;
                tmpFirst.AllowPhoneCall = false;
                tmpFirst.ServiceStartTime = new UTCDateTime("20240101000000000");
                tmpFirst.ServiceEndTime = new UTCDateTime("20241231235959999");
                // Only NodeID and start time are set here, so every other field keeps its default.
                // The end time defaults to UTCDateTime.MaxDateTime, as the assert on tmpLater
                // shows.
                TBLNodePriceJunction tmpSecond = new TBLNodePriceJunction();
                tmpSecond.NodeID = tmpNodeID;
                tmpSecond.ServiceStartTime = new UTCDateTime("20250101000000000");
                tmpFirst.Insert(tmpConnect);
                tmpSecond.Insert(tmpConnect);

                TBLNodePriceJunction tmpRead = TBLNodePriceJunction.GetTBLNodePriceJunction(tmpConnect, tmpFirst.NodePriceJunctionID);
                // AllowAgentProcess is never set but reads back true, so its default is true.
                Assert.Equal(new object[] { tmpNodeID, 31, true, 3, 1, false, true, false, "20240101000000000", "20241231235959999" },
                    new object[] { tmpRead.NodeID, tmpRead.StatisticsLimitDays, tmpRead.AllowAPIWatch, tmpRead.PingWatchMaxNumber, tmpRead.TCPPortWatchMaxNumber, tmpRead.AllowAgentLog,
                        tmpRead.AllowAgentProcess, tmpRead.AllowPhoneCall, tmpRead.ServiceStartTime.SaveDateTimeWithMillisec, tmpRead.ServiceEndTime.SaveDateTimeWithMillisec });

                // The paging arguments are a 1-based starting row and a row count. With two rows
                // ordered by S21101, starting at row 2 leaves only tmpSecond, which Single
                // requires.
                TBLNodePriceJunction tmpLater = TBLNodePriceJunction.GetTBLNodePriceJunctionPage("Select * From S21T Where S21001 = " + DBTableSQLBase.SetDBString(tmpNodeID) + " order by S21101", 2, 10, tmpConnect).Single();
                Assert.Equal(tmpSecond.NodePriceJunctionID, tmpLater.NodePriceJunctionID);
                Assert.Equal(UTCDateTime.MaxDateTime.SaveDateTimeWithMillisec, tmpLater.ServiceEndTime.SaveDateTimeWithMillisec);

                tmpRead.HttpWatchMaxNumber = 4;
                tmpRead.Update(tmpConnect);
                // tmpFirst was not refreshed after tmpRead's update, so its own Update is refused.
                Assert.Throws<SQLNonQueryException>(() => tmpFirst.Update(tmpConnect));
                // The refused update leaves the stored value at 4 from tmpRead.
                Assert.Equal(4, TBLNodePriceJunction.GetTBLNodePriceJunction(tmpConnect, tmpFirst.NodePriceJunctionID).HttpWatchMaxNumber);
                // The row is read under lock and deleted in the same committed transaction.
                Commit(tmpConnect, t => TBLNodePriceJunction.GetTBLNodePriceJunctionWithLock(t, tmpFirst.NodePriceJunctionID).Delete(t));
                // Reading a missing id gives null, not an exception.
                Assert.Null(TBLNodePriceJunction.GetTBLNodePriceJunction(tmpConnect, tmpFirst.NodePriceJunctionID));
            }
        }

        [Fact]
        public void TBLNodeINIFile_CRUDAndEncodeStringKeepTheLines()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                TBLNodeINIFile tmpFile = new TBLNodeINIFile();
                tmpFile.NodeID = GUID.GetGUID();
                // A backslash and a tab are included to check that both survive the database and
                // EncodeString.
                tmpFile.INIFileStrings = new[] { "[Agent]", @"Path=C:\UCS\agent", "Note=a\tb" };
                tmpFile.UploadTime = new UTCDateTime("20240501120000123");
                tmpFile.UploadNumber = 1;
                Commit(tmpConnect, t => tmpFile.Insert(t));

                Commit(tmpConnect, t =>
                {
                    // The locked copy gets one more line, and its upload number changes to 2.
                    TBLNodeINIFile tmpLocked = TBLNodeINIFile.GetTBLNodeINIFileWithLock(t, tmpFile.NodeID);
                    tmpLocked.INIFileStrings = tmpLocked.INIFileStrings.Concat(new[] { "Interval=60" }).ToArray();
                    tmpLocked.UploadNumber = 2;
                    tmpLocked.Update(t);
                });
                TBLNodeINIFile tmpRead = TBLNodeINIFile.GetTBLNodeINIFile(tmpConnect, tmpFile.NodeID);
                // The database read and an object rebuilt from its EncodeString must both carry
                // the same lines and fields.
                foreach (TBLNodeINIFile tmpEach in new[] { tmpRead, new TBLNodeINIFile(tmpRead.EncodeString) })
                {
                    Assert.Equal(new[] { "[Agent]", @"Path=C:\UCS\agent", "Note=a\tb", "Interval=60" }, tmpEach.INIFileStrings);
                    // One update has been stored, so UpdateCount is 1, while UploadNumber is
                    // whatever the code last set.
                    Assert.Equal(new object[] { tmpFile.NodeID, "20240501120000123", 2, 1 },
                        new object[] { tmpEach.NodeID, tmpEach.UploadTime.SaveDateTimeWithMillisec, tmpEach.UploadNumber, tmpEach.UpdateCount });
                }

                // tmpFile still has the count from before the update, so Delete is refused, and
                // the exception passes out through Commit.
                Assert.Throws<SQLNonQueryException>(() => Commit(tmpConnect, t => tmpFile.Delete(t)));
                // tmpRead holds the current count, so its Delete succeeds.
                Commit(tmpConnect, t => tmpRead.Delete(t));
                Assert.Null(TBLNodeINIFile.GetTBLNodeINIFile(tmpConnect, tmpFile.NodeID));
            }
        }

        [Fact]
        public void TBLMonitorInstance_CRUDHeartBeatWatcherVersionAndPage()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                string tmpNodeID = GUID.GetGUID();
                // The constructor takes the instance id, node id, instance name and status.
                TBLMonitorInstance tmpInstance = new TBLMonitorInstance(GUID.GetGUID(), tmpNodeID, "WebRole_IN_0", NodeStatusTypeCode.Good);
                tmpInstance.NodeInstanceAdditionalType = NodeInstanceAdditionalTypeCode.Azure;
                tmpInstance.Azure_DeploymentID = "deploy-1";
                tmpInstance.HostName = "host-0";
                // With no heartbeat, EditHeartBeatTime gives "not occurred" and EditWatcherVersion
                // is empty. ReadyAzureDeploymentID is false here even though a deployment id is
                // set.
                Assert.Equal(new object[] { "not occurred", string.Empty, false }, new object[] { tmpInstance.EditHeartBeatTime(), tmpInstance.EditWatcherVersion, tmpInstance.ReadyAzureDeploymentID });
                tmpInstance.WatcherVersion = "1.6.2";
                tmpInstance.Insert(tmpConnect);
                // A second instance of the same node is inserted so the page query has two rows to
                // order.
                new TBLMonitorInstance(GUID.GetGUID(), tmpNodeID, "WebRole_IN_1", NodeStatusTypeCode.Unknown).Insert(tmpConnect);

                UTCDateTime tmpHeartBeat = new UTCDateTime("20240601083000000");
                Commit(tmpConnect, t =>
                {
                    TBLMonitorInstance tmpLocked = TBLMonitorInstance.GetTBLMonitorInstanceWithLock(t, tmpInstance.NodeInstanceID);
                    // EditWatcherVersion adds the "Agent Version: " prefix to the stored version.
                    // ReadyAzureDeploymentID is still false on this fresh read.
                    Assert.Equal(new object[] { "Agent Version: 1.6.2", false }, new object[] { tmpLocked.EditWatcherVersion, tmpLocked.ReadyAzureDeploymentID });
                    tmpLocked.HeartBeatTime = tmpHeartBeat;
                    // A version that already contains text is still given the prefix, as the
                    // read-back assert shows.
                    tmpLocked.WatcherVersion = "UCS Agent 1.7.0.1";
                    tmpLocked.NodeStatusType = NodeStatusTypeCode.Trouble;
                    tmpLocked.Update(t);
                });
                // tmpInstance predates the committed update, so it is refused.
                Assert.Throws<SQLNonQueryException>(() => tmpInstance.Update(tmpConnect));

                TBLMonitorInstance tmpRead = TBLMonitorInstance.GetTBLMonitorInstance(tmpConnect, tmpInstance.NodeInstanceID);
                // Once a heartbeat is stored, EditHeartBeatTime gives its local display text.
                // After this update ReadyAzureDeploymentID reads true.
                Assert.Equal(new object[] { "WebRole_IN_0", NodeStatusTypeCode.Trouble, tmpHeartBeat.ToDisplayLocalDateTime(), "Agent Version: UCS Agent 1.7.0.1", true, "deploy-1", "host-0", 1 },
                    new object[] { tmpRead.NodeInstanceName, tmpRead.NodeStatusType, tmpRead.EditHeartBeatTime(), tmpRead.EditWatcherVersion, tmpRead.ReadyAzureDeploymentID,
                        tmpRead.Azure_DeploymentID, tmpRead.HostName, tmpRead.UpdateCount });

                string tmpSelect = "Select * From B03T Where B03001 = " + DBTableSQLBase.SetDBString(tmpNodeID) + " order by B03802";
                // Ordered by B03802, the instances come back as IN_0 then IN_1, and starting at
                // row 1 returns both.
                Assert.Equal(new[] { "WebRole_IN_0", "WebRole_IN_1" }, TBLMonitorInstance.GetTBLMonitorInstancePage(tmpSelect, 1, 10, tmpConnect).Select(i => i.NodeInstanceName));
                tmpRead.Delete(tmpConnect);
                Assert.Null(TBLMonitorInstance.GetTBLMonitorInstance(tmpConnect, tmpInstance.NodeInstanceID));
            }
        }

        [Fact]
        public void TBLEndpoint_CRUDForPingHttpAndTCPRecordsEachChange()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                string tmpNodeID = GUID.GetGUID();
                // One endpoint is made for each of the ping, HTTP and TCP types, and all are
                // watched from the central location.
                TBLEndpoint[] tmpEndpoints = new[] { EndpointTypeCode.PingEntry, EndpointTypeCode.HttpEntry, EndpointTypeCode.TCPEntry }.Select(e =>
                {
                    TBLEndpoint tmpEndpoint = new TBLEndpoint();
                    tmpEndpoint.NodeID = tmpNodeID;
                    tmpEndpoint.EndpointType = e;
                    tmpEndpoint.WatchLocationType = WatchLocationTypeCode.Central;
                    return tmpEndpoint;
                }).ToArray();
                tmpEndpoints[0].ForUseEndpoint = "gw.example";
                tmpEndpoints[0].UseHTTPUserAgent = true;
                tmpEndpoints[1].ForUseEndpoint = "https://www.example.com/health";
                tmpEndpoints[1].UseHTTPUserAgent = false;
                // A TCP endpoint keeps its host and port in TCPPortInfo, with a separate display
                // name.
                tmpEndpoints[2].ForDisplayEndpoint = "DB";
                tmpEndpoints[2].TCPPortInfo.HostName = "db.example";
                tmpEndpoints[2].TCPPortInfo.Port = 1433;
                // All three inserts share one transaction.
                Commit(tmpConnect, t => { foreach (TBLEndpoint tmpEach in tmpEndpoints) tmpEach.Insert(t); });
                // Endpoint changes are counted under "/", with no node and no tags, even though
                // NodeID is set. Three inserts give 3.
                Assert.Equal(new Dictionary<string, int> { { "/", 3 } }, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.Endpoint));

                // ToDictionary throws if two rows share a type, so this also checks that there is
                // one row per type.
                Dictionary<EndpointTypeCode, TBLEndpoint> tmpRead = TBLEndpoint.GetTBLEndpoints("Select * From A03T Where A03001 = " + DBTableSQLBase.SetDBString(tmpNodeID), tmpConnect).ToDictionary(e => e.EndpointType);
                TBLEndpoint tmpTCP = tmpRead[EndpointTypeCode.TCPEntry];
                // The copy rebuilt from EncodeString must keep the id and the TCP host and port.
                TBLEndpoint tmpCopy = new TBLEndpoint(tmpTCP.EncodeString);
                Assert.Equal(new object[] { "gw.example", true, "https://www.example.com/health", false, WatchLocationTypeCode.Central, "DB", "db.example", 1433, tmpTCP.EndpointID, "db.example", 1433 },
                    new object[] { tmpRead[EndpointTypeCode.PingEntry].ForUseEndpoint, tmpRead[EndpointTypeCode.PingEntry].UseHTTPUserAgent, tmpRead[EndpointTypeCode.HttpEntry].ForUseEndpoint,
                        tmpRead[EndpointTypeCode.HttpEntry].UseHTTPUserAgent, tmpTCP.WatchLocationType, tmpTCP.ForDisplayEndpoint, tmpTCP.TCPPortInfo.HostName, tmpTCP.TCPPortInfo.Port,
                        tmpCopy.EndpointID, tmpCopy.TCPPortInfo.HostName, tmpCopy.TCPPortInfo.Port });

                Commit(tmpConnect, t =>
                {
                    TBLEndpoint tmpLocked = TBLEndpoint.GetTBLEndpointWithLock(t, tmpTCP.EndpointID);
                    tmpLocked.TCPPortInfo.Port = 5432;
                    tmpLocked.Update(t);
                    // Inside the same transaction, the unlocked copy read earlier is already stale
                    // after tmpLocked's update.
                    Assert.Throws<SQLNonQueryException>(() => tmpTCP.Update(t));
                });
                Assert.Equal(5432, TBLEndpoint.GetTBLEndpoint(tmpConnect, tmpTCP.EndpointID).TCPPortInfo.Port);
                // tmpEndpoints[0] was never updated, so its count still matches and the delete is
                // accepted.
                Commit(tmpConnect, t => tmpEndpoints[0].Delete(t));
                Assert.Null(TBLEndpoint.GetTBLEndpoint(tmpConnect, tmpEndpoints[0].EndpointID));
                // Three inserts, one update and one delete give 5. The refused update adds no
                // change.
                Assert.Equal(new Dictionary<string, int> { { "/", 5 } }, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.Endpoint));
            }
        }

        [Fact]
        public void TBLErrorExcept_EventLogAndTextLogCRUDRecordEachChangePerNodeAndTags()
        {
            using (UCSDBConnectOwner tmpConnect = Open())
            {
                string tmpNodeID = GUID.GetGUID();
                // This event-log except is bound to a node, with no tags.
                TBLErrorExcept_EventLog tmpEventLog = new TBLErrorExcept_EventLog();
                tmpEventLog.NodeID = tmpNodeID;
                tmpEventLog.LogNamePattern = "Application";
                tmpEventLog.EntryType = EventLogTypeCode.AuditSuccessString;
                tmpEventLog.MessageID = 1001;
                // This text-log except is bound to tags only, with no node.
                TBLErrorExcept_TextLog tmpTextLog = new TBLErrorExcept_TextLog();
                tmpTextLog.SelectTags = new[] { "web", "db" };
                tmpTextLog.FileNamePattern = "*.log";
                tmpTextLog.TextPattern = "timeout";
                Commit(tmpConnect, t => { tmpEventLog.Insert(t); tmpTextLog.Insert(t); });
                // The node-bound row is counted under the node's key. The tag row is counted under
                // its tags sorted, so "web","db" becomes "/db,web".
                Assert.Equal(new Dictionary<string, int> { { tmpNodeID + "/", 1 }, { "/db,web", 1 } }, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.ErrorExcept));

                // GetTBLErrorExcept returns the subclass for the stored type, and IsType checks
                // that exact type.
                TBLErrorExcept_EventLog tmpReadEventLog = Assert.IsType<TBLErrorExcept_EventLog>(TBLErrorExcept.GetTBLErrorExcept(tmpConnect, tmpEventLog.ErrorExceptID));
                // A21851 is expected to be set only on the tag-bound text-log row, so Single finds
                // it.
                TBLErrorExcept_TextLog tmpReadTextLog = Assert.IsType<TBLErrorExcept_TextLog>(TBLErrorExcept.GetTBLErrorExcepts("Select * From A21T Where A21851 is not NULL", tmpConnect).Single());
                // MessageID reads back as a long. ErrorConditionLevel is Node for the node-bound
                // row and Tag for the tag-bound one.
                Assert.Equal(new object[] { "Application", EventLogTypeCode.AuditSuccessString, 1001L, TBLErrorExcept.ErrorExceptLevelCode.Node, "*.log", "timeout", "db,web", TBLErrorExcept.ErrorExceptLevelCode.Tag },
                    new object[] { tmpReadEventLog.LogNamePattern, tmpReadEventLog.EntryType, tmpReadEventLog.MessageID, tmpReadEventLog.ErrorConditionLevel,
                        tmpReadTextLog.FileNamePattern, tmpReadTextLog.TextPattern, tmpReadTextLog.SelectTag_CSVString, tmpReadTextLog.ErrorConditionLevel });
                TBLErrorExcept_TextLog tmpCopy = new TBLErrorExcept_TextLog(tmpReadTextLog.EncodeString);
                Assert.Equal(new object[] { "timeout", "db,web", TBLErrorExcept.ErrorExceptLevelCode.Tag }, new object[] { tmpCopy.TextPattern, tmpCopy.SelectTag_CSVString, tmpCopy.ErrorConditionLevel });

                // moving the except from the node to the tags records a change for both
                Commit(tmpConnect, t =>
                {
                    // The locked getter returns the base type, so the cast picks the event-log
                    // fields.
                    TBLErrorExcept_EventLog tmpLocked = (TBLErrorExcept_EventLog)TBLErrorExcept.GetTBLErrorExceptWithLock(t, tmpEventLog.ErrorExceptID);
                    tmpLocked.NodeID = string.Empty;
                    tmpLocked.SelectTags = new[] { "db", "web" };
                    tmpLocked.MessageID = 2002;
                    tmpLocked.Update(t);
                });
                tmpReadEventLog = (TBLErrorExcept_EventLog)TBLErrorExcept.GetTBLErrorExcept(tmpConnect, tmpEventLog.ErrorExceptID);
                Assert.Equal(new object[] { 2002L, TBLErrorExcept.ErrorExceptLevelCode.Tag, 1 }, new object[] { tmpReadEventLog.MessageID, tmpReadEventLog.ErrorConditionLevel, tmpReadEventLog.UpdateCount });
                // Both the old node key and the new tags key go from 1 to 2.
                Assert.Equal(new Dictionary<string, int> { { tmpNodeID + "/", 2 }, { "/db,web", 2 } }, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.ErrorExcept));

                Commit(tmpConnect, t => tmpReadTextLog.Delete(t));
                Assert.Null(TBLErrorExcept.GetTBLErrorExcept(tmpConnect, tmpTextLog.ErrorExceptID));
                // Deleting the tag-bound text log changes only the tags key, which goes from 2 to
                // 3.
                Assert.Equal(new Dictionary<string, int> { { tmpNodeID + "/", 2 }, { "/db,web", 3 } }, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.ErrorExcept));

                // no node and no tag list (null) is a change of the whole owner
                Commit(tmpConnect, t => TBLDefineUp.UpdateDefineUp(string.Empty, null, t, TBLDefineUp.DefineUpTypeCode.ErrorExcept));
                // An empty node with null tags makes the key "/", and this is the first such
                // change, so the count is 1.
                Assert.Equal(1, DefineUps(tmpConnect, TBLDefineUp.DefineUpTypeCode.ErrorExcept)["/"]);

                // a row of an unknown except type is refused
                string tmpUnknownID = GUID.GetGUID();
                // Raw SQL stores type 999, which no subclass handles, without going through the
                // classes.
                TBLBaseOwner.ExecuteNonQuery("insert into A21T (A21000, A21101) values (" + DBTableSQLBase.SetDBString(tmpUnknownID) + ", 999)", tmpConnect);
                Assert.Throws<DBUserException>(() => TBLErrorExcept.GetTBLErrorExcept(tmpConnect, tmpUnknownID));
            }
        }
    }
}
