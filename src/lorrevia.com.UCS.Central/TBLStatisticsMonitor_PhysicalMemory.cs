/*
 * Turns one physical-memory sample into a statistics monitor record and merges it into a single
 * unkeyed period sum. The record is built either from a live MNTPhysicalMemory sample or from a
 * stored SqlDataReader row, and samples without a positive watch time are skipped.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_PhysicalMemory : TBLStatisticsMonitor
  {
    public MNTPhysicalMemory MNTPhysicalMemory
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_PhysicalMemory( MNTPhysicalMemory inMNTPhysicalMemory )
      : base( StatisticsMonitorTypeCode.PhysicalMemory, inMNTPhysicalMemory )
    {
      MNTPhysicalMemory = inMNTPhysicalMemory;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_PhysicalMemory( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A single-item StatisticsData is used whole as the monitor ID list; longer data supplies
      // the list from index 5.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 5 ] );
    }


    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // A sample with WatchMinutes below 1 returns false and bypasses the base append entirely.
      if ( MNTPhysicalMemory.WatchMinutes < 1 )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }

    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // No name matching is done here. An empty array inserts a new sum; otherwise only element 0
      // is cast and receives this sample, so any further elements stay untouched. A first element
      // of another sum type throws InvalidCastException.
      if ( inTBLStatisticsSums.Length == 0 )
      {
        var tTBLStatisticsSum_New = new TBLStatisticsSum_PhysicalMemory( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

        tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
      }
      else
      {
        var tTBLStatisticsSum_Current = ( TBLStatisticsSum_PhysicalMemory )inTBLStatisticsSums[ 0 ];

        tTBLStatisticsSum_Current.Add( this );

        tTBLStatisticsSum_Current.Update( inUCSDBTransactionOwner );
      }
    }
  }
}
