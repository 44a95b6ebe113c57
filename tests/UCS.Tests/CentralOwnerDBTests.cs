/*
 * Tests for owner-database access against the SQL Server test fixture: opening connections from an
 * owner, a shared database or explicit values, switching owners inside a shared database,
 * committing or rolling back owner and common transactions, the default rows seeded for a new
 * owner, and the string round trip of an error condition. Each test creates its own owners and
 * database names through SqlServerFixture, so tests in the "SqlServer" collection can share one
 * server without clashing. D99T rows written by InsertD99T are counted back with
 * TBLOwner.DeleteD99T, which both proves which owner can see a row and removes it again.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using lorrevia.com.UCS.Monitor;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Owner DBs: connections, transactions, owner qualification in shared DBs and the owner's seeding, against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class CentralOwnerDBTests
    {
        /// <summary>
        /// Injected by xUnit from the "SqlServer" collection fixture, so every test in this class
        /// talks to the same server and uses its port, user and password.
        /// </summary>
        private readonly SqlServerFixture m_Fixture;

        public CentralOwnerDBTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        private static void InsertD99T(UCSDBConnectOwner inConnect, string inOwnerCD)
        {
            // The key is a fresh GUID in "N" format (32 hex digits, no dashes), so repeated calls
            // never collide; the owner code goes into D99001 through SetDBString, which quotes the
            // value so text such as "A's A01T" with an apostrophe still forms valid SQL.
            TBLBaseOwner.ExecuteNonQuery("insert into D99T (D99000, D99001) values (" + DBTableSQLBase.SetDBString(Guid.NewGuid().ToString("N")) + "," + DBTableSQLBase.SetDBString(inOwnerCD) + ")", inConnect);
        }

        [Fact]
        public void UCSDBConnectOwner_OpensFromOwnerSharedDBAndExplicitValues()
        {
            // The first argument of InsertOwner is the database name and the second the shared
            // flag, so this owner gets a database of its own.
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            tmpOwner.OwnerDB_FQDN = "localhost";
            TBLSharedDB tmpShared = new TBLSharedDB();
            tmpShared.FQDN = "127.0.0.1";
            tmpShared.Port = m_Fixture.Port;
            tmpShared.DBName = SqlServerFixture.NewCD("D");

            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                Assert.Equal(tmpOwner.OwnerDB_DBName, tmpConnect.SQLConnection.Database);
                Assert.Equal(tmpOwner.OwnerCD, tmpConnect.OwnerCD);
                // Written without a transaction, so the row is already stored when the next
                // connection deletes it.
                InsertD99T(tmpConnect, tmpOwner.OwnerCD);
            }
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, "127.0.0.1", m_Fixture.Port.ToString(), tmpOwner.OwnerDB_DBName, SqlServerFixture.DBUser, SqlServerFixture.DBPassword))
            {
                // Exactly one row deleted proves the explicit host, port, database, user and
                // password reach the same database that the owner-based connection wrote to.
                Assert.Equal(1, TBLOwner.DeleteD99T(tmpConnect, tmpOwner.OwnerCD));
            }
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpShared))
            {
                Assert.Equal(tmpShared.DBName, tmpConnect.SQLConnection.Database);
                Assert.Same(tmpShared, tmpConnect.TBLSharedDB);
                // A connection opened from a TBLSharedDB refuses ChangeOwner even for a shared
                // owner whose database name matches the one it is connected to.
                Assert.Throws<DBUserException>(() => tmpConnect.ChangeOwner(m_Fixture.InsertOwner(tmpShared.DBName, true)));
            }
        }

        [Fact]
        public void UCSDBConnectOwner_ChangeOwnerInASharedDBQualifiesWithTheNewOwner()
        {
            string tmpDBName = SqlServerFixture.NewCD("D");
            // Owners A and B share one database; the next two owners share its name but break one
            // rule each (not shared, other server), so ChangeOwner must refuse them.
            TBLOwner tmpOwnerA = m_Fixture.InsertOwner(tmpDBName, true);
            TBLOwner tmpOwnerB = m_Fixture.InsertOwner(tmpDBName, true);
            TBLOwner tmpNotShared = m_Fixture.InsertOwner(tmpDBName, false);
            TBLOwner tmpOtherServer = m_Fixture.InsertOwner(tmpDBName, true);
            tmpOtherServer.OwnerDB_FQDN = "other-db.example";

            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwnerA))
            {
                Assert.True(tmpConnect.IsSharedOwnerDB);
                // The owner code passed here is plain text containing a quote, which also checks
                // that SetDBString escapes it.
                InsertD99T(tmpConnect, "A's A01T");

                tmpConnect.ChangeOwner(tmpOwnerB);
                Assert.Equal(tmpOwnerB.OwnerCD, tmpConnect.OwnerCD);
                // Zero rows after switching to B shows that the delete is qualified by the
                // connection's current owner, so B cannot touch the row A wrote.
                Assert.Equal(0, TBLOwner.DeleteD99T(tmpConnect, "A's A01T"));

                Assert.Throws<DBUserException>(() => tmpConnect.ChangeOwner(tmpNotShared));
                Assert.Throws<DBUserException>(() => tmpConnect.ChangeOwner(tmpOtherServer));
                // Both refused changes leave the connection on owner B rather than half switched.
                Assert.Same(tmpOwnerB, tmpConnect.TBLOwner);

                tmpConnect.ChangeOwner(tmpOwnerA);
                // Even a plain, unfiltered select on the bracketed table name must come back with
                // A's row once the connection is on A again, so the qualification applies to
                // hand-written SQL too.
                using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select D99001 From [D99T]", tmpConnect))
                {
                    Assert.Equal("A's A01T", DBControl.GetDBString(tmpCommand.ExecuteScalar()));
                }
                // Deleting the row as A both proves it is visible again and cleans it up.
                Assert.Equal(1, TBLOwner.DeleteD99T(tmpConnect, "A's A01T"));
            }
        }

        [Fact]
        public void UCSDBTransactions_CommitKeepsRowsDisposeRollsBack()
        {
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);
            TBLMailNotification tmpKept = new TBLMailNotification();
            TBLMailNotification tmpDropped = new TBLMailNotification();
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(tmpConnect))
                {
                    // Each pair uses a kept and a dropped row so one test covers both outcomes on
                    // the same connection: Commit keeps the row, disposing without Commit rolls it
                    // back.
                    tmpKept.Insert(tmpTransaction);
                    tmpTransaction.Commit();
                }
                using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(tmpConnect))
                {
                    tmpDropped.Insert(tmpTransaction);
                }
                Assert.NotNull(TBLMailNotification.GetTBLMailNotification(tmpConnect, tmpKept.MailNotificationID));
                Assert.Null(TBLMailNotification.GetTBLMailNotification(tmpConnect, tmpDropped.MailNotificationID));
            }

            TBLMORelay tmpKeptRelay = new TBLMORelay();
            // Fresh keywords keep relay rows from earlier runs or other tests in the common
            // database from matching the lookups below.
            tmpKeptRelay.MOKeyword = SqlServerFixture.NewCD("m");
            TBLMORelay tmpDroppedRelay = new TBLMORelay();
            tmpDroppedRelay.MOKeyword = SqlServerFixture.NewCD("m");
            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
                {
                    tmpKeptRelay.Insert(tmpTransaction);
                    tmpTransaction.Commit();
                }
                using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
                {
                    tmpDroppedRelay.Insert(tmpTransaction);
                }
                Assert.NotNull(TBLMORelay.GetTBLMORelay(tmpConnect, tmpKeptRelay.MOKeyword));
                Assert.Null(TBLMORelay.GetTBLMORelay(tmpConnect, tmpDroppedRelay.MOKeyword));
            }
        }

        [Fact]
        public void TBLOwner_DefaultInsertsSeedConditionsMailBookAndRoute()
        {
            TBLOwner tmpOwner = m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), true);
            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            {
                using (UCSDBTransactionOwner tmpTransaction = new UCSDBTransactionOwner(tmpConnect))
                {
                    // Both seeding calls run in one committed transaction; without Commit the
                    // dispose would roll all seeded rows back and every lookup below would fail.
                    TBLOwner.DefaultInsert(tmpTransaction);
                    TBLOwner.DefaultNotificationInsert(tmpTransaction, "ops@example.com");
                    tmpTransaction.Commit();
                }

                List<string> tmpConditions = new List<string>();
                using (SqlCommand tmpCommand = TBLBaseOwner.GetSQLCommand("Select * From A11T", tmpConnect))
                using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
                {
                    while (tmpReader.Read())
                    {
                        // Column A11101 holds the condition type; EventLog and DiskSpace rows are
                        // reloaded into their own classes because their key fields tell the seeded
                        // rows apart, while the other types are recorded by name only.
                        ErrorConditionTypeCode tmpType = (ErrorConditionTypeCode)DBControl.GetDBInt(tmpReader["A11101"]);
                        if (tmpType == ErrorConditionTypeCode.EventLog)
                        {
                            TBLErrorCondition_EventLog tmpEventLog = new TBLErrorCondition_EventLog(tmpReader);
                            Assert.True(tmpEventLog.IsStartupRecord);
                            tmpConditions.Add("EventLog" + (int)tmpEventLog.EntryType);
                        }
                        else if (tmpType == ErrorConditionTypeCode.DiskSpace)
                        {
                            TBLErrorCondition_DiskSpace tmpDiskSpace = new TBLErrorCondition_DiskSpace(tmpReader);
                            Assert.True(tmpDiskSpace.IsStartupRecord);
                            // The seeded disk-space condition reads "DiskSpace10/-1":
                            // FreeMinPercent 10 and FreeMinBytes -1.
                            tmpConditions.Add("DiskSpace" + tmpDiskSpace.FreeMinPercent + "/" + tmpDiskSpace.FreeMinBytes);
                        }
                        else
                        {
                            tmpConditions.Add(tmpType.ToString());
                        }
                    }
                }
                string[] tmpExpected = { "EventLog" + (int)EventLogTypeCode.InformationString, "EventLog" + (int)EventLogTypeCode.AuditSuccessString,
                    "Process", "DiskSpace10/-1", "DiskBusy", "CPUBusy", "VirtualMemory", "PhysicalMemory", "TextLog", "DBSpace" };
                // Both lists are sorted before comparison, so row order from the server does not
                // matter, but the count and any duplicates still do: exactly ten conditions, two
                // of them EventLog with different entry types.
                Assert.Equal(tmpExpected.OrderBy(c => c), tmpConditions.OrderBy(c => c));

                // Single throws unless exactly one row exists, so this also checks that seeding
                // creates no extra mail notification.
                TBLMailNotification tmpMail = TBLMailNotification.GetTBLMailNotifications("Select * From C11T", tmpConnect).Single();
                Assert.Equal(TBLMailNotification.DefaultCD, tmpMail.MailNotificationCD);
                Assert.Equal(TBLMailNotification.DefaultName, tmpMail.MailNotificationName);

                TBLMailNotificationOnDemand tmpOnDemand = TBLMailNotificationOnDemand.GetTBLMailNotificationOnDemands("Select * From C13T", tmpConnect).Single();
                // Comparing object arrays checks every field of the on-demand row in one
                // assertion; the row must point at the seeded mail notification and hold the
                // address passed to DefaultNotificationInsert.
                Assert.Equal(new object[] { tmpMail.MailNotificationID, "ops@example.com", OnDemandDestinationCode.To, true },
                    new object[] { tmpOnDemand.MailNotificationID, tmpOnDemand.MailAddress, tmpOnDemand.MailDestination, tmpOnDemand.IsEnable });

                TBLNotificationRoute tmpRoute = TBLNotificationRoute.GetTBLNotificationRoutes("Select * From C31T", tmpConnect).Single();
                // The seeded route has sequence number 9999, uses the seeded mail notification,
                // has an empty phone notification ID and matches any occurrence reason.
                Assert.Equal(new object[] { TBLNotificationRoute.DefaultCD, TBLNotificationRoute.DefaultName, 9999, tmpMail.MailNotificationID, string.Empty, OccurrenceReasonConditionCode.Any },
                    new object[] { tmpRoute.NotificationRouteCD, tmpRoute.NotificationRouteName, tmpRoute.SequenceNumber, tmpRoute.MailNotificationID, tmpRoute.PhoneNotificationID, tmpRoute.OccurrenceReasonCondition });
                Assert.True(tmpRoute.UseConsoleMessageType && tmpRoute.ErrorRecoveryCondition && !tmpRoute.RouteContinue && !tmpRoute.BodySlimText);
            }
        }

        [Fact]
        public void TBLErrorCondition_EncodeStringRoundTripsTheRecordAndItsValues()
        {
            TBLErrorCondition_DiskSpace tmpCondition = new TBLErrorCondition_DiskSpace();
            tmpCondition.NodeID = "N1";
            tmpCondition.IsStartupRecord = true;
            tmpCondition.DriveName = "C:";
            // A value above the int range checks that FreeMinBytes survives encoding as a full
            // long.
            tmpCondition.FreeMinBytes = 123456789012L;
            tmpCondition.FreeMinPercent = 7;

            // The copy is built from EncodeString alone, so the ID, node, startup flag and type
            // must all be carried in that string, not only the disk-space fields.
            TBLErrorCondition_DiskSpace tmpCopy = new TBLErrorCondition_DiskSpace(tmpCondition.EncodeString);
            Assert.Equal(new object[] { tmpCondition.ErrorConditionID, "N1", true, ErrorConditionTypeCode.DiskSpace, "C:", 123456789012L, 7 },
                new object[] { tmpCopy.ErrorConditionID, tmpCopy.NodeID, tmpCopy.IsStartupRecord, tmpCopy.ErrorConditionType, tmpCopy.DriveName, tmpCopy.FreeMinBytes, tmpCopy.FreeMinPercent });
        }
    }
}
