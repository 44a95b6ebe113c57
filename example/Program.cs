/*
 * Walks once through the UCS libraries against one SQL Server. It reads the common-DB settings and
 * inserts a new owner into the common DB in its own committed transaction. It then opens that
 * owner's database and, in a second transaction, inserts a node, a CPU status and two statistics
 * samples. The status row and the hourly sum row are read back with plain SELECTs. Finally the
 * hourly average is sent to the web server with a signed Put, followed by a Get on the same URI.
 * The owner is committed before the owner connection is built from it, and the average is carried
 * out of that connection's scope into the web call.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Central;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;
using lorrevia.com.UCS.Rest;

namespace UCSExample
{
    /// <summary>
    /// What a Central service does with the UCS libraries: settings from INI, an owner and a node, a monitor status,
    /// a statistics sample folded into its sums, and one signed call to the web server.
    /// Start the SQL Server and web server stand-ins first (README).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Passed as the application name to both the common and the owner connection constructors.
        /// </summary>
        private const string c_AppName = "UCSExample";

        /// <summary>
        /// Body of the signed call
        /// </summary>
        public class ExampleJson : JsonBase
        {
            public string NodeCD { get; set; }

            public double AverageBusyPercent { get; set; }
        }

        public static int Main()
        {
            // Settings: the common DB from INI/UCSCentralENV.ini
            INICentralENV_AccessInfo tmpAccess = UCSDBConnectCommon.INICentralENV_AccessInfo;
            Console.WriteLine("common DB  : {0},{1} {2}", tmpAccess.CommonDBHost, tmpAccess.CommonDBPort, tmpAccess.CommonDBName);

            // An owner whose owner DB is on the same server
            TBLOwner tmpOwner = new TBLOwner();
            // A prefix plus the UTC time to the second, so runs started in different seconds get
            // distinct owner codes and therefore distinct owner database names.
            tmpOwner.OwnerCD = "EX" + DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            tmpOwner.OwnerName = "Example owner";
            // The owner database reuses the common DB's host, port, user and password, so it needs
            // no second server or login.
            tmpOwner.OwnerDB_FQDN = tmpAccess.CommonDBHost;
            tmpOwner.OwnerDB_Port = tmpAccess.CommonDBPort.ToString(CultureInfo.InvariantCulture);
            tmpOwner.OwnerDB_DBName = "UCSOwner_" + tmpOwner.OwnerCD;
            tmpOwner.OwnerDB_UserCD = tmpAccess.CommonDBUser;
            tmpOwner.OwnerDB_Password = tmpAccess.CommonDBPassword;
            // Commit is the last step in this block, so the owner row is committed before the
            // owner connection below is built from tmpOwner.
            using (UCSDBConnectCommon tmpCommon = new UCSDBConnectCommon(c_AppName))
            using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpCommon))
            {
                tmpOwner.Insert(tmpTransaction);
                tmpTransaction.Commit();
            }
            Console.WriteLine("owner      : {0} (owner DB {1})", tmpOwner.OwnerCD, tmpOwner.OwnerDB_DBName);

            // Declared outside the owner-DB block because the average read there is still needed
            // for the web call after that connection is disposed.
            double tmpAverage;
            TBLNode tmpNode = new TBLNode();
            tmpNode.NodeCD = "NODE01";
            tmpNode.NodeName = "web01";
            tmpNode.SelectTags = new string[] { "web" };
            using (UCSDBConnectOwner tmpOwnerDB = new UCSDBConnectOwner(c_AppName, tmpOwner))
            {
                // A node, a CPU status and two CPU samples of the same hour, in one transaction
                UTCDateTime tmpNow = UTCDateTime.NowDateTime;
                // The node, its status and both samples commit together, and the status and
                // samples take the node's NodeID only after the node's Insert.
                using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(tmpOwnerDB))
                {
                    tmpNode.Insert(tmpTransaction);
                    TBLMonitorStatus_CPUBusy tmpStatus = new TBLMonitorStatus_CPUBusy(tmpNode.NodeID, "I1");
                    tmpStatus.CPUName = "Average";
                    tmpStatus.BusyPercent = 42.5F;
                    tmpStatus.LimitOverTime = UTCDateTime.InitialDateTime;
                    tmpStatus.Insert(tmpTransaction);
                    // Each sample is wrapped in a TBLStatisticsMonitor_CPUBusy and appended
                    // through the same transaction. The last argument is computed here as 60000 ×
                    // 30.0 = 1,800,000, and in the next line as 60000 × 50.0 = 3,000,000.
                    new TBLStatisticsMonitor_CPUBusy(new MNTCPUBusy(tmpNode.NodeID, tmpNow, "Average", 60000, 10F, 60F, 60000 * 30.0)).AppendMonitor(tmpTransaction);
                    new TBLStatisticsMonitor_CPUBusy(new MNTCPUBusy(tmpNode.NodeID, tmpNow, "Average", 60000, 20F, 80F, 60000 * 50.0)).AppendMonitor(tmpTransaction);
                    tmpTransaction.Commit();
                }

                // Read them back
                Console.WriteLine("node       : {0} {1} tags={2}", TBLNode.GetTBLNode(tmpOwnerDB, tmpNode.NodeID).NodeCD, tmpNode.NodeName, tmpNode.SelectTag_CSVString);
                // The node ID passes through DBTableSQLBase.SetDBString before it is concatenated
                // into the SQL text, and only the first row read is used.
                using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select * From B01T Where B01101 = " + DBTableSQLBase.SetDBString(tmpNode.NodeID), tmpOwnerDB))
                using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
                {
                    tmpReader.Read();
                    TBLMonitorStatus_CPUBusy tmpRead = new TBLMonitorStatus_CPUBusy(tmpReader);
                    Console.WriteLine("status     : CPU {0} busy {1}% limit over {2}", tmpRead.CPUName, tmpRead.BusyPercent, tmpRead.EditLimitOverTime());
                }
                // With Hour, JxxT and Jxx001 give the table and the column that the query below
                // compares with the node ID.
                JxxConst tmpHourly = new JxxConst(StatisticsSumTypeCode.Hour);
                using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select * From " + tmpHourly.JxxT + " Where " + tmpHourly.Jxx001 + " = " + DBTableSQLBase.SetDBString(tmpNode.NodeID), tmpOwnerDB))
                using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
                {
                    tmpReader.Read();
                    // Parsed with the same JxxConst that built the query.
                    TBLStatisticsSum_CPUBusy tmpSum = new TBLStatisticsSum_CPUBusy(tmpHourly, tmpReader);
                    tmpAverage = tmpSum.AverageBusyPercent;
                    Console.WriteLine("hourly sum : max {0}% average {1}%", tmpSum.MaximumBusyPercent, tmpAverage);
                }
            }

            // One signed call to the web server, as the node's agent (INI/UCSAgentENV.ini)
            using (UCSRestClient tmpClient = UCSRestClient.GetUCSRestClient4Agent())
            {
                // The path ends in the owner code, so the Put and the Get address the same
                // resource for this run.
                string tmpUri = "api/example/" + tmpOwner.OwnerCD;
                tmpClient.Put(tmpUri, new ExampleJson() { NodeCD = tmpNode.NodeCD, AverageBusyPercent = tmpAverage });
                // Reads back the URI just written; the status and content of the result are
                // printed.
                UCSResultInfo tmpResult = tmpClient.Get(tmpUri);
                Console.WriteLine("web server : {0} {1}", tmpResult.HttpStatus, tmpResult.Content);
            }
            // Reached only when no step threw; an unhandled exception ends the program before
            // this.
            return 0;
        }
    }
}
