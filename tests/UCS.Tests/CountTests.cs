/*
 * Checks the counters in lorrevia.com.UCS.Central: DailyCounts sizes each counter to the days of
 * the given month, and HourlyCount sums records whose length must equal the month's hours.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    public class CountTests
    {
        [Fact]
        public void DailyCounts_CountPerDayOfMonth()
        {
            DailyCounts tmpCounts = new DailyCounts(2024, 2);
            // February 2024 is a leap month, so the counter holds 29 days, indices 0 to 28.
            Assert.Equal(29, tmpCounts.SendMail.Counts.Length);
            Assert.Equal(CounterTypeCode.SendMail, tmpCounts.SendMail.CounterType);

            tmpCounts.SendMail.Counts[0] = 3;
            tmpCounts.SendMail.Counts[28] = 4;
            // 3 on the first day plus 4 on the last (index 28) gives 7.
            Assert.Equal(7, tmpCounts.SendMail.TotalCount);
            Assert.Equal(0, tmpCounts.WebHook.TotalCount);
        }

        [Fact]
        public void HourlyCount_AddsRecordsAndRefusesWrongLength()
        {
            HourlyCount tmpCount = new HourlyCount(2023, 4);
            // April 2023 has 30 days, so a record is 30 * 24 = 720 hours; index 719 is the last
            // hour.
            bool[] tmpRecord = new bool[30 * 24];
            tmpRecord[0] = true;
            tmpRecord[30 * 24 - 1] = true;

            tmpCount.AddRecord(tmpRecord);
            tmpCount.AddRecord(tmpRecord);

            Assert.Equal(2, tmpCount.RecordCount);
            // Two records with two set hours each give 4, and the last hour is counted twice.
            Assert.Equal(4, tmpCount.TotalCount);
            Assert.Equal(2, tmpCount.Counts[719]);
            Assert.Equal(0, tmpCount.Counts[1]);
            // A 31-day record (744 hours) is refused with UserException, and RecordCount stays 2,
            // so a refused record adds nothing.
            Assert.Throws<UserException>(() => tmpCount.AddRecord(new bool[31 * 24]));
            Assert.Equal(2, tmpCount.RecordCount);
        }
    }
}
