/*
 * Checks that the notification tables of an owner DB keep every field through insert, read, update
 * and delete: mail books, user links and on-demand addresses, phone plans with ordered callees and
 * call history, and notification routes. Records are compared with OwnerDBHelper.Fields, which
 * joins every public property by name into one string, so a field dropped by any step shows as a
 * mismatch. Each test also checks the update-count rule: a copy read before another update is
 * refused with SQLNonQueryException, both on Update and on Delete.
 */
using System;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using Xunit;
using static UCS.Tests.OwnerDBHelper;

namespace UCS.Tests
{
    /// <summary>
    /// Notification tables of an owner DB: mail books, links and addresses (C11T..C13T), phone plans and calls (C21T, C22T, D02T),
    /// routes (C31T), against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class NotificationTablesTests
    {
        private readonly SqlServerFixture m_Fixture;

        public NotificationTablesTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// The flag is passed to InsertOwner. The mail and route tests use a shared owner and the
        /// phone test a non-shared one, each with a fresh code.
        /// </summary>
        private UCSDBConnectOwner NewOwnerDB(bool inIsShared)
        {
            return new UCSDBConnectOwner(SqlServerFixture.AppName, m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), inIsShared));
        }

        [Fact]
        public void MailNotification_BooksUserLinksAndOnDemandAddresses()
        {
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB(true))
            {
                // The default book is filled by SetDefault and is later fetched by the fixed
                // DefaultID.
                TBLMailNotification tmpDefault = new TBLMailNotification();
                tmpDefault.SetDefault();
                // The name contains a comma and single quotes to prove they are quoted correctly
                // in SQL. IsEnable is false to differ from any default.
                TBLMailNotification tmpBook = new TBLMailNotification { MailNotificationCD = "ops", MailNotificationName = "Ops, 'night'", IsEnable = false };
                TBLMailNotificationLink tmpLink = new TBLMailNotificationLink { MailNotificationID = tmpBook.MailNotificationID, UserID = "U1", MailDestination = MailDestinationCode.BCC };
                TBLMailNotificationOnDemand[] tmpAddresses = new[] { "b@x.example:20", "https://hook.example/x:100", "A@x.example:20", "z@x.example:10" }
                    .Select(a => new TBLMailNotificationOnDemand { MailNotificationID = tmpBook.MailNotificationID, MailAddress = a.Remove(a.LastIndexOf(':')),
                        MailDestination = (OnDemandDestinationCode)int.Parse(a.Substring(a.LastIndexOf(':') + 1)), Remarks = "r " + a }).ToArray();
                // All the records go in through one transaction, so they are written together.
                Commit(tmpConnect, t => { tmpDefault.Insert(t); tmpBook.Insert(t); tmpLink.Insert(t); Array.ForEach(tmpAddresses, a => a.Insert(t)); });

                Assert.Equal(Fields(tmpDefault), Fields(TBLMailNotification.GetTBLMailNotification(tmpConnect, TBLMailNotification.DefaultID)));
                TBLMailNotification tmpReadBook = TBLMailNotification.GetTBLMailNotification(tmpConnect, tmpBook.MailNotificationID);
                Assert.Equal(Fields(tmpBook), Fields(tmpReadBook));
                TBLMailNotificationLink tmpReadLink = TBLMailNotificationLink.GetTBLMailNotificationLinks("Select * From C12T Where C12001 = " + DBTableSQLBase.SetDBString(tmpBook.MailNotificationID), tmpConnect).Single();
                Assert.Equal(Fields(tmpLink), Fields(tmpReadLink));
                // The sorted read puts destination code first, then address: z@ (10), A@ (20), b@
                // (20), then the hook (100), which is why the expected index order is 3, 2, 0, 1.
                Func<TBLMailNotificationOnDemand[]> tmpSorted = () => TBLMailNotificationOnDemand.GetTBLMailNotificationOnDemands_Sort("Select * From C13T", tmpConnect);
                TBLMailNotificationOnDemand[] tmpReadAddresses = tmpSorted();
                Assert.Equal(new[] { 3, 2, 0, 1 }.Select(i => Fields(tmpAddresses[i])), tmpReadAddresses.Select(Fields));

                // update with the update-count check: a stale copy is refused and keeps its count
                TBLMailNotificationLink tmpStale = TBLMailNotificationLink.GetTBLMailNotificationLink(tmpConnect, tmpLink.MailNotificationLinkID);
                tmpReadLink.MailDestination = MailDestinationCode.CC;
                tmpReadBook.MailNotificationName = "Ops day";
                tmpReadAddresses[0].MailDestination = OnDemandDestinationCode.BCC;
                Commit(tmpConnect, t => { tmpReadLink.Update(t); tmpReadBook.Update(t); tmpReadAddresses[0].Update(t); });
                // Assert.Throws catches the refusal inside the work, so the transaction still
                // commits with nothing changed.
                Commit(tmpConnect, t => Assert.Throws<SQLNonQueryException>(() => tmpStale.Update(t)));
                // A refused update leaves the copy's update count unchanged.
                Assert.Equal(0, tmpStale.UpdateCount);
                Assert.Equal(Fields(tmpReadLink), Fields(TBLMailNotificationLink.GetTBLMailNotificationLink(tmpConnect, tmpLink.MailNotificationLinkID)));
                Assert.Equal(Fields(tmpReadBook), Fields(TBLMailNotification.GetTBLMailNotification(tmpConnect, tmpBook.MailNotificationID)));
                // After the z@ address changes to BCC, it sorts behind b@ and ahead of the hook
                // address.
                Assert.Equal("A@x.example,b@x.example,z@x.example,https://hook.example/x", string.Join(",", tmpSorted().Select(a => a.MailAddress)));

                Commit(tmpConnect, t =>
                {
                    // The stale delete is tried while the row still exists, so the refusal comes
                    // from the count check and not from a missing row.
                    Assert.Throws<SQLNonQueryException>(() => tmpStale.Delete(t));
                    tmpReadLink.Delete(t);
                    tmpReadBook.Delete(t);
                    Array.ForEach(tmpReadAddresses, a => a.Delete(t));
                });
                Assert.Null(TBLMailNotificationLink.GetTBLMailNotificationLink(tmpConnect, tmpLink.MailNotificationLinkID));
                Assert.Null(TBLMailNotification.GetTBLMailNotification(tmpConnect, tmpBook.MailNotificationID));
                Assert.Empty(tmpSorted());
            }
        }

        [Fact]
        public void PhoneNotification_PlansCalleeOrderAndCallHistory()
        {
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB(false))
            {
                TBLPhoneNotification tmpPlan = new TBLPhoneNotification { PhoneNotificationCD = "oncall", PhoneNotificationName = "On call", PhoneCallType = PhoneCallTypeCode.Manual,
                    PhoneIntervalMinutes = 15, PhoneIntervalTarget = PhoneIntervalTargetCode.SameID, PhoneRetryCount = 3, PhoneRetryIntervalMinutes = 2 };
                // Sequence numbers are 30, 20 and 10 for U2, U1 and U3, so reading in C22101 order
                // returns the insert order reversed.
                TBLPhoneNotificationLink[] tmpCallees = new[] { "U2", "U1", "U3" }.Select((u, i) => new TBLPhoneNotificationLink { PhoneNotificationID = tmpPlan.PhoneNotificationID, UserID = u, SequenceNumber = 30 - i * 10 }).ToArray();
                TBLPhoneHistory tmpCall = new TBLPhoneHistory { PhoneIncidentID = "I1", MyIndex = 2, UserID = "U1", UserCD = "alice", UserName = "Alice", PhoneNumber = "+81-3-0000-0000",
                    CallTimeoutSeconds = 45, TwilioSID = "CA123", PhoneStartTime = new UTCDateTime("20240501010203004") };
                Commit(tmpConnect, t => { tmpPlan.Insert(t); Array.ForEach(tmpCallees, c => c.Insert(t)); tmpCall.Insert(t); });

                TBLPhoneNotification tmpReadPlan = TBLPhoneNotification.GetTBLPhoneNotification(tmpConnect, tmpPlan.PhoneNotificationID);
                Assert.Equal(Fields(tmpPlan), Fields(tmpReadPlan));
                Func<TBLPhoneNotificationLink[]> tmpOrder = () => TBLPhoneNotificationLink.GetTBLPhoneNotificationLinks("Select * From C22T Order By C22101", tmpConnect);
                TBLPhoneNotificationLink[] tmpReadCallees = tmpOrder();
                Assert.Equal(tmpCallees.Reverse().Select(Fields), tmpReadCallees.Select(Fields));
                TBLPhoneHistory tmpReadCall = TBLPhoneHistory.GetTBLPhoneHistory(tmpConnect, tmpCall.PhoneHistoryID);
                Assert.Equal(Fields(tmpCall), Fields(tmpReadCall));
                // A newly inserted call is neither complete nor in error.
                Assert.False(tmpReadCall.StatusComplete || tmpReadCall.StatusError);

                // the call completes; a second try goes unanswered
                tmpReadCall.PhoneCallStatus = PhoneCallStatusCode.Completed;
                // The end time is 30.5 s after PhoneStartTime, matching PhoneDurationSeconds
                // below.
                tmpReadCall.PhoneEndTime = new UTCDateTime("20240501010233504");
                tmpReadCall.PhoneDurationSeconds = 30.5F;
                tmpReadPlan.PhoneRetryCount = 1;
                // Moving U3 from 10 to 40 changes the order to U1 (20), U2 (30), U3 (40), as
                // checked below.
                tmpReadCallees[0].SequenceNumber = 40;
                Commit(tmpConnect, t => { tmpReadCall.Update(t); tmpReadPlan.Update(t); tmpReadCallees[0].Update(t); });
                TBLPhoneHistory tmpDone = TBLPhoneHistory.GetTBLPhoneHistory(tmpConnect, tmpCall.PhoneHistoryID);
                Assert.Equal(Fields(tmpReadCall), Fields(tmpDone));
                Assert.True(tmpDone.StatusComplete && !tmpDone.StatusError);
                // tmpDone was just read, so it carries the current count and this second update is
                // accepted.
                tmpDone.PhoneCallStatus = PhoneCallStatusCode.NoAnswer;
                Commit(tmpConnect, t => tmpDone.Update(t));
                // Single() requires exactly one history row with D02001 = 'I1'.
                TBLPhoneHistory tmpFailed = TBLPhoneHistory.GetTBLPhoneHistorys("Select * From D02T Where D02001 = N'I1'", tmpConnect).Single();
                Assert.True(tmpFailed.StatusError && !tmpFailed.StatusComplete);
                Assert.Equal(Fields(tmpReadPlan), Fields(TBLPhoneNotification.GetTBLPhoneNotification(tmpConnect, tmpPlan.PhoneNotificationID)));
                Assert.Equal("U1,U2,U3", string.Join(",", tmpOrder().Select(c => c.UserID)));

                // tmpCall is the inserted copy, never refreshed after two updates, so its count is
                // stale and the update is refused.
                Commit(tmpConnect, t => Assert.Throws<SQLNonQueryException>(() => tmpCall.Update(t)));
                // The callees are read again so that each delete carries the current update count.
                tmpReadCallees = tmpOrder();
                Commit(tmpConnect, t => { tmpFailed.Delete(t); tmpReadPlan.Delete(t); Array.ForEach(tmpReadCallees, c => c.Delete(t)); });
                Assert.Null(TBLPhoneHistory.GetTBLPhoneHistory(tmpConnect, tmpCall.PhoneHistoryID));
                Assert.Null(TBLPhoneNotification.GetTBLPhoneNotification(tmpConnect, tmpPlan.PhoneNotificationID));
                Assert.Empty(tmpOrder());
            }
        }

        [Fact]
        public void NotificationRoute_EveryFilterRoundTripsThroughInsertUpdateDelete()
        {
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB(true))
            {
                // Every filter is set to a non-default value so that any column lost in the insert
                // or read shows in Fields. The patterns include commas, quotes, a tab, CRLF and a
                // trailing backslash to prove escaping round-trips.
                TBLNotificationRoute tmpRoute = new TBLNotificationRoute
                {
                    NotificationRouteCD = "night", NotificationRouteName = "Night, shift", IsEnable = false, SequenceNumber = 20, MailNotificationID = "M1", PhoneNotificationID = "P1",
                    RouteContinue = true, BodySlimText = true, UseServiceEndTime = true, ServiceStartTime = new UTCDateTime("20240101000000000"), ServiceEndTime = new UTCDateTime("20301231235959999"),
                    SelectTags = new[] { "prod", "db" }, UseNodeCD = true, NodeCDPattern = "web-*", UseConsoleMessageType = true, ConsoleMessageTypeWarning = true, ConsoleMessageTypeError = true,
                    ErrorRecoveryCondition = true, UseMessageCD = true, MessageCDPattern = "E1*", UseSubject = true, SubjectPattern = "disk, 'full'", SubjectIgnoreCase = false,
                    UseBody = true, BodyPattern = "line1\tline2\r\nend\\", BodyIgnoreCase = false, UseMMDD = true, MMDDs = new[] { "0101", "1231" },
                    UseCalendar = true, CalendarExceptType = TBLNotificationBase.CalendarExceptTypeCode.WorkingDay, CalendarID = "CAL1",
                    UseDayOfWeek = true, DayOfWeekExceptType = TBLNotificationBase.DayOfWeekExceptTypeCode.Saturday, DayOfWeek_2nd = true, DayOfWeek_5th = true,
                    UseTime = true, TimeExceptStart = "2200", TimeExceptEnd = "0600", OccurrenceReasonCondition = OccurrenceReasonConditionCode.WarningRecovery,
                };
                TBLNotificationRoute tmpDefault = new TBLNotificationRoute();
                tmpDefault.SetDefault();
                Commit(tmpConnect, t => { tmpRoute.Insert(t); tmpDefault.Insert(t); });

                TBLNotificationRoute tmpRead = TBLNotificationRoute.GetTBLNotificationRoute(tmpConnect, tmpRoute.NotificationRouteID);
                Assert.Equal(Fields(tmpRoute), Fields(tmpRead));
                // The tags were inserted as prod, db but read back as db;prod, so the stored tag
                // list comes back sorted.
                Assert.Contains("|SelectTags=[db;prod]|", Fields(tmpRead));
                Assert.Equal(Fields(tmpDefault), Fields(TBLNotificationRoute.GetTBLNotificationRoute(tmpConnect, TBLNotificationRoute.DefaultID)));

                tmpRead.RouteContinue = false;
                tmpRead.SequenceNumber = 5;
                // Empty arrays must round-trip as empty arrays.
                tmpRead.MMDDs = new string[0];
                tmpRead.SelectTags = new string[0];
                tmpRead.OccurrenceReasonCondition = OccurrenceReasonConditionCode.Any;
                Commit(tmpConnect, t => tmpRead.Update(t));
                // Single() requires exactly one route with C31001 = 'night'.
                TBLNotificationRoute tmpUpdated = TBLNotificationRoute.GetTBLNotificationRoutes("Select * From C31T Where C31001 = N'night'", tmpConnect).Single();
                Assert.Equal(Fields(tmpRead), Fields(tmpUpdated));
                // Format gives "[]" only for an empty non-null collection; a null would format as
                // an empty string.
                Assert.Contains("|MMDDs=[]|", Fields(tmpUpdated));

                // tmpRoute still holds its insert-time count after tmpRead's update, so its delete
                // is refused.
                Commit(tmpConnect, t => Assert.Throws<SQLNonQueryException>(() => tmpRoute.Delete(t)));
                Commit(tmpConnect, t => tmpUpdated.Delete(t));
                Assert.Null(TBLNotificationRoute.GetTBLNotificationRoute(tmpConnect, tmpRoute.NotificationRouteID));
            }
        }
    }
}
