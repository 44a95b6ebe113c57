/*
 * Checks that INICentralENV_AccessInfo takes values from UCSCentralENV.ini first, then from the
 * common-database INI file, and falls back to coded defaults when a key is missing or unreadable.
 */
using lorrevia.com.Bridge.Rest;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    public class CentralSettingsTests
    {
        /// <summary>
        /// UCSCentralENV.ini of every test: INICentralENV reads it once per process (SqlServerFixture writes it too)
        /// </summary>
        internal static readonly string[] CentralENVLines = { "DBCleanCommandTimeoutSeconds=700", "CommonDBName=UCSCommonTest", "MaxPoolSize=notanumber" };

        [Fact]
        public void INICentralENV_AccessInfo_FallsBackToCommonDBThenCodedDefaults()
        {
            TestINI.Write("CommonDB_DTASTAR_INICENTRALENV.ini", "FQDN=db.example", "Port=1500", "CommandTimeoutSeconds=40", "DBName=CommonFromBridge");
            TestINI.Write("UCSCentralENV.ini", CentralENVLines);

            INICentralENV_AccessInfo tmpAccessInfo = new INICentralENV_AccessInfo();

            Assert.Equal(700, INICentralENV.DBCleanCommandTimeoutSeconds);
            // No key supplies this value, so 5 * 1024 MB (5120) is the coded default.
            Assert.Equal(5 * 1024, INICentralENV.DefaultSharedOwnerDBSizeMB);
            Assert.Equal("UCSCommonTest", tmpAccessInfo.CommonDBName);
            Assert.Equal("db.example", tmpAccessInfo.CommonDBHost);
            Assert.Equal(1500, tmpAccessInfo.CommonDBPort);
            Assert.Equal(40, tmpAccessInfo.CommandTimeoutSeconds);
            Assert.Equal(80, tmpAccessInfo.LongUpdateCommandTimeoutSeconds);
            // MaxPoolSize is "notanumber" in UCSCentralENV.ini, so the unparsable value yields the
            // default 100.
            Assert.Equal(100, tmpAccessInfo.MaxPoolSize);
            Assert.Equal(15, tmpAccessInfo.ConnectionTimeoutSeconds);
        }
    }
}
