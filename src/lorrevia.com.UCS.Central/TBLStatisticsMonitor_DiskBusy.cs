/*
 * Turns one disk-busy sample into a statistics monitor record and merges it into period sums keyed
 * by drive name. The record is built either from a live MNTDiskBusy sample or from a stored
 * SqlDataReader row, and samples without a positive watch time are never appended.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_DiskBusy : TBLStatisticsMonitor
  {
    public MNTDiskBusy MNTDiskBusy
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_DiskBusy( MNTDiskBusy inMNTDiskBusy )
      : base( StatisticsMonitorTypeCode.DiskBusy, inMNTDiskBusy )
    {
      MNTDiskBusy = inMNTDiskBusy;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_DiskBusy( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A single-item StatisticsData is used whole as the monitor ID list; longer data supplies
      // the list from index 6.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 6 ] );
    }


    public override bool AppendMonitor( UCSDBTransactionOwner inUCSDBTransactionOwner )
    {
      // A sample watched for under one millisecond (zero or negative) returns false and never
      // reaches the base append, so no record or sum is written for it.
      if ( MNTDiskBusy.WatchMilliSeconds < 1 )
      {
        return false;
      }

      return base.AppendMonitor( inUCSDBTransactionOwner );
    }



    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // The cast on each element throws for a sum of another type. The first DriveName match
      // absorbs this sample and is updated; otherwise a new sum is inserted.
      foreach ( TBLStatisticsSum_DiskBusy tTBLStatisticsSum_DiskBusy in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_DiskBusy.DriveName == MNTDiskBusy.DriveName )
        {
          tTBLStatisticsSum_DiskBusy.Add( this );

          tTBLStatisticsSum_DiskBusy.Update( inUCSDBTransactionOwner );

          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_DiskBusy( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
