/*
 * Turns one database-space sample into a statistics monitor record and merges it into period sums
 * keyed by database name. The record is built either from a live MNTDBSpace sample or from a
 * stored SqlDataReader row.
 */
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;


namespace lorrevia.com.UCS.Central
{
  public class TBLStatisticsMonitor_DBSpace : TBLStatisticsMonitor
  {
    public MNTDBSpace MNTDBSpace
    {
      get;
      private set;
    }

    public TBLStatisticsMonitor_DBSpace( MNTDBSpace inMNTDBSpace )
      : base( StatisticsMonitorTypeCode.DBSpace, inMNTDBSpace )
    {
      MNTDBSpace = inMNTDBSpace;
      
      ClearMonitorIDList();
    }

    public TBLStatisticsMonitor_DBSpace( SqlDataReader inSqlReader )
      : base( inSqlReader )
    {
      var tBSTRX_STATISTICS_DATAS = new BSTRX( StatisticsData );
      
      // When StatisticsData splits into a single item, that item is used whole as the monitor ID
      // list; otherwise the list comes from item index 10.
      if ( tBSTRX_STATISTICS_DATAS.Items.Length == 1 )
      {
        SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 0 ] );

        return;
      }

      SetMonitorIDList( tBSTRX_STATISTICS_DATAS[ 10 ] );
    }

    
    
    protected override void AppendSum( UCSDBTransactionOwner inUCSDBTransactionOwner, StatisticsSumTypeCode inStatisticsSumType, TBLStatisticsSum[] inTBLStatisticsSums, int inStatisticsTimeZoneMinutes )
    {
      // Each element is cast to TBLStatisticsSum_DBSpace, so a sum of another type throws
      // InvalidCastException. Only the first DBName match is added to and updated; no match,
      // including an empty array, inserts a new sum.
      foreach ( TBLStatisticsSum_DBSpace tTBLStatisticsSum_DBSpace in inTBLStatisticsSums )
      {
        if ( tTBLStatisticsSum_DBSpace.DBName == MNTDBSpace.DBName )
        {
          tTBLStatisticsSum_DBSpace.Add( this );

          tTBLStatisticsSum_DBSpace.Update( inUCSDBTransactionOwner );
          
          return;
        }
      }

      var tTBLStatisticsSum_New = new TBLStatisticsSum_DBSpace( inStatisticsSumType, this, inStatisticsTimeZoneMinutes );

      tTBLStatisticsSum_New.Insert( inUCSDBTransactionOwner );
    }
  }
}
