namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// サマリ種別と各テーブル物理名からなるテーブル名群
    /// </summary>
    public class JxxConst
    {
        /// <summary>
        /// サマリ種別
        /// </summary>
        StatisticsSumTypeCode m_StatisticsSumType;

        /// <summary>
        /// テーブル物理名プレフィックス(J11 or J13)
        /// </summary>
        string m_Prefix;

        /// <summary>
        /// J13_YYYYMM or J11_YYYYMM: 文字置換トークン
        /// </summary>
        string m_JxxT;

        /// <summary>
        /// J13000 or J11000: リンクユーザープロパティ
        /// </summary>
        string m_Jxx000;

        /// <summary>
        /// J13001 or J11001: リンクユーザー別集計ジョブ実行履歴
        /// </summary>
        string m_Jxx001;

        /// <summary>
        /// J13002 or J11002: リンクユーザー別集計ジョブ結果
        /// </summary>
        string m_Jxx002;

        /// <summary>
        /// J13101 or J11101 ユーザー別データ使用状況と時間別アクセス状況
        /// </summary>
        string m_Jxx101;

        /// <summary>
        /// J13102 or J11102 ユーザー別イベント発生と時間別アクセス状況
        /// </summary>
        string m_Jxx102;

        /// <summary>
        /// J13201 or J11201: テーブルー別イベント発生と時間別アクセス状況
        /// </summary>
        string m_Jxx201;

        /// <summary>
        /// J13401 or J11401: リンクユーザーの参照記録
        /// </summary>
        string m_Jxx401;

        /// <summary>
        /// J13402 or J11402: リンクユーザーの追加記録
        /// </summary>
        string m_Jxx402;

        /// <summary>
        /// J13403 or J11403: リンクユーザーの更新記録
        /// </summary>
        string m_Jxx403;

        /// <summary>
        /// J13404 or J11404: リンクユーザーの削除記録
        /// </summary>
        string m_Jxx404;

        /// <summary>
        /// J13405 or J11405: リンクユーザーのその他記録
        /// </summary>
        string m_Jxx405;

        /// <summary>
        /// J13901 or J11901: テーブル集計ジョブ実行履歴
        /// </summary>
        string m_Jxx901;

        /// <summary>
        /// J13902 or J11902: テーブル集計ジョブ結果
        /// </summary>
        string m_Jxx902;

        /// <summary>
        /// J13903 or J11903: テーブル集計結果
        /// </summary>
        string m_Jxx903;

        /// <summary>
        /// テーブル物理名プレフィックス(サマリ種別からJ11 or J13を取得する)
        /// </summary>
        /// <param name="inStatisticsSumType"></param>
        /// <returns></returns>
        public static string GetTablePrefix(StatisticsSumTypeCode inStatisticsSumType)
        {
            // Only Date maps to J13. Every other sum type value shares the J11 tables.
            if (inStatisticsSumType == StatisticsSumTypeCode.Date)
	        {
                return @"J13";
	        }
            // Any value other than Date falls through to here, including enum members added later
            // and integers cast to StatisticsSumTypeCode that match no member. None of these raise
            // an error.
            return @"J11";
        }

        /// <summary>
        /// サマリ種別
        /// </summary>
        public StatisticsSumTypeCode StatisticsSumType { get { return m_StatisticsSumType; } }

        /// <summary>
        /// テーブル物理名プレフィックス(J11 or J13)
        /// </summary>
        public string Prefix { get { return m_Prefix; } }

        /// <summary>
        /// J13_YYYYMM or J11_YYYYMM: 文字置換トークン
        /// </summary>
        public string JxxT { get { return m_JxxT; } }

        /// <summary>
        /// J13000 or J11000: リンクユーザープロパティ
        /// </summary>
        public string Jxx000 { get { return m_Jxx000; } }

        /// <summary>
        /// J13001 or J11001: リンクユーザー別集計ジョブ実行履歴
        /// </summary>
        public string Jxx001 { get { return m_Jxx001; } }

        /// <summary>
        /// J13002 or J11002: リンクユーザー別集計ジョブ結果
        /// </summary>
        public string Jxx002 { get { return m_Jxx002; } }

        /// <summary>
        /// J13101 or J11101 ユーザー別データ使用状況と時間別アクセス状況
        /// </summary>
        public string Jxx101 { get { return m_Jxx101; } }

        /// <summary>
        /// J13102 or J11102 ユーザー別イベント発生と時間別アクセス状況
        /// </summary>
        public string Jxx102 { get { return m_Jxx102; } }

        /// <summary>
        /// J13201 or J11201: テーブルー別イベント発生と時間別アクセス状況
        /// </summary>
        public string Jxx201 { get { return m_Jxx201; } }

        /// <summary>
        /// J13401 or J11401: リンクユーザーの参照記録
        /// </summary>
        public string Jxx401 { get { return m_Jxx401; } }

        /// <summary>
        /// J13402 or J11402: リンクユーザーの追加記録
        /// </summary>
        public string Jxx402 { get { return m_Jxx402; } }

        /// <summary>
        /// J13403 or J11403: リンクユーザーの更新記録
        /// </summary>
        public string Jxx403 { get { return m_Jxx403; } }

        /// <summary>
        /// J13404 or J11404: リンクユーザーの削除記録
        /// </summary>
        public string Jxx404 { get { return m_Jxx404; } }

        /// <summary>
        /// J13405 or J11405: リンクユーザーのその他記録
        /// </summary>
        public string Jxx405 { get { return m_Jxx405; } }

        /// <summary>
        /// J13901 or J11901: テーブル集計ジョブ実行履歴
        /// </summary>
        public string Jxx901 { get { return m_Jxx901; } }

        /// <summary>
        /// J13902 or J11902: テーブル集計ジョブ結果
        /// </summary>
        public string Jxx902 { get { return m_Jxx902; } }

        /// <summary>
        /// J13903 or J11903: テーブル集計結果
        /// </summary>
        public string Jxx903 { get { return m_Jxx903; } }

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        /// <param name="inStatisticsSumType"></param>
        public JxxConst(StatisticsSumTypeCode inStatisticsSumType)
        {
            m_StatisticsSumType = inStatisticsSumType;
            // The prefix has to be assigned before any table name below, because every name is
            // built by appending a fixed suffix to it. Nothing changes these fields after
            // construction, so one instance always describes a single sum type. A different sum
            // type needs a new instance.
            m_Prefix = GetTablePrefix(inStatisticsSumType);
            // The token is the prefix followed by "T", so it is "J13T" for Date and "J11T" for
            // every other sum type.
            m_JxxT = m_Prefix + @"T";
            // Each table name is the prefix followed by a three-digit code. For example, Date
            // gives "J13000" through "J13903", and other sum types give "J11000" through "J11903".
            // Because the codes are shared, the J11 and J13 sets always contain the same fifteen
            // tables.
            m_Jxx000 = m_Prefix + @"000";
            m_Jxx001 = m_Prefix + @"001";
            m_Jxx002 = m_Prefix + @"002";
            m_Jxx101 = m_Prefix + @"101";
            m_Jxx102 = m_Prefix + @"102";
            m_Jxx201 = m_Prefix + @"201";
            m_Jxx401 = m_Prefix + @"401";
            m_Jxx402 = m_Prefix + @"402";
            m_Jxx403 = m_Prefix + @"403";
            m_Jxx404 = m_Prefix + @"404";
            m_Jxx405 = m_Prefix + @"405";
            m_Jxx901 = m_Prefix + @"901";
            m_Jxx902 = m_Prefix + @"902";
            m_Jxx903 = m_Prefix + @"903";
        }
    }
}
