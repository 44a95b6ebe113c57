/*
 * Turns one CPU busy-rate record into a statistics sample; AppendMonitor skips samples without
 * watch time, and AppendSum folds each stored sample into the hourly and daily sum of the same
 * CPUName.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  /// <summary>
  /// A CPU busy-rate sample; folded into the sums of its CPU
  /// </summary>
  public class TBLStatisticsMonitor_CPUBusy : TBLStatisticsMonitor
  {
    public MNTCPUBusy MNTCPUBusy
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_CPUBusy( MNTCPUBusy inMNTCPUBusy )
      : base( StatisticsMonitorTypeCode.CPUBusy, inMNTCPUBusy )
    {
      MNTCPUBusy = inMNTCPUBusy;

      // The list starts empty; InsertSQL packs it as the one-item StatisticsData when the sample
      // is written.
      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_CPUBusy( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A one-item row holds only the list; a longer row keeps the list at item 6.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 6 ] );
    }


    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // Zero or negative watch time: no sample row is written, no sum changes, and false is
      // returned.
      if ( MNTCPUBusy.WatchMilliSeconds < 1 )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }



    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // The cast holds because SelectSums builds the sums by this sample's type; only the first
      // sum with the same CPUName is updated, and a new sum is inserted when none matches.
      foreach ( TBLStatisticsSum_CPUBusy tTBLStatisticsSum_CPUBusy in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_CPUBusy.CPUName == MNTCPUBusy.CPUName )
        {
          tTBLStatisticsSum_CPUBusy.Add( this );

          tTBLStatisticsSum_CPUBusy.Update( inUCSDBTransactionOwner );

          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_CPUBusy( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
