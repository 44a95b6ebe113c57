/*
 * Turns one virtual memory record into a statistics sample; AppendMonitor skips samples under one
 * watch minute, and AppendSum keeps one sum per node and hour or day, inserting it for the first
 * sample and adding to it afterwards.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  /// <summary>
  /// A virtual memory sample; folded into the node's single virtual memory sum
  /// </summary>
  public class TBLStatisticsMonitor_VirtualMemory : TBLStatisticsMonitor
  {
    public MNTVirtualMemory MNTVirtualMemory
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_VirtualMemory( MNTVirtualMemory inMNTVirtualMemory )
      : base( StatisticsMonitorTypeCode.VirtualMemory, inMNTVirtualMemory )
    {
      MNTVirtualMemory = inMNTVirtualMemory;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_VirtualMemory( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A one-item row holds only the list; a longer row keeps the list at item 5.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 5 ] );
    }


    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // Zero or negative watch minutes: neither the sample nor any sum is written, and false is
      // returned.
      if ( MNTVirtualMemory.WatchMinutes < 1 )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }

    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      if ( inTBLStatisticsSums.Length == 0 )
      {
        var tTBLStatisticsSum_New = new TBLStatisticsSum_VirtualMemory( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

        tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
      }
      else
      {
        // The rows come ordered by Jxx000, so only the first is added to and any other row of the
        // period stays unchanged; Update throws if the row's update count no longer matches.
        var tTBLStatisticsSum_Current = ( TBLStatisticsSum_VirtualMemory )inTBLStatisticsSums[ 0 ];

        tTBLStatisticsSum_Current.Add( this );

        tTBLStatisticsSum_Current.Update( inUCSDBTransactionOwner );
      }
    }
  }
}
