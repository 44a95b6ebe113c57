/*
 * Folds periodic database space samples into one summary record and turns that record into
 * averages, percentages and text for storage and events. The first constructor seeds the record
 * from one monitor sample with a count of 1. Add then folds in later samples: it tracks the
 * minimum and maximum allocated and used bytes, adds to running totals and overwrites the maximum
 * size and display name with the latest values. GetStatisticsData packs the ten fields into
 * StatisticsData in a fixed index order, and the SqlDataReader constructor parses them back in
 * that same order. The Jxx methods and DecodeInstanceSortKey carry the database names as hex
 * strings.
 */
using System;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// ディスク集計テーブルアクセスクラスです。
    /// </summary>
    public class TBLStatisticsSum_DBSpace : TBLStatisticsSum
    {
        #region 固有メンバ変数

        /// <summary>
        /// データベース名
        /// </summary>
        private
            string
            m_DBName;

        /// <summary>
        /// 最大データベース容量
        /// </summary>
        private
            long
            m_MaximumBytes;

        /// <summary>
        /// カウント
        /// </summary>
        private
            int
            m_WatchCount;

        /// <summary>
        /// 最小割当容量
        /// </summary>
        private
            long
            m_MinimumAllocateBytes;

        /// <summary>
        /// 最大割当容量
        /// </summary>
        private
            long
            m_MaximumAllocateBytes;

        /// <summary>
        /// 集積割当容量
        /// </summary>
        private
            long
            m_TotalAllocateBytes;

        /// <summary>
        /// 最小使用容量
        /// </summary>
        private
            long
            m_MinimumUsedBytes;

        /// <summary>
        /// 最大使用容量
        /// </summary>
        private
            long
            m_MaximumUsedBytes;

        /// <summary>
        /// 集積使用容量
        /// </summary>
        private
            long
            m_TotalUsedBytes;

        /// <summary>
        /// 表示用の名称
        /// </summary>
        private
            string
            m_DBNameForDisplay;

        #endregion

        #region 読み取り専用プロパティ

        /// <summary>
        /// データベース名
        /// </summary>
        public string DBName
        {
            get { return this.m_DBName; }
        }

        #region オーバーフロー対策メソッド

        /// <summary>
        /// オーバーフロー対策メソッド
        /// </summary>
        /// <param name="inLong">チェック対象</param>
        /// <returns>補正値</returns>
        private long forOverflow(long inLong)
        {
            // 引数の値の判定
            if (inLong < 0)
            {
                // オーバーフローを補正した値を返却
                return inLong & (long)UInt32.MaxValue;
            }

            // 引数値を返却
            return inLong;
        }

        #endregion
        
        /// <summary>
        /// 最大データベース容量
        /// </summary>
        public long MaximumBytes
        {
            // Every Bytes property passes its field through forOverflow. A non-negative value is
            // returned unchanged. A negative value keeps only its low 32 bits, read as unsigned;
            // for example, -1 becomes 4294967295.
            get { return this.forOverflow(this.m_MaximumBytes); }
        }

        /// <summary>
        /// 最大データベース容量
        /// </summary>
        public long MaximumKB
        {
            get
            {
                // The corrected byte value goes to FileControl.GetFileUnitSize in KB units, and
                // the result is cast to Int64. Each other KB property follows this same pattern
                // over its matching Bytes property.
                return (Int64)FileControl.GetFileUnitSize(
                    this.MaximumBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// カウント
        /// </summary>
        public int WatchCount
        {
            // This is 1 after the monitor-sample constructor and goes up by one on each Add. When
            // the record is built from stored data, the value is whatever was parsed from item 2.
            get { return this.m_WatchCount; }
        }

        /// <summary>
        /// 最小割当容量
        /// </summary>
        public long MinimumAllocateBytes
        {
            // Add compares incoming samples against this corrected value rather than against the
            // raw field.
            get { return this.forOverflow(this.m_MinimumAllocateBytes); }
        }

        /// <summary>
        /// 最小割当容量
        /// </summary>
        public long MinimumAllocateKB
        {
            get
            {
                return (Int64)FileControl.GetFileUnitSize(
                    this.MinimumAllocateBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 最大割当容量
        /// </summary>
        public long MaximumAllocateBytes
        {
            get { return this.forOverflow(this.m_MaximumAllocateBytes); }
        }

        /// <summary>
        /// 最大割当容量
        /// </summary>
        public long MaximumAllocateKB
        {
            get
            {
                return (Int64)FileControl.GetFileUnitSize(
                    this.MaximumAllocateBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 平均割当容量
        /// </summary>
        public long AverageAllocateBytes
        {
            get
            {
                // The corrected total is divided by the sample count using integer division, so
                // any remainder is dropped. For example, a total of 1000 over 3 samples gives 333.
                // If the count parsed from stored data is 0, the division throws
                // DivideByZeroException.
                return this.forOverflow(this.m_TotalAllocateBytes) / this.m_WatchCount;
            }
        }

        /// <summary>
        /// 平均割当容量
        /// </summary>
        public long AverageAllocateKB
        {
            get
            {
                // Because the average has already been truncated in bytes, the KB figure is
                // derived from that truncated value.
                return (Int64)FileControl.GetFileUnitSize(
                    this.AverageAllocateBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 最小使用容量
        /// </summary>
        public long MinimumUsedBytes
        {
            get { return this.forOverflow(this.m_MinimumUsedBytes); }
        }

        /// <summary>
        /// 最小使用容量
        /// </summary>
        public long MinimumUsedKB
        {
            get
            {
                return (Int64)FileControl.GetFileUnitSize(
                    this.MinimumUsedBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 最大使用容量
        /// </summary>
        public long MaximumUsedBytes
        {
            get { return this.forOverflow(this.m_MaximumUsedBytes); }
        }

        /// <summary>
        /// 最大使用容量
        /// </summary>
        public long MaximumUsedKB
        {
            get
            {
                return (Int64)FileControl.GetFileUnitSize(
                    this.MaximumUsedBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 平均使用容量
        /// </summary>
        public long AverageUsedBytes
        {
            get
            {
                // This works the same way as the allocate average: the corrected used total
                // divided by WatchCount, truncated. For example, 3000 over 3 samples gives 1000.
                return this.forOverflow(this.m_TotalUsedBytes) / this.m_WatchCount;
            }
        }

        /// <summary>
        /// 平均使用容量
        /// </summary>
        public long AverageUsedKB
        {
            get
            {
                return (Int64)FileControl.GetFileUnitSize(
                    this.AverageUsedBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 平均使用率
        /// </summary>
        public double AverageUsedPercent
        {
            // MaximumBytes and AverageUsedBytes are both recomputed on every read, so each one
            // passes through forOverflow before they are compared.
            get
            {
                // 最大使用容量が、平均使用容量より小さい
                if (this.MaximumBytes < this.AverageUsedBytes)
                {
                    // テーブルスペースの総容量以上を使用していたら100％とする
                    return 100;
                }

                // The 100D operand forces floating-point division. For example, an average of 250
                // against a maximum of 1000 gives 25.0. With a maximum and an average both of 0,
                // the guard does not fire, and 0D / 0 yields NaN rather than an exception.
                return this.AverageUsedBytes * 100D / this.MaximumBytes;
            }
        }

        /// <summary>
        /// 平均空き容量
        /// </summary>
        public long AverageFreeSpaceBytes
        {
            get
            {
                // 最大使用容量が、平均使用容量より小さい
                if (this.MaximumBytes < this.AverageUsedBytes)
                {
                    // テーブルスペースの総容量以上を使用していたら空き容量は0とする
                    return 0;
                }

                // When the average fits within the maximum, free space is the difference between
                // them. For example, 1000 - 250 gives 750.
                return this.MaximumBytes - this.AverageUsedBytes;
            }
        }

        /// <summary>
        /// 平均空き容量
        /// </summary>
        public long AverageFreeSpaceKB
        {
            get
            {
                // This conversion uses the clamped free-space figure, so it is 0 KB whenever
                // average use exceeds the maximum.
                return (Int64)FileControl.GetFileUnitSize(
                    this.AverageFreeSpaceBytes,
                    FileControl.SizeUnit.KB);
            }
        }

        /// <summary>
        /// 平均空き率
        /// </summary>
        public double AverageFreeSpacePercent
        {
            get
            {
                // 最大容量が、平均空き容量より小さい
                if (this.MaximumBytes < this.AverageFreeSpaceBytes)
                {
                    // テーブルスペースの総容量以上を使用していたら空き容量は0％とする
                    return 0;
                }

                // This divides the free space by the current maximum. For example, 750 free of
                // 1000 gives 75.0. It also yields NaN when both values are 0.
                return this.AverageFreeSpaceBytes * 100D / this.MaximumBytes;
            }
        }

        /// <summary>
        /// 表示用の名前
        /// </summary>
        public string DBNameForDisplay
        {
            get { return this.m_DBNameForDisplay; }
        }

        #endregion

        #region コンストラクタ（オーバーライド）

        /// <summary>
        /// 生成時に監視テーブルの情報で初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="inStatisticsSumType">統計集計種別コード</param>
        /// <param name="inTBLStatisticsMonitor_DBSpace">ディスク監視テーブルアクセスクラス</param>
        public TBLStatisticsSum_DBSpace(
            StatisticsSumTypeCode inStatisticsSumType,
            TBLStatisticsMonitor_DBSpace inTBLStatisticsMonitor_DBSpace,
            int inStatisticsTimeZoneMinutes)
            :
            base(inStatisticsSumType, inTBLStatisticsMonitor_DBSpace, inStatisticsTimeZoneMinutes)
        {
            // The name and maximum size come straight from the sample's MNTDBSpace. Later samples
            // never change DBName, but Add overwrites the maximum size each time.
            this.m_DBName = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.DBName;
            this.m_MaximumBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.MaximumBytes;
            // With a single sample, the count is 1 and the minimum, maximum and total all equal
            // that sample. This makes every average equal the sample's own value until Add is
            // called.
            this.m_WatchCount = 1;
            this.m_MinimumAllocateBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;
            this.m_MaximumAllocateBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;
            this.m_TotalAllocateBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;
            this.m_MinimumUsedBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;
            this.m_MaximumUsedBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;
            this.m_TotalUsedBytes =
                inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;

            this.m_DBNameForDisplay = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.DBNameForDisplay;
        }

        /// <summary>
        /// 値を加算するメソッドです。
        /// </summary>
        /// <param name="inTBLStatisticsMonitor_DBSpace">ディスク監視テーブルアクセスクラス</param>
        public void Add(TBLStatisticsMonitor_DBSpace inTBLStatisticsMonitor_DBSpace)
        {
            // 表示用の名称はいつでも上書き
            this.m_DBNameForDisplay = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.DBNameForDisplay;

            // 容量は、カウントに関わらず上書き
            this.m_MaximumBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.MaximumBytes;
            // The count must rise together with the totals below, or the averages would divide by
            // the wrong number of samples. The maximum size above reflects only the latest sample,
            // not the largest one seen.
            this.m_WatchCount++;

            // 最小値（割当容量）の判定
            if (this.MinimumAllocateBytes > inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes)
            {
                // 最小値（割当容量）の上書き
                this.m_MinimumAllocateBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;
            }

            // 最大値（割当容量）の判定
            if (this.MaximumAllocateBytes < inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes)
            {
                // 最大値（割当容量）の上書き
                this.m_MaximumAllocateBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;
            }

            // 割当容量の分量を加算
            this.m_TotalAllocateBytes += inTBLStatisticsMonitor_DBSpace.MNTDBSpace.AllocateBytes;

            // 最小値（使用容量）の判定
            if (this.MinimumUsedBytes > inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes)
            {
                // 最小値（使用容量）の上書き
                this.m_MinimumUsedBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;
            }

            // 最大値（使用容量）の判定
            if (this.MaximumUsedBytes < inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes)
            {
                // 最大値（使用容量）の上書き
                this.m_MaximumUsedBytes = inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;
            }

            // 使用容量の分量を加算
            this.m_TotalUsedBytes += inTBLStatisticsMonitor_DBSpace.MNTDBSpace.UsedBytes;
        }

        /// <summary>
        /// テーブルのデータを取得してインスタンスを生成するコンストラクタです。
        /// </summary>
        /// <param name="inJxxConst">JP1イベント送信対象監視項目情報構造体</param>
        /// <param name="inSqlReader">SQLデータソース</param>
        public TBLStatisticsSum_DBSpace(
            JxxConst inJxxConst,
            SqlDataReader inSqlReader)
            :
            base(inJxxConst, inSqlReader)
        {
            // ローカル変数宣言
            BSTRX workBSTRX =
                new BSTRX(
                    this.StatisticsData,
                    BSTRX.StringStyle.Base64Extension);

            // Each index must match the slot written in GetStatisticsData. Items are read
            // positionally from the decoded StatisticsData, and a non-numeric item makes
            // Int64.Parse or Int32.Parse throw FormatException.
            this.m_DBName = workBSTRX[0];
            this.m_MaximumBytes = Int64.Parse(workBSTRX[1]);
            // The stored count is restored as is, so a later read of either average divides by
            // this value.
            this.m_WatchCount = Int32.Parse(workBSTRX[2]);

            this.m_MinimumAllocateBytes = Int64.Parse(workBSTRX[3]);

            this.m_MaximumAllocateBytes = Int64.Parse(workBSTRX[4]);

            this.m_TotalAllocateBytes = Int64.Parse(workBSTRX[5]);

            this.m_MinimumUsedBytes = Int64.Parse(workBSTRX[6]);

            this.m_MaximumUsedBytes = Int64.Parse(workBSTRX[7]);

            this.m_TotalUsedBytes = Int64.Parse(workBSTRX[8]);

            // 表示用の名前が設定されているかどうかのチェック
            if (9 < workBSTRX.Items.Length)
            {
                // A tenth item is present, so the stored display name is used.
                this.m_DBNameForDisplay = workBSTRX[9];
            }
            else
            {
                // Stored data with only nine items has no display name, so the database name is
                // used in its place.
                this.m_DBNameForDisplay = this.m_DBName;
            }
        }
        
        /// <summary>
        /// 統計データを取得する処理です。
        /// </summary>
        protected override void GetStatisticsData()
        {
            // ローカル変数宣言
            BSTRX workBSTRX =
                new BSTRX(10);

            // The BSTRX is created with ten slots, indices 0 to 9. Their order is the contract the
            // reading constructor depends on.
            workBSTRX[0] = this.m_DBName;

            // The raw fields are written, not the forOverflow-corrected properties. This means a
            // negative value round-trips unchanged and is only corrected when it is read back.
            workBSTRX[1] = this.m_MaximumBytes.ToString();

            workBSTRX[2] = this.m_WatchCount.ToString();

            workBSTRX[3] = this.m_MinimumAllocateBytes.ToString();

            workBSTRX[4] = this.m_MaximumAllocateBytes.ToString();

            workBSTRX[5] = this.m_TotalAllocateBytes.ToString();

            workBSTRX[6] = this.m_MinimumUsedBytes.ToString();

            workBSTRX[7] = this.m_MaximumUsedBytes.ToString();

            workBSTRX[8] = this.m_TotalUsedBytes.ToString();

            // Writing the display name into slot 9 means reloaded data takes the branch that keeps
            // it, rather than the fallback to DBName.
            workBSTRX[9] = this.m_DBNameForDisplay;

            // The packed items are stored as a single Base64Extension string. The SqlDataReader
            // constructor decodes this same style.
            this.StatisticsData = workBSTRX.Base64Extension;
        }

        /// <summary>
        /// 監視状態種別キー２を取得するメソッドです。
        /// </summary>
        /// <returns>監視状態種別キー２</returns>
        public override Int32 GetJxx401()
        {
            // 返却値の返却
            return TBLMonitorStatus_DBSpace.SortKey2 /* JP1ﾒｯｾｰｼﾞ対象ﾃﾞｰﾀﾍﾞｰｽ稼動状況監視種類ｺｰﾄﾞ */;
        }

        /// <summary>
        /// 拡張属性表示名３を取得するメソッドです。
        /// </summary>
        /// <returns>拡張属性表示名３</returns>
        public override String GetJxx404()
        {
            // 返却値の返却
            return this.DBNameForDisplay.String2HexString(); /* 表示用DB名 */
        }

        /// <summary>
        /// 拡張属性４を取得するメソッドです。
        /// </summary>
        /// <returns>拡張属性４</returns>
        public override String GetJxx405()
        {
            // 返却値の返却
            return this.DBName.String2HexString(); /* DB名 */
        }

        /// <summary>
        /// 拡張属性表示名３等を分解する処理です。
        /// </summary>
        /// <param name="inJxx404">拡張属性表示名３</param>
        /// <param name="inJxx405">拡張属性４</param>
        /// <param name="outDBNameForDisplay">[OUT]表示用DB名</param>
        public
            static
            void
            DecodeInstanceSortKey(
            string inJxx404,
            string inJxx405,
            out string outDBNameForDisplay)
        {
            // This reverses the String2HexString encoding applied in GetJxx404 and recovers the
            // display name.
            outDBNameForDisplay = inJxx404.HexString2String();
        }

        #endregion
    }
}
