/*
 * Counts client usage per hour over a whole month. The constructor sets up one counter for each
 * hour of the given year and month. Each AddRecord call takes one hour-by-hour access flag array,
 * adds one to every hour slot whose flag is true, and keeps running totals of records and of flags
 * that were set.
 */
using System;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// ユーザアクセス時間リストより作成した00:00:00 - 23:59:59に対する時間別クライアント利用人数
    /// </summary>
    public class HourlyCount
    {
        /// <summary>
        /// サマリ対象(年)
        /// </summary>
        public Int32 YYYY { get; private set; }

        /// <summary>
        /// サマリ対象(月)
        /// </summary>
        public Int32 MM { get; private set; }

        /// <summary>
        /// レコード件数
        /// </summary>
        public Int32 RecordCount { get; private set; }

        /// <summary>
        /// 合計(延べ人数)
        /// </summary>
        public Int32 TotalCount { get; private set; }        

        /// <summary>
        /// 累計クライアント利用人数
        /// </summary>
        public Int32[] Counts { get; private set; }

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        public HourlyCount(Int32 inYYYY, Int32 inMM)
        {
            YYYY = inYYYY;
            MM = inMM;
            RecordCount = 0;
            TotalCount = 0;
            // There is one slot per hour of the month, so the length is days × 24. For example,
            // February 2024 has 29 days, so the array has 696 slots. DateTime.DaysInMonth throws
            // if MM is outside 1–12.
            Counts = new Int32[DateTime.DaysInMonth(YYYY, MM) * 24];
            for (Int32 i = 0; i < Counts.Length; i++)
            {
                Counts[i] = 0;
            }
        }

        /// <summary>
        /// 時間別の使用状況を累積する
        /// </summary>
        /// <param name="inBitOn">00:00:00 - 23:59:59(日本時間)に対するクライアントアクセス有無Bool配列</param>
        internal void AddRecord(Boolean [] inBitOn)
        {
            // The flag array has to line up slot for slot with Counts. If the length differs, the
            // call throws before any counter changes, and RecordCount is not incremented.
            if (Counts.Length != inBitOn.Length)
	        {
		        throw new UserException("HourlyCount Bit Length Unmatch");
	        }
            // RecordCount counts accepted arrays, even ones with no flag set.
            RecordCount += 1;
            for (int i = 0; i < inBitOn.Length; i++)
            {
                if (inBitOn[i])
                {
                    // TotalCount is the sum of all slots in Counts. Each true flag adds one to
                    // TotalCount and one to its hour slot.
                    TotalCount += 1;
                    Counts[i] += 1;
                }
            }
        }
    }
}
