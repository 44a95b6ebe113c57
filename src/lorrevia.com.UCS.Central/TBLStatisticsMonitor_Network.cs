/*
 * Turns one network sample into a statistics monitor record and merges it into period sums keyed
 * by NIC name. The record is built either from a live MNTNetwork sample or from a stored
 * SqlDataReader row, and samples without at least one watched minute are never appended.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_Network : TBLStatisticsMonitor
  {
    public MNTNetwork MNTNetwork
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_Network( MNTNetwork inMNTNetwork )
      : base( StatisticsMonitorTypeCode.Network, inMNTNetwork )
    {
      MNTNetwork = inMNTNetwork;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_Network( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A single-item StatisticsData is used whole as the monitor ID list; longer data supplies
      // the list from index 10.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 10 ] );
    }


    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // A sample with WatchMinutes of zero or less returns false without calling the base append,
      // so neither a record nor a sum is written.
      if ( MNTNetwork.WatchMinutes < 1 )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }

    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // The cast on each element throws for a sum of another type. The first NICName match absorbs
      // this sample and is updated; otherwise a new sum is inserted.
      foreach ( TBLStatisticsSum_Network tTBLStatisticsSum_Network in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_Network.NICName == MNTNetwork.NICName )
        {
          tTBLStatisticsSum_Network.Add( this );

          tTBLStatisticsSum_Network.Update( inUCSDBTransactionOwner );

          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_Network( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
