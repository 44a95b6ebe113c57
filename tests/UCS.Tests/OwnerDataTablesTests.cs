/*
 * Exercises the owner-DB table classes end to end against the SQL Server process shared by the
 * "SqlServer" collection. Each test makes an owner through the fixture and opens a
 * UCSDBConnectOwner on it. It writes rows either directly on that connection or inside Commit,
 * which runs a lambda on a transaction t, then reads them back and compares the Fields renderings
 * of the written and read objects. Updates use optimistic concurrency: an object whose UpdateCount
 * has fallen behind the stored row throws SQLNonQueryException and keeps its old count. The last
 * test puts two owners in one shared DB and checks that emptying and dropping one owner's tables
 * leaves the other's rows and tables in place.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using Xunit;
using static UCS.Tests.OwnerDBHelper;

namespace UCS.Tests
{
    /// <summary>
    /// Message customisation (C99T), extension data (K01T), DTS datasets and their users (E01T, E04T) and the owner's
    /// teardown, against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class OwnerDataTablesTests
    {
        /// <summary>
        /// The one fixture instance xUnit shares across every class in the "SqlServer" collection,
        /// so all tests talk to the same server process.
        /// </summary>
        private readonly SqlServerFixture m_Fixture;

        public OwnerDataTablesTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        /// <summary>
        /// Each call inserts a new owner with a new, non-shared DB name (false), so no test sees
        /// another's rows; the caller owns and must dispose the connection.
        /// </summary>
        private UCSDBConnectOwner NewOwnerDB()
        {
            return new UCSDBConnectOwner(SqlServerFixture.AppName, m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false));
        }

        [Fact]
        public void MessageCustomize_OnAConnectionAndInATransaction()
        {
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB())
            {
                // The subject holds a comma and the body holds CRLF and single quotes, so the
                // round trip below also checks that these are escaped on write.
                TBLMessageCustomize[] tmpMessages = Enumerable.Range(1, 4).Select(i => new TBLMessageCustomize { MessageCD = "M" + i, Subject = "Subject, " + i, Body = "Body\r\n'" + i + "'" }).ToArray();
                // M1 goes in on the bare connection, outside any transaction.
                tmpMessages[0].Insert(tmpConnect);
                tmpMessages[1].IsEnable = false;
                Commit(tmpConnect, t => { for (int i = 1; i < 4; i++) tmpMessages[i].Insert(t); });

                TBLMessageCustomize tmpRead = TBLMessageCustomize.GetTBLMessageCustomize(tmpConnect, tmpMessages[1].MessageCustomizeID);
                Assert.Equal(Fields(tmpMessages[1]), Fields(tmpRead));
                // With the rows sorted by C99001, the message code, the arguments 2, 2 must yield
                // the second and third rows, M2 and M3.
                Assert.Equal("M2,M3", string.Join(",", TBLMessageCustomize.GetTBLMessageCustomizePage("Select * From C99T Order By C99001", 2, 2, tmpConnect).Select(m => m.MessageCD)));

                // update and delete, on the connection and in a transaction; a stale count is refused
                tmpRead.Subject = "New subject";
                // This update raises the stored row's count to 1, while tmpMessages[1], a
                // different object for the same row, still holds 0.
                tmpRead.Update(tmpConnect);
                TBLMessageCustomize tmpOther = TBLMessageCustomize.GetTBLMessageCustomizes("Select * From C99T Where C99001 = N'M3'", tmpConnect).Single();
                tmpOther.Body = string.Empty;
                // tmpOther's update succeeds in the same transaction in which the stale
                // tmpMessages[1] is refused, so the refusal does not spoil the commit.
                Commit(tmpConnect, t => { tmpOther.Update(t); Assert.Throws<SQLNonQueryException>(() => tmpMessages[1].Update(t)); });
                // The refused update leaves the object's count untouched.
                Assert.Equal(0, tmpMessages[1].UpdateCount);
                Assert.Equal("New subject", TBLMessageCustomize.GetTBLMessageCustomize(tmpConnect, tmpRead.MessageCustomizeID).Subject);
                // The WithLock read needs a transaction, so it runs inside Commit; tmpOther's own
                // count went from 0 to 1 on its successful update.
                Commit(tmpConnect, t => Assert.Equal(new object[] { "Subject, 3", "", 1 }, new object[] { TBLMessageCustomize.GetTBLMessageCustomizeWithLock(t, tmpOther.MessageCustomizeID).Subject, tmpOther.Body, tmpOther.UpdateCount }));

                // StatusUpdate counts the update and stores the remark; GetDataReader shows them
                TBLMessageCustomize.StatusUpdate(tmpConnect, tmpMessages[3].MessageCustomizeID, ConsoleStatusTypeCode.ExceptMessage, "remark");
                // SetDBString turns the ID into an SQL literal for the hand-built query.
                using (SqlDataReader tmpReader = TBLMessageCustomize.GetDataReader(tmpConnect, "Select * From C99T Where C99000 = " + DBTableSQLBase.SetDBString(tmpMessages[3].MessageCustomizeID)))
                {
                    Assert.True(tmpReader.Read());
                    // The remark column is decoded with GetDBBase64ExtensionString to compare it
                    // with the plain text passed to StatusUpdate.
                    Assert.Equal(new object[] { 1, "remark" }, new object[] { DBSQLControl.GetDBInt(tmpReader["C99903"]), DBSQLControl.GetDBBase64ExtensionString(tmpReader["C99201"]) });
                }

                tmpRead.Delete(tmpConnect);
                // Deleting M2 on the connection and M3 in a transaction leaves M1 and M4.
                Commit(tmpConnect, t => tmpOther.Delete(t));
                Assert.Equal("M1,M4", string.Join(",", TBLMessageCustomize.GetTBLMessageCustomizes("Select * From C99T Order By C99001", tmpConnect).Select(m => m.MessageCD)));
            }
        }

        [Fact]
        public void Extension_KeysAndDataRoundTripThroughTheTableAndEncodeString()
        {
            string tmpTransactionID = Guid.NewGuid().ToString("N");
            // The data holds commas, quotes and a non-ASCII letter; the keys and values hold a
            // tab, a newline, a backslash and an empty value, all of which the stored key text
            // must keep apart.
            TBLExtension tmpRecord = new TBLExtension { ExtensionType = "OrderFeed", ReceiveTime = new UTCDateTime("20240601120000123"), ReceiveNumber = 2, TransactionID = tmpTransactionID,
                ExtensionData = "{\"a\":\"x,y 'z' ü\"}", KeyDictionary = new Dictionary<string, string> { { "order", "A-1" }, { "tab\tkey", "multi\nline\\" }, { "empty", "" } } };
            // A record with no data and no keys, used to check what empty fields read back as.
            TBLExtension tmpPlain = new TBLExtension { ExtensionType = "OrderFeed", ReceiveNumber = 1, TransactionID = tmpTransactionID };
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB())
            {
                Commit(tmpConnect, t => { tmpRecord.Insert(t); tmpPlain.Insert(t); });

                TBLExtension tmpRead = TBLExtension.GetTBLExtension(tmpConnect, tmpRecord.RecordID);
                Assert.Equal(Fields(tmpRecord), Fields(tmpRead));
                // The key with an empty value is still counted, so all three keys survive.
                Assert.Equal(3, tmpRead.KeyDictionary.Count);
                // EncodeString, passed back to the constructor, must rebuild an object whose
                // Fields equal those of the read one.
                Assert.Equal(Fields(tmpRead), Fields(new TBLExtension(tmpRead.EncodeString)));
                TBLExtension[] tmpAll = TBLExtension.GetTBLExtensions("Select * From K01T Where K01050 = " + DBTableSQLBase.SetDBString(tmpTransactionID) + " Order By K01003", tmpConnect);
                // Sorted by K01003, the plain record with ReceiveNumber 1 is expected before the
                // full record with 2.
                Assert.Equal(new[] { tmpPlain.RecordID, tmpRecord.RecordID }, tmpAll.Select(r => r.RecordID));
                // A record stored without keys reads back an empty dictionary, not null.
                Assert.Empty(tmpAll[0].KeyDictionary);

                tmpRead.KeyDictionary.Remove("order");
                tmpRead.ExtensionData = string.Empty;
                // tmpRecord still holds the count from before tmpRead's update, so its update is
                // refused.
                Commit(tmpConnect, t => { tmpRead.Update(t); Assert.Throws<SQLNonQueryException>(() => tmpRecord.Update(t)); });
                Assert.Equal(Fields(tmpRead), Fields(TBLExtension.GetTBLExtension(tmpConnect, tmpRecord.RecordID)));
                // After "order" is removed, Fields lists the remaining pairs as [[key, value];…],
                // with the tab, newline and backslash kept raw.
                Assert.Contains("|KeyDictionary=[[tab\tkey, multi\nline\\];[empty, ]]|", Fields(tmpRead));

                Commit(tmpConnect, t => { tmpRead.Delete(t); tmpPlain.Delete(t); });
                // A lookup by an ID that no longer exists returns null.
                Assert.Null(TBLExtension.GetTBLExtension(tmpConnect, tmpRecord.RecordID));
            }
        }

        [Fact]
        public void DTSDataset_EncryptedRestoreAndLinkUsers()
        {
            // Every field is set away from its default, so the Fields comparison after the read
            // covers them all.
            TBLDTSDataset tmpDataset = new TBLDTSDataset { DatasetCD = "sales", AllowUpload = false, DTSDatasetType = DTSDatasetTypeCode.Extension, DTSStorageType = DTSStorageTypeCode.AmazonS3_Users,
                AWSCertificateID = "cert-1", DatasetName = "Sales, daily", UploadTimeoutMinutes = 5, UploadTimeoutRepeatMinutes = 15, DownloadTimeoutMinutes = 7, DownloadTimeoutRepeatMinutes = 21,
                AllowUploadOtherLinkUsers = true, DataExpireDays = 30, DataMaximumGeneration = 4, AllowPipelineDownload = true, S3ServerSideEncoding = true,
                S3RegionSystemName = "ap-northeast-1", S3BucketName = "bucket-sales" };
            // The link user takes its DatasetID from the unsaved dataset, so the ID already exists
            // before either insert.
            TBLDTSLinkUser tmpUser = new TBLDTSLinkUser { DatasetID = tmpDataset.DatasetID, UserID = "U1", AllowUpload = true, UserCD = "alice", UserName = "Alice, A." };
            using (UCSDBConnectOwner tmpConnect = NewOwnerDB())
            {
                Commit(tmpConnect, t => { tmpDataset.Insert(t); tmpUser.Insert(t); });
                TBLDTSDataset tmpRead = TBLDTSDataset.GetTBLDTSDataset(tmpConnect, tmpDataset.DatasetID);
                Assert.Equal(Fields(tmpDataset), Fields(tmpRead));

                // EncodeString is encrypted; Restore_Update puts a saved state back over a changed row, Restore_Insert re-creates a deleted one
                string tmpSaved = tmpRead.EncodeString;
                // The bucket name must not appear as plain text in the saved encoding.
                Assert.DoesNotContain("bucket-sales", tmpSaved);
                tmpRead.S3BucketName = "bucket-other";
                tmpRead.AllowUpload = true;
                Commit(tmpConnect, t => tmpRead.Update(t));
                // tmpDataset still holds count 0 after tmpRead's update, so its update is refused.
                Commit(tmpConnect, t => Assert.Throws<SQLNonQueryException>(() => tmpDataset.Update(t)));
                // The fresh owner DB holds only this dataset, so Single works; the row carries the
                // new bucket and count 1.
                Assert.Equal("bucket-other|1", TBLDTSDataset.GetTBLDTSDatasets("Select * From E01T", tmpConnect).Select(d => d.S3BucketName + "|" + d.UpdateCount).Single());
                // Puts the saved encoded state back over the changed row; afterwards the Fields
                // match the state written at insert.
                Commit(tmpConnect, t => tmpRead.Restore_Update(t, tmpDataset.DatasetID, tmpSaved));
                Assert.Equal(Fields(tmpDataset), Fields(TBLDTSDataset.GetTBLDTSDataset(tmpConnect, tmpDataset.DatasetID)));
                // The row is read under lock and deleted in the same transaction.
                Commit(tmpConnect, t => TBLDTSDataset.GetTBLDTSDatasetWithLock(t, tmpDataset.DatasetID).Delete(t));
                Assert.Null(TBLDTSDataset.GetTBLDTSDataset(tmpConnect, tmpDataset.DatasetID));
                // A blank object with the old ID and the saved encoding re-creates the deleted
                // row.
                Commit(tmpConnect, t => new TBLDTSDataset().Restore_Insert(t, tmpDataset.DatasetID, tmpSaved));
                Assert.Equal(Fields(tmpDataset), Fields(TBLDTSDataset.GetTBLDTSDataset(tmpConnect, tmpDataset.DatasetID)));

                // link users: read under the table lock, update, delete
                Commit(tmpConnect, t =>
                {
                    // The exclusive table-lock read must run inside a transaction.
                    TBLDTSLinkUser tmpLocked = TBLDTSLinkUser.GetTBLDTSLinkUserWithTabLockX(t, tmpDataset.DatasetID, "U1");
                    // AllowDownload was never set on the link user, so it reads back false, and
                    // its count is still 0.
                    Assert.Equal(new object[] { true, false, "alice", "Alice, A.", 0 }, new object[] { tmpLocked.AllowUpload, tmpLocked.AllowDownload, tmpLocked.UserCD, tmpLocked.UserName, tmpLocked.UpdateCount });
                    tmpLocked.AllowDownload = true;
                    tmpLocked.UserName = "Alice B.";
                    tmpLocked.Update(t);
                    // tmpUser is stale after tmpLocked's update and is refused.
                    Assert.Throws<SQLNonQueryException>(() => tmpUser.Update(t));
                });
                TBLDTSLinkUser tmpReadUser = TBLDTSLinkUser.GetTBLDTSLinkUsers("Select * From E04T Where E04001 = " + DBTableSQLBase.SetDBString(tmpDataset.DatasetID), tmpConnect).Single();
                Assert.Equal(new object[] { true, true, "Alice B.", 1 }, new object[] { tmpReadUser.AllowUpload, tmpReadUser.AllowDownload, tmpReadUser.UserName, tmpReadUser.UpdateCount });
                Commit(tmpConnect, t => tmpReadUser.Delete(t));
                // After the delete, the lookup by dataset and user returns null.
                Assert.Null(TBLDTSLinkUser.GetTBLDTSLinkUser(tmpConnect, tmpDataset.DatasetID, "U1"));
            }
        }

        [Fact]
        public void TBLOwner_TeardownEmptiesThenDropsOneOwnersTablesInASharedDB()
        {
            // One DB name is given to both owners, with the shared flag set, so their tables live
            // side by side in one DB.
            string tmpDBName = SqlServerFixture.NewCD("D");
            TBLOwner tmpOwner = m_Fixture.InsertOwner(tmpDBName, true);
            TBLOwner tmpOther = m_Fixture.InsertOwner(tmpDBName, true);
            foreach (TBLOwner tmpSeeded in new[] { tmpOwner, tmpOther })
            {
                using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpSeeded))
                {
                    // Seeds each owner with its default rows, one notification row and one
                    // extension row.
                    Commit(tmpConnect, t => { TBLOwner.DefaultInsert(t); TBLOwner.DefaultNotificationInsert(t, "ops@example.com"); new TBLExtension().Insert(t); });
                    // One D99T row per owner, keyed by its OwnerCD, to see which owner's rows the
                    // teardown counts.
                    TBLBaseOwner.ExecuteNonQuery("insert into D99T (D99000, D99001) values (" + DBTableSQLBase.SetDBString(GUID.GetGUID()) + "," + DBTableSQLBase.SetDBString(tmpSeeded.OwnerCD) + ")", tmpConnect);
                }
            }

            using (UCSDBConnectOwner tmpConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOwner))
            using (UCSDBConnectOwner tmpOtherConnect = new UCSDBConnectOwner(SqlServerFixture.AppName, tmpOther))
            {
                int tmpD99T;
                // The out count is 1: only this owner's D99T row is counted, although the other
                // owner has one too.
                TBLOwner.TruncateOwnerTable(tmpConnect, out tmpD99T);
                Assert.Equal(1, tmpD99T);
                Assert.All(TBLOwner.CurrentTables, t => Assert.Equal(0, Count(tmpConnect, t)));
                // The other owner keeps all its seeded rows: 10 in A11T and one each in C11T,
                // C13T, C31T and K01T.
                Assert.Equal(new[] { 10, 1, 1, 1, 1 }, new[] { "A11T", "C11T", "C13T", "C31T", "K01T" }.Select(t => Count(tmpOtherConnect, t)));

                // The out count is now 0, because the truncate already emptied this owner's D99T
                // rows.
                TBLOwner.DropOwnerTable(SqlServerFixture.AppName, tmpOwner, out tmpD99T);
                Assert.Equal(0, tmpD99T);
                // Every table of the dropped owner is gone, so any query on it throws
                // SqlException.
                Assert.All(TBLOwner.CurrentTables, t => Assert.Throws<SqlException>(() => Count(tmpConnect, t)));
                // The other owner's tables still exist and can be queried after the drop.
                Assert.All(TBLOwner.CurrentTables, t => Count(tmpOtherConnect, t));
                Assert.Equal(10, Count(tmpOtherConnect, "A11T"));
                // The other owner's D99T row is still there and is deleted here.
                Assert.Equal(1, TBLOwner.DeleteD99T(tmpOtherConnect, tmpOther.OwnerCD));
            }
        }
    }
}
