/*
 * Turns one disk-space sample into a statistics monitor record and merges it into period sums
 * keyed by drive name. The record is built either from a live MNTDiskSpace sample or from a stored
 * SqlDataReader row.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_DiskSpace : TBLStatisticsMonitor
  {
    public MNTDiskSpace MNTDiskSpace
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_DiskSpace( MNTDiskSpace inMNTDiskSpace )
      : base( StatisticsMonitorTypeCode.DiskSpace, inMNTDiskSpace )
    {
      MNTDiskSpace = inMNTDiskSpace;

      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_DiskSpace( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );

      // A single-item StatisticsData is used whole as the monitor ID list; longer data supplies
      // the list from index 8.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 8 ] );
    }





    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // Each element is cast to TBLStatisticsSum_DiskSpace, so another sum type throws. Only the
      // first DriveName match is added to and updated; an empty array or no match inserts a new
      // sum.
      foreach ( TBLStatisticsSum_DiskSpace tTBLStatisticsSum_DiskSpace in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_DiskSpace.DriveName == MNTDiskSpace.DriveName )
        {
          tTBLStatisticsSum_DiskSpace.Add( this );

          tTBLStatisticsSum_DiskSpace.Update( inUCSDBTransactionOwner );

          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_DiskSpace( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
