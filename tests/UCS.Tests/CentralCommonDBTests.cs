using System;
using System.Data.SqlClient;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Common DB (Z01T, Z22T, Z31T, Z41T) and the DB value forms, against the SQL Server stand-in
    /// </summary>
    [Collection("SqlServer")]
    public class CentralCommonDBTests
    {
        private readonly SqlServerFixture m_Fixture;

        public CentralCommonDBTests(SqlServerFixture inFixture)
        {
            m_Fixture = inFixture;
        }

        private static object SelectValue(UCSDBConnectCommon inConnect, string inLiteral)
        {
            using (SqlCommand tmpCommand = TBLBaseCommon.GetSQLCommand("Select " + inLiteral + " as V", inConnect))
            using (SqlDataReader tmpReader = tmpCommand.ExecuteReader())
            {
                Assert.True(tmpReader.Read());
                return tmpReader["V"];
            }
        }

        [Fact]
        public void DBControl_SetGetPairsRoundTripThroughAQuery()
        {
            UTCDateTime tmpDate = new UTCDateTime("20240229235959123");
            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                Assert.Equal("it's \"x\"", DBControl.GetDBString(SelectValue(tmpConnect, DBControl.SetDBString("it's \"x\""))));
                Assert.True(DBControl.GetDBBool(SelectValue(tmpConnect, DBControl.SetDBBool(true))));
                Assert.False(DBControl.GetDBBool(SelectValue(tmpConnect, DBControl.SetDBBool(false))));
                Assert.Equal(-42, DBControl.GetDBInt(SelectValue(tmpConnect, DBControl.SetDBInt(-42))));
                Assert.Equal(tmpDate.DateTime, DBControl.GetDBUTCDateTime(SelectValue(tmpConnect, DBControl.SetDBUTCDateTime(tmpDate))).DateTime);
                Assert.Equal("db-01.example,ü'", DBControl.GetDBBase64Extension(SelectValue(tmpConnect, DBControl.SetDBBase64Extension("db-01.example,ü'"))));
                Assert.Equal(new[] { 1, 0, 0 }, new[] { "50%_off now", "50 off", "500ff" }.Select(t => DBControl.GetDBInt(SelectValue(tmpConnect,
                    "case when " + DBControl.SetDBString(t) + " like " + DBControl.LikeSQL_DOS("50%_off*") + " then 1 else 0 end"))).ToArray());

                object tmpNull = SelectValue(tmpConnect, DBControl.SetDBString_Null(string.Empty));
                Assert.Equal("default", DBControl.GetDBString_Null(tmpNull, "default"));
                Assert.Equal(7, DBControl.GetDBInt_Null(tmpNull, 7));
                Assert.Equal("20200102030405006", DBControl.GetDBUTCDateTime_Null(tmpNull, "20200102030405006").SaveDateTimeWithMillisec);
                Assert.Null(DBControl.GetDBUTCDateTime_Null(SelectValue(tmpConnect, DBControl.SetDBUTCDateTime_Null(null))));
            }
        }

        private TBLOwner NewOwner(string inOwnerCD, bool inUseKicker, UTCDateTime inPutMessageEndTime)
        {
            TBLOwner tmpOwner = new TBLOwner();
            tmpOwner.OwnerCD = inOwnerCD;
            tmpOwner.UseKicker = inUseKicker;
            tmpOwner.PutMessageEndTime = inPutMessageEndTime;
            return tmpOwner;
        }

        private static void InsertCommitted(params TBLOwner[] inOwners)
        {
            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
            {
                foreach (TBLOwner tmpOwner in inOwners)
                {
                    tmpOwner.Insert(tmpTransaction);
                }
                tmpTransaction.Commit();
            }
        }

        [Fact]
        public void TBLOwner_InsertGetUpdateDelete()
        {
            UTCDateTime tmpEnd = new UTCDateTime("20991231120000000");
            TBLOwner tmpOwner = NewOwner(SqlServerFixture.NewCD("c"), true, tmpEnd);
            tmpOwner.OwnerName = "O'Brien";
            tmpOwner.OwnerDB_FQDN = "db1.example";
            tmpOwner.OwnerDB_Port = "14330";
            tmpOwner.OwnerDB_DBName = "OwnerDB1";
            tmpOwner.OwnerDB_UserCD = "user1";
            tmpOwner.OwnerDB_Password = "pa,ss'word";
            tmpOwner.WebServicePassword = "web-secret";
            tmpOwner.UseMail = true;
            tmpOwner.IsSharedOwnerDB = true;
            tmpOwner.UseHeartBeatWatch = false;
            tmpOwner.UsePhone = false;
            tmpOwner.SharedID = "S1";
            UTCDateTime tmpReject = new UTCDateTime("20300102030405006");
            tmpOwner.MonitorRejectTime = tmpReject;
            InsertCommitted(tmpOwner);
            Assert.Equal(tmpOwner.OwnerCD.ToUpperInvariant(), tmpOwner.OwnerID);

            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                TBLOwner tmpRead = TBLOwner.GetTBLOwner(tmpConnect, tmpOwner.OwnerID);
                Assert.Equal(tmpOwner.OwnerCD, tmpRead.OwnerCD);
                Assert.Equal("O'Brien", tmpRead.OwnerName);
                Assert.Equal(new[] { "db1.example", "14330", "OwnerDB1", "user1", "pa,ss'word", "web-secret" },
                    new[] { tmpRead.OwnerDB_FQDN, tmpRead.OwnerDB_Port, tmpRead.OwnerDB_DBName, tmpRead.OwnerDB_UserCD, tmpRead.OwnerDB_Password, tmpRead.WebServicePassword });
                Assert.True(tmpRead.UseMail && tmpRead.IsSharedOwnerDB && tmpRead.UseKicker && tmpRead.IsEnablePutMessages);
                Assert.False(tmpRead.UseHeartBeatWatch || tmpRead.UsePhone);
                Assert.Equal("S1", tmpRead.SharedID);
                Assert.Equal(tmpReject.DateTime, tmpRead.MonitorRejectTime.DateTime);
                Assert.Equal(tmpEnd.DateTime, tmpRead.PutMessageEndTime.DateTime);
                Assert.Equal(tmpOwner.SystemMessageVersion, tmpRead.SystemMessageVersion);
                Assert.Equal(0, tmpRead.UpdateCount);
            }

            TBLOwner tmpStale = null;
            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                tmpStale = TBLOwner.GetTBLOwner(tmpConnect, tmpOwner.OwnerID);
                using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
                {
                    TBLOwner tmpLocked = TBLOwner.GetTBLOwnerWithLock(tmpTransaction, tmpOwner.OwnerID);
                    tmpLocked.OwnerName = "Renamed";
                    tmpLocked.Update(tmpTransaction);
                    Assert.Equal(1, tmpLocked.UpdateCount);

                    tmpStale.OwnerName = "Stale";
                    Assert.Throws<SQLNonQueryException>(() => tmpStale.Update(tmpTransaction));
                    Assert.Equal(0, tmpStale.UpdateCount);
                    tmpTransaction.Commit();
                }
                TBLOwner tmpUpdated = TBLOwner.GetTBLOwner(tmpConnect, tmpOwner.OwnerID);
                Assert.Equal("Renamed", tmpUpdated.OwnerName);
                Assert.Equal(1, tmpUpdated.UpdateCount);

                using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
                {
                    TBLBaseCommon.ExecuteNonQuery("insert into Z22T (Z22000, Z22001) values (" + DBTableSQLBase.SetDBString(Guid.NewGuid().ToString("N")) + "," + DBTableSQLBase.SetDBString(tmpOwner.OwnerID) + ")", tmpTransaction, 30);
                    Assert.Throws<SQLNonQueryException>(() => tmpStale.Delete(tmpTransaction));
                    tmpUpdated.Delete(tmpTransaction);
                    Assert.Equal(0, TBLBaseCommon.ExecuteNonQuery("Delete From Z22T Where Z22001 = " + DBTableSQLBase.SetDBString(tmpOwner.OwnerID), tmpTransaction, 30));
                    tmpTransaction.Commit();
                }
                Assert.Null(TBLOwner.GetTBLOwner(tmpConnect, tmpOwner.OwnerID));
            }
        }

        [Fact]
        public void TBLOwner_AliveAndKickerSelectionsByEndTimeAndFlag()
        {
            string tmpPrefix = SqlServerFixture.NewCD("k");
            UTCDateTime tmpNow = UTCDateTime.NowDateTime;
            UTCDateTime tmpPast = new UTCDateTime(tmpNow.DateTime.AddMilliseconds(-1));
            InsertCommitted(
                NewOwner(tmpPrefix + "4KickAlive", true, UTCDateTime.MaxDateTime),
                NewOwner(tmpPrefix + "3KickDead", true, tmpPast),
                NewOwner(tmpPrefix + "2Alive", false, new UTCDateTime(tmpNow.DateTime.AddMilliseconds(1))),
                NewOwner(tmpPrefix + "1Dead", false, tmpPast));

            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                Func<TBLOwner[], string> tmpMine = (inOwners) => string.Join(",", inOwners.Where(o => o.OwnerCD.StartsWith(tmpPrefix)).Select(o => o.OwnerCD.Substring(tmpPrefix.Length)));
                Assert.Equal("2Alive,4KickAlive", tmpMine(TBLOwner.GetTBLOwners_Alive(tmpConnect, tmpNow)));
                Assert.Equal("3KickDead,4KickAlive", tmpMine(TBLOwner.GetTBLOwners_UseKicker(tmpConnect)));
                Assert.Equal("4KickAlive", tmpMine(TBLOwner.GetTBLOwners_Alive_UseKicker(tmpConnect, tmpNow)));
            }
        }

        [Fact]
        public void TBLOwner_PageGivesRowsStartToStartPlusCountMinusOne()
        {
            string tmpPrefix = SqlServerFixture.NewCD("p");
            InsertCommitted(Enumerable.Range(1, 5).Select(i => NewOwner(tmpPrefix + i, false, UTCDateTime.MaxDateTime)).ToArray());
            string tmpSelect = "Select * From Z01T Where Z01001 like " + DBControl.LikeSQL_DOS(tmpPrefix + "*") + " Order by Z01001";

            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                Func<int, int, string> tmpPage = (inStart, inCount) => string.Join(",", TBLOwner.GetTBLOwnerPage(tmpSelect, inStart, inCount, tmpConnect).Select(o => o.OwnerCD.Substring(tmpPrefix.Length)));
                Assert.Equal("2,3", tmpPage(2, 2));
                Assert.Equal("1", tmpPage(1, 1));
                Assert.Equal("4,5", tmpPage(4, 5));
                Assert.Equal("", tmpPage(6, 2));
            }
        }

        [Fact]
        public void TBLSharedDB_InsertGetUpdateDeleteEnabledAndOwnerCount()
        {
            TBLSharedDB tmpShared = new TBLSharedDB();
            tmpShared.SharedCD = SqlServerFixture.NewCD("s");
            tmpShared.FQDN = "shared-db.example";
            tmpShared.Port = 1444;
            tmpShared.DBName = SqlServerFixture.NewCD("D");
            tmpShared.UserCD = "sa";
            tmpShared.Password = "it's";
            TBLSharedDB tmpDisabled = new TBLSharedDB();
            tmpDisabled.SharedCD = SqlServerFixture.NewCD("s");
            tmpDisabled.Enable = false;
            m_Fixture.InsertOwner(tmpShared.DBName, true);
            m_Fixture.InsertOwner(tmpShared.DBName, true);
            m_Fixture.InsertOwner(SqlServerFixture.NewCD("D"), false);

            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                tmpShared.Insert(tmpConnect);
                tmpDisabled.Insert(tmpConnect);

                TBLSharedDB tmpRead = TBLSharedDB.GetTBLSharedDB(tmpConnect, tmpShared.SharedID);
                Assert.Equal(new object[] { tmpShared.SharedCD, "shared-db.example", 1444, tmpShared.DBName, "sa", "it's", true },
                    new object[] { tmpRead.SharedCD, tmpRead.FQDN, tmpRead.Port, tmpRead.DBName, tmpRead.UserCD, tmpRead.Password, tmpRead.Enable });
                Assert.Equal(2, tmpRead.GetOwnerCount(tmpConnect));

                string[] tmpEnabled = TBLSharedDB.GetEnabledTBLSharedDBs(tmpConnect).Select(s => s.SharedID).ToArray();
                Assert.Contains(tmpShared.SharedID, tmpEnabled);
                Assert.DoesNotContain(tmpDisabled.SharedID, tmpEnabled);

                tmpRead.Port = 1555;
                tmpRead.Update(tmpConnect);
                Assert.Throws<SQLNonQueryException>(() => tmpShared.Update(tmpConnect));
                Assert.Equal(1555, TBLSharedDB.GetTBLSharedDB(tmpConnect, tmpShared.SharedID).Port);

                tmpRead.Delete(tmpConnect);
                Assert.Null(TBLSharedDB.GetTBLSharedDB(tmpConnect, tmpShared.SharedID));
            }
        }

        [Fact]
        public void TBLMORelay_InsertGetUpdateDeleteWithDerivedOwnerID()
        {
            TBLMORelay tmpRelay = new TBLMORelay();
            tmpRelay.MOKeyword = SqlServerFixture.NewCD("kw'");
            tmpRelay.OwnerCD = "owner7a";
            tmpRelay.NodeID = "N1";

            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(SqlServerFixture.AppName))
            {
                tmpRelay.Insert(tmpConnect);
                TBLMORelay tmpRead = TBLMORelay.GetTBLMORelay(tmpConnect, tmpRelay.MOKeyword);
                Assert.Equal("OWNER7A", tmpRead.OwnerID);
                Assert.Equal("N1", tmpRead.NodeID);

                tmpRead.NodeID = "N2";
                tmpRead.Update(tmpConnect);
                Assert.Throws<SQLNonQueryException>(() => tmpRelay.Update(tmpConnect));
                Assert.Equal("N2", TBLMORelay.GetTBLMORelay(tmpConnect, tmpRelay.MOKeyword).NodeID);

                Assert.Throws<SQLNonQueryException>(() => tmpRelay.Delete(tmpConnect));
                tmpRead.Delete(tmpConnect);
                Assert.Null(TBLMORelay.GetTBLMORelay(tmpConnect, tmpRelay.MOKeyword));
            }
        }
    }
}
