/*
 * Maps rows of table C13T to TBLMailNotificationOnDemand objects and persists them through the
 * same pattern of Get, Insert, optimistic Update and Delete, each guarded by the C13903 count.
 * Three of the values, MailAddress, MailDestination and Remarks, have no columns of their own. The
 * private Information property packs them into one Base64 BSTRX string stored in C13101 and
 * unpacks them when a row is read. A separate Get variant returns rows sorted by destination code
 * and then by address.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;            // List<> 

using System.Data .Common ;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    public class TBLMailNotificationOnDemand:TBLBaseOwner
    {

/// <summary>
/// The key goes into {0} after SetDBString formatting. UPDLOCK keeps the read row locked for update
/// until the transaction ends, which is why only the transaction overloads use the Lock variant.
/// </summary>
const string  c_UniqueSelect = "Select * From C13T Where C13000 = {0}"; 
const string  c_UniqueSelectLock = "Select * From C13T with (UPDLOCK) Where C13000 = {0}"; 
// ------------- C# -------------
public static TBLMailNotificationOnDemand[] GetTBLMailNotificationOnDemands ( string inSelect, UCSDBConnectOwner inUCSDBConnectOwner )
{
	// inSelect must return every column that SetRecord reads, including C13101, or the constructor
	// throws.
	return ( doGetTBLMailNotificationOnDemands ( GetSQLCommand ( inSelect, inUCSDBConnectOwner ) ) );
}

public static TBLMailNotificationOnDemand[] GetTBLMailNotificationOnDemands ( string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationOnDemands ( GetSQLCommand ( inSelect, inUCSDBConnectOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationOnDemand[] GetTBLMailNotificationOnDemands ( string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	return ( doGetTBLMailNotificationOnDemands ( GetSQLCommand ( inSelect, inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationOnDemand[] GetTBLMailNotificationOnDemands ( string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationOnDemands ( GetSQLCommand ( inSelect, inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

/// <summary>
/// Reads every row into a new object in reader order. The using blocks dispose the command and the
/// reader.
/// </summary>
private static TBLMailNotificationOnDemand[] doGetTBLMailNotificationOnDemands ( SqlCommand incmd  )
{
	List<TBLMailNotificationOnDemand> outRows = new List<TBLMailNotificationOnDemand> ( ) ; 
	using ( incmd )
	using ( SqlDataReader sqlReader = incmd.ExecuteReader ( ) ) {
		while ( sqlReader.Read ( ) ) {
			TBLMailNotificationOnDemand outRow = new TBLMailNotificationOnDemand ( sqlReader ) ;
			outRows.Add  ( outRow );
		}
	}
	// No rows gives an empty array rather than null.
	return ( outRows.ToArray ( ) );
}

/// <summary>
/// Reads the rows like the unsorted variant, then reorders them in memory with Compare, so any
/// ORDER BY in inSelect is overridden.
/// </summary>
public static TBLMailNotificationOnDemand[] GetTBLMailNotificationOnDemands_Sort ( string inSelect, UCSDBConnectOwner inUCSDBConnectOwner )
{
    SqlCommand cmd = GetSQLCommand ( inSelect, inUCSDBConnectOwner );
    List<TBLMailNotificationOnDemand> outRows = new List<TBLMailNotificationOnDemand>();
	// Only the reader is wrapped in using here. The command itself is not disposed by this method.
	using ( SqlDataReader sqlReader = cmd.ExecuteReader ( ) ) {
		while ( sqlReader.Read ( ) ) {
			TBLMailNotificationOnDemand outRow = new TBLMailNotificationOnDemand ( sqlReader ) ;
			outRows.Add  ( outRow );
		}
	}
    outRows.Sort ( Compare );
    return(outRows.ToArray());
}

/// <summary>
/// Orders first by the integer value of MailDestination, smaller first, and then by MailAddress
/// with case ignored. Example: two rows with the same destination and addresses "b@x" and "A@x"
/// give "A@x" first.
/// </summary>
public static int Compare ( TBLMailNotificationOnDemand inX, TBLMailNotificationOnDemand inY )
{
    if ( inX.MailDestination != inY.MailDestination )
    {
        // The difference of the two enum values is used as the sign of the result, so only its
        // sign matters to List.Sort.
        return ( ((int)inX.MailDestination) - ((int)inY.MailDestination) );
    }
    return ( string.Compare ( inX.MailAddress, inY.MailAddress, true ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemand (  UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBConnectOwner ) ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemand ( UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBConnectOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemand ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemand ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemandWithLock (  UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelectLock, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationOnDemand GetTBLMailNotificationOnDemandWithLock ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationOnDemand ( GetSQLCommand ( string.Format ( c_UniqueSelectLock, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

/// <summary>
/// Returns null when the key matches no row. When several rows match, only the first is used.
/// </summary>
private static TBLMailNotificationOnDemand doGetTBLMailNotificationOnDemand ( SqlCommand incmd )
{
	using ( incmd )
	using ( SqlDataReader sqlReader = incmd.ExecuteReader ( ) )
	{
		// The HasRows check lets an empty result return null without reading.
		if ( ! sqlReader.HasRows )		
			return ( null ) ; 
		if ( ! sqlReader.Read ( ) )		
			return ( null ) ; 
		return ( new TBLMailNotificationOnDemand ( sqlReader ) ) ;
	}
}

public void Insert ( UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	Insert ( inUCSDBTransactionOwner, CommandTimeout );
}

/// <summary>
/// Uses the inherited CommandTimeout when none is given. Anything other than one inserted row
/// throws SQLNonQueryException.
/// </summary>
public void Insert ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout )
{
	using ( SqlCommand cmd = GetSQLCommand ( InsertSQL ( ), inUCSDBTransactionOwner, inCommandTimeout ) )
	{
		int cnt	 = cmd.ExecuteNonQuery ( ) ;
		if ( cnt != 1 )
		{
			throw new SQLNonQueryException ( "Insert Error : UpCount=" + cnt.ToString ( ) ) ;			
		}
	}
}

/// <summary>
/// CreateTime is set to now and copied into UpdateTime's DateTime as a side effect of building the
/// SQL. The Information getter is evaluated here, so the current MailAddress, MailDestination and
/// Remarks are what get stored.
/// </summary>
private string InsertSQL ( )
{
	CreateTime				= UTCDateTime.NowDateTime ;
	UpdateTime.DateTime	= CreateTime.DateTime ;

	return ( "insert into C13T (C13000,C13001,C13002,C13101,C13901,C13902,C13903) values ("
	+ DBTableSQLBase.SetDBString ( MailNotificationOnDemandID ) 
	+ "," + DBTableSQLBase.SetDBString ( MailNotificationID ) 
	+ "," + DBTableSQLBase.SetDBBoolString ( IsEnable ) 
	+ "," + DBTableSQLBase.SetDBString ( Information ) 
	+ "," + DBTableSQLBase.SetDBUTCDateTime ( CreateTime ) 
	+ "," + DBTableSQLBase.SetDBUTCDateTime ( UpdateTime ) 
	+ "," + DBTableSQLBase.SetDBInt ( UpdateCount ) 
	+ ")");
}

public void Update ( UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	Update ( inUCSDBTransactionOwner, UpdateCount, CommandTimeout );
}

public void Update ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount )
{
	Update ( inUCSDBTransactionOwner, inUpCount, CommandTimeout );
}

/// <summary>
/// Optimistic update. The WHERE clause needs C13903 to equal inUpCount while the SET writes
/// UpdateCount+1. Example: if UpdateCount is 5 and Update(tx) is called, the SQL sets C13903=6 only
/// where C13903=5.
/// </summary>
public void Update ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout )
{
	int bakUpdateCount = UpdateCount ;
	// The copy is taken because UpdateSQL assigns a new UpdateTime before the command runs.
	// Restoring it is what keeps the object in step with the unchanged row on failure.
	UTCDateTime bakUpdateTime = new UTCDateTime ( UpdateTime.DateTime ) ;
	try
	{
		using ( SqlCommand cmd = GetSQLCommand ( UpdateSQL ( inUpCount ), inUCSDBTransactionOwner, inCommandTimeout ) )
		{
			int cnt	 = cmd.ExecuteNonQuery ( ) ;
			if ( cnt != 1 )
			{
				UpdateCount = bakUpdateCount ;
				UpdateTime = bakUpdateTime ;
				throw new SQLNonQueryException ( "Update Error : UpCount=" + cnt.ToString ( ) ) ;			
			}
		}
	}
	catch
	{
		// Covers exceptions from command creation and execution as well as the count check, and
		// then rethrows the original.
		UpdateCount = bakUpdateCount ;
		UpdateTime = bakUpdateTime ;
		throw ;
	}
}

/// <summary>
/// The count and the timestamp are changed here, before execution, which is why Update keeps a
/// backup.
/// </summary>
private string UpdateSQL ( int inUpCount )
{
	UpdateCount++;
	UpdateTime = UTCDateTime.NowDateTime ;

	return ( "UPDATE C13T SET"
	+ " C13001=" + DBTableSQLBase.SetDBString ( MailNotificationID ) 
	+ ",C13002=" + DBTableSQLBase.SetDBBoolString ( IsEnable ) 
	+ ",C13101=" + DBTableSQLBase.SetDBString ( Information ) 
	+ ",C13901=" + DBTableSQLBase.SetDBUTCDateTime ( CreateTime ) 
	+ ",C13902=" + DBTableSQLBase.SetDBUTCDateTime ( UpdateTime ) 
	+ ",C13903=" + DBTableSQLBase.SetDBInt ( UpdateCount ) 
	+ " WHERE C13000 = " + DBTableSQLBase.SetDBString ( MailNotificationOnDemandID ) 
	+ " and   C13903 = " + DBTableSQLBase.SetDBInt(inUpCount) );
}

public void Delete ( UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	Delete ( inUCSDBTransactionOwner, UpdateCount ) ;
}

public void Delete ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount )
{
	Delete ( inUCSDBTransactionOwner, inUpCount, CommandTimeout ) ;
}

/// <summary>
/// Zero affected rows means the row is gone or its C13903 has moved on from inUpCount. Either way
/// an exception is thrown.
/// </summary>
public void Delete ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout )
{
	using ( SqlCommand cmd = GetSQLCommand ( "Delete from C13T WHERE C13000 = " + DBTableSQLBase.SetDBString ( MailNotificationOnDemandID ) + " and C13903 = " + DBTableSQLBase.SetDBInt ( inUpCount ), inUCSDBTransactionOwner, inCommandTimeout ) )
	{
		int cnt	 = cmd.ExecuteNonQuery ( ) ;
		if ( cnt != 1 )
		{
			throw new SQLNonQueryException ( "Delete Error : UpCount=" + cnt.ToString ( ) ) ;			
		}
	}
}

public TBLMailNotificationOnDemand ( ) 
{
	ClearRecord ( ) ;
}

public TBLMailNotificationOnDemand ( SqlDataReader inSqlReader )
{
	SetRecord ( inSqlReader );
}

/// <summary>
/// Sets the three packed values directly rather than through Information, so a new object needs no
/// Base64 string to decode.
/// </summary>
private void ClearRecord ( )
{
	MailNotificationOnDemandID	= GUID.GetGUID ( ) ;
	MailNotificationID	= String.Empty ;
	IsEnable	= true ;
	MailAddress	= String.Empty ;
	MailDestination	= OnDemandDestinationCode.To ;
	Remarks	= String.Empty ;
	CreateTime	= UTCDateTime.InitialDateTime ;
	UpdateTime	= UTCDateTime.InitialDateTime ;
	UpdateCount	= 0;
}

private void SetRecord ( SqlDataReader inSqlReader )
{
	MailNotificationOnDemandID	= DBSQLControl.GetDBString ( inSqlReader [ "C13000" ] );
	MailNotificationID	= DBSQLControl.GetDBString ( inSqlReader [ "C13001" ] );
	// C13002 goes through the bool-string conversion, which pairs with SetDBBoolString on write.
	IsEnable	= DBSQLControl.GetDBBoolString(inSqlReader["C13002"]);
	// Assigning Information runs its setter, which fills MailAddress, MailDestination and Remarks
	// from the packed C13101 text.
	Information	= DBSQLControl.GetDBString ( inSqlReader [ "C13101" ] );
	CreateTime	= DBSQLControl.GetDBUTCDateTime(inSqlReader["C13901"]);
	UpdateTime	= DBSQLControl.GetDBUTCDateTime(inSqlReader["C13902"]);
	UpdateCount = DBSQLControl.GetDBInt(inSqlReader["C13903"]);
}

public string MailNotificationOnDemandID
{
	get; private set;	// PrimaryKey (C)
}

public string MailNotificationID
{
	get; set;
}

public bool IsEnable
{
	get; set;
}

public UTCDateTime CreateTime
{
	get; private set;
}

public UTCDateTime UpdateTime
{
	get; private set;
}

public int UpdateCount
{
	get; private set;
}

#region  Addition Information
/// <summary>
/// This property has no access modifier, so it is private. Callers use the three public properties,
/// and this one only carries them to and from C13101.
/// </summary>
string Information
{
    get
    {
        // Element order is fixed: 0 is the address, 1 is the destination code as a decimal string,
        // and 2 is Remarks. The setter must read the same positions.
        BSTRX wstr;
        wstr = new BSTRX( 3 );
	    wstr [ 0 ] = MailAddress ;
	    wstr [ 1 ] = ( (int) MailDestination ).ToString() ;
	    wstr [ 2 ] = Remarks ;
        return ( wstr.Base64Extension );
    }

    set
    {
        BSTRX wstr;
        // The stored text must decode to at least three elements, and element 1 must parse as an
        // integer, or this setter throws.
        wstr = new BSTRX ( value, BSTRX.StringStyle.Base64 );
	    MailAddress = wstr [ 0 ] ;
	    MailDestination = (OnDemandDestinationCode)(int.Parse( wstr [ 1 ] )) ;
	    Remarks = wstr [ 2 ] ;
    }
}

public string MailAddress
{
	get; set;
}

public OnDemandDestinationCode MailDestination
{
	get; set;
}

public string Remarks
{
	get; set;
}


#endregion Addition Information



	}
}
