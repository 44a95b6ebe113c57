/*
 * Feeds one custom monitor's readings into summary rows. Built from an MNTCustom1, an instance can
 * append itself; built from a reader, it restores its monitor ID list from StatisticsData.
 * AppendSum adds into the first existing TBLStatisticsSum_Custom1 whose five custom keys equal the
 * monitor's, or inserts a new one.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// カスタム１統計情報「取得」用クラス
    /// </summary>
    public class TBLStatisticsMonitor_Custom1 : TBLStatisticsMonitor
    {
        /// <summary>対象カスタム１監視情報</summary>
        public MNTCustom1 MNTCustom1 { get; private set; }
        public TBLStatisticsMonitor_Custom1(MNTCustom1 inMNTCustom1) :
            base(StatisticsMonitorTypeCode.Custom1, inMNTCustom1)
        {
            MNTCustom1 = inMNTCustom1;
            ClearMonitorIDList();
        }
        /// <summary>
        /// StatisticsData holds either one item, which is the ID list, or a longer list whose item
        /// 13 holds it. MNTCustom1 stays unset on this path, and AppendMonitor and doCheckKey read
        /// it.
        /// </summary>
        public TBLStatisticsMonitor_Custom1(SqlDataReader inSqlReader) :
            base(inSqlReader)
        {
            BSTRX deserial = new BSTRX(this.StatisticsData, BSTRX.StringStyle.Base64Extension);
            if (deserial.Items.Length == 1)
            {
                SetMonitorIDList(deserial[0]);
                return;
            }
            SetMonitorIDList(deserial[13]);
        }

        public override bool AppendMonitor(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // A watch time below 1 (0 or negative) skips the append and returns false.
            if (MNTCustom1.WatchMilliSeconds < 1) return false;
            return base.AppendMonitor(inUCSDBTransactionOwner);
        }
        protected override void AppendSum(UCSDBTransactionOwner inUCSDBTransactionOwner
            , StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes)
        {
            // Each element is cast to TBLStatisticsSum_Custom1, so any other sum type throws. Only
            // the first match is updated, and an empty array goes straight to the insert.
            foreach (TBLStatisticsSum_Custom1 item in inTBLStatisticsSums)
            {
                if (doCheckKey(item))
                {
                    // 該当データあり ⇒ 加算
                    item.Add(this);
                    item.Update(inUCSDBTransactionOwner);
                    return;
                }
            }
            // 該当データなし ⇒ 新規作成
            TBLStatisticsSum_Custom1 sumItem = new TBLStatisticsSum_Custom1(inStatisticsSumType, this, inStatisticsTimeZoneMinutes);
            sumItem.Insert(inUCSDBTransactionOwner);
        }
        /// <summary>
        /// All five keys must be equal; the first difference means no match.
        /// </summary>
        private bool doCheckKey(TBLStatisticsSum_Custom1 inTBLStatisticsSum_Custom1)
        {
            if (inTBLStatisticsSum_Custom1.CustomKey1 != MNTCustom1.CustomKey1) return false;
            if (inTBLStatisticsSum_Custom1.CustomKey2 != MNTCustom1.CustomKey2) return false;
            if (inTBLStatisticsSum_Custom1.CustomKey3 != MNTCustom1.CustomKey3) return false;
            if (inTBLStatisticsSum_Custom1.CustomKey4 != MNTCustom1.CustomKey4) return false;
            if (inTBLStatisticsSum_Custom1.CustomKey5 != MNTCustom1.CustomKey5) return false;

            return true;
        }
    }
}
