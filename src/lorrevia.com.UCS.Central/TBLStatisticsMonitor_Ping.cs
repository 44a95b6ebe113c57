/*
 * Turns one ping sample into a statistics monitor record and merges it into period sums keyed by
 * the display endpoint. The record is built either from a live MNTPing sample or from a stored
 * SqlDataReader row, and samples with no recorded attempts are skipped.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_Ping : TBLStatisticsMonitor
  {
    public MNTPing MNTPing
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_Ping( MNTPing inMNTPing )
      : base( StatisticsMonitorTypeCode.Ping, inMNTPing )
    {
      MNTPing = inMNTPing;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_Ping( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A single-item StatisticsData is used whole as the monitor ID list; longer data supplies
      // the list from index 7.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 7 ] );
    }

    
    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // Only a sample whose success and fail counts are both zero is rejected; one success or one
      // failure is enough to reach the base append.
      if ( ( MNTPing.SuccessCount == 0 ) && ( MNTPing.FailCount == 0 ) )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }



    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // The cast on each element throws for a sum of another type. The first ForDisplayEndpoint
      // match absorbs this sample and is updated; otherwise a new sum is inserted.
      foreach ( TBLStatisticsSum_Ping tTBLStatisticsSum_Ping in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_Ping.ForDisplayEndpoint == MNTPing.ForDisplayEndpoint )
        {
          tTBLStatisticsSum_Ping.Add( this );

          tTBLStatisticsSum_Ping.Update( inUCSDBTransactionOwner );

          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_Ping( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
