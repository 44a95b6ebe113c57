/*
 * Maps rows of table C12T to TBLMailNotificationLink objects and writes them back, with each
 * property tied to one C12 column. Static Get methods build a SqlCommand through GetSQLCommand on
 * the connection or transaction owner, then turn every returned row into an object through the
 * SqlDataReader constructor. Insert, Update and Delete are instance methods that take a
 * transaction owner and build their SQL from the current property values. Update and Delete only
 * touch a row whose stored C12903 equals the expected UpdateCount, and they throw
 * SQLNonQueryException unless exactly one row is affected.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;            // List<> 


using System.Data .Common ;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
    public class TBLMailNotificationLink:TBLBaseOwner
    {

/// <summary>
/// The key is formatted by DBTableSQLBase.SetDBString and put into {0}. The Lock variant adds the
/// SQL Server UPDLOCK hint, which holds an update lock on the row until the enclosing transaction
/// ends, so only the transaction-owner overloads use it.
/// </summary>
const string  c_UniqueSelect = "Select * From C12T Where C12000 = {0}"; 
const string  c_UniqueSelectLock = "Select * From C12T with (UPDLOCK) Where C12000 = {0}"; 
// ------------- C# -------------
public static TBLMailNotificationLink[] GetTBLMailNotificationLinks ( string inSelect, UCSDBConnectOwner inUCSDBConnectOwner )
{
	// inSelect runs exactly as given, so it must select the C12 columns that SetRecord reads by
	// name; the overloads differ only in connection versus transaction and in the timeout passed
	// on.
	return ( doGetTBLMailNotificationLinks ( GetSQLCommand ( inSelect, inUCSDBConnectOwner ) ) );
}

public static TBLMailNotificationLink[] GetTBLMailNotificationLinks ( string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationLinks ( GetSQLCommand ( inSelect, inUCSDBConnectOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationLink[] GetTBLMailNotificationLinks ( string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	return ( doGetTBLMailNotificationLinks ( GetSQLCommand ( inSelect, inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationLink[] GetTBLMailNotificationLinks ( string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationLinks ( GetSQLCommand ( inSelect, inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

/// <summary>
/// The using blocks dispose both the command and the reader, even when a row fails to convert. The
/// rows keep the order the query returned them in.
/// </summary>
private static TBLMailNotificationLink[] doGetTBLMailNotificationLinks ( SqlCommand incmd  )
{
	List<TBLMailNotificationLink> outRows = new List<TBLMailNotificationLink> ( ) ; 
	using ( incmd )
	using ( SqlDataReader sqlReader = incmd.ExecuteReader ( ) ) {
		while ( sqlReader.Read ( ) ) {
			TBLMailNotificationLink outRow = new TBLMailNotificationLink ( sqlReader ) ;
			outRows.Add  ( outRow );
		}
	}
	// A query that matches nothing gives a zero-length array, never null.
	return ( outRows.ToArray ( ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLink (  UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBConnectOwner ) ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLink ( UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBConnectOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLink ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLink ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelect, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLinkWithLock (  UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelectLock, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner ) ) );
}

public static TBLMailNotificationLink GetTBLMailNotificationLinkWithLock ( UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout )
{
	return ( doGetTBLMailNotificationLink ( GetSQLCommand ( string.Format ( c_UniqueSelectLock, DBTableSQLBase.SetDBString( inPrimaryKey )), inUCSDBTransactionOwner, inCommandTimeout ) ) );
}

/// <summary>
/// Returns null when nothing matches. When several rows match, only the first is read and the rest
/// are ignored.
/// </summary>
private static TBLMailNotificationLink doGetTBLMailNotificationLink ( SqlCommand incmd )
{
	using ( incmd )
	using ( SqlDataReader sqlReader = incmd.ExecuteReader ( ) )
	{
		// HasRows is checked first so an empty result returns null without calling Read. The Read
		// check then covers a reader that still yields no row.
		if ( ! sqlReader.HasRows )		
			return ( null ) ; 
		if ( ! sqlReader.Read ( ) )		
			return ( null ) ; 
		return ( new TBLMailNotificationLink ( sqlReader ) ) ;
	}
}

public void Insert ( UCSDBTransactionOwner inUCSDBTransactionOwner )
{
	Insert ( inUCSDBTransactionOwner, CommandTimeout );
}

/// <summary>
/// The timeout-less overload passes the inherited CommandTimeout. An affected-row count other than
/// 1 becomes an exception, and the caller's transaction decides whether anything is kept.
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
/// Stamps CreateTime with the current UTC time as a side effect while building the SQL. CreateTime
/// is not reset if the insert then fails.
/// </summary>
private string InsertSQL ( )
{
	CreateTime				= UTCDateTime.NowDateTime ;
	// This writes into the existing UpdateTime object's DateTime rather than assigning a new
	// object, so a new row starts with UpdateTime equal to CreateTime.
	UpdateTime.DateTime	= CreateTime.DateTime ;

	return ( "insert into C12T (C12000,C12001,C12002,C12101,C12901,C12902,C12903) values ("
	+ DBTableSQLBase.SetDBString ( MailNotificationLinkID ) 
	+ "," + DBTableSQLBase.SetDBString ( MailNotificationID ) 
	+ "," + DBTableSQLBase.SetDBString ( UserID ) 
	+ "," + DBTableSQLBase.SetDBInt ( (int)MailDestination ) 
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
/// Optimistic concurrency check on C12903. Example: UpdateCount is 3 and inUpCount is 3, so the SQL
/// sets C12903=4 WHERE C12903=3. If another writer has already moved the row to 4, zero rows
/// change, the object goes back to 3 and the exception is thrown.
/// </summary>
public void Update ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout )
{
	int bakUpdateCount = UpdateCount ;
	// The backup is a fresh UTCDateTime built from the current value, because UpdateSQL replaces
	// UpdateTime with a new object before the command runs.
	UTCDateTime bakUpdateTime = new UTCDateTime ( UpdateTime.DateTime ) ;
	try
	{
		// UpdateSQL is evaluated before execution and has already incremented UpdateCount and set
		// UpdateTime by the time ExecuteNonQuery runs.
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
		// Also restores the fields when GetSQLCommand or ExecuteNonQuery throws. A bare throw
		// rethrows the original exception unchanged.
		UpdateCount = bakUpdateCount ;
		UpdateTime = bakUpdateTime ;
		throw ;
	}
}

/// <summary>
/// The new count is always the local UpdateCount plus one, even when inUpCount differs from it. The
/// WHERE clause uses inUpCount alone.
/// </summary>
private string UpdateSQL ( int inUpCount )
{
	UpdateCount++;
	UpdateTime = UTCDateTime.NowDateTime ;

	return ( "UPDATE C12T SET"
	+ " C12001=" + DBTableSQLBase.SetDBString ( MailNotificationID ) 
	+ ",C12002=" + DBTableSQLBase.SetDBString ( UserID ) 
	+ ",C12101=" + DBTableSQLBase.SetDBInt ( (int)MailDestination ) 
	+ ",C12901=" + DBTableSQLBase.SetDBUTCDateTime ( CreateTime ) 
	+ ",C12902=" + DBTableSQLBase.SetDBUTCDateTime ( UpdateTime ) 
	+ ",C12903=" + DBTableSQLBase.SetDBInt ( UpdateCount ) 
	+ " WHERE C12000 = " + DBTableSQLBase.SetDBString ( MailNotificationLinkID ) 
	+ " and   C12903 = " + DBTableSQLBase.SetDBInt(inUpCount) );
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
/// A row whose C12903 no longer equals inUpCount, or that is already gone, affects 0 rows and
/// causes an exception. The object's fields are left as they were.
/// </summary>
public void Delete ( UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout )
{
	using ( SqlCommand cmd = GetSQLCommand ( "Delete from C12T WHERE C12000 = " + DBTableSQLBase.SetDBString ( MailNotificationLinkID ) + " and C12903 = " + DBTableSQLBase.SetDBInt ( inUpCount ), inUCSDBTransactionOwner, inCommandTimeout ) )
	{
		int cnt	 = cmd.ExecuteNonQuery ( ) ;
		if ( cnt != 1 )
		{
			throw new SQLNonQueryException ( "Delete Error : UpCount=" + cnt.ToString ( ) ) ;			
		}
	}
}

/// <summary>
/// A new object gets a fresh GUID key and empty or initial values, ready for Insert.
/// </summary>
public TBLMailNotificationLink ( ) 
{
	ClearRecord ( ) ;
}

public TBLMailNotificationLink ( SqlDataReader inSqlReader )
{
	SetRecord ( inSqlReader );
}

private void ClearRecord ( )
{
	// The key is generated locally, so Insert can write C12000 directly without reading a value
	// back from the database.
	MailNotificationLinkID	= GUID.GetGUID ( ) ;
	MailNotificationID	= String.Empty ;
	UserID	= String.Empty ;
	MailDestination	= MailDestinationCode.To ;
	CreateTime	= UTCDateTime.InitialDateTime ;
	UpdateTime	= UTCDateTime.InitialDateTime ;
	UpdateCount	= 0;
}

/// <summary>
/// Column names must all be present in the reader. A missing column throws from the SqlDataReader
/// indexer.
/// </summary>
private void SetRecord ( SqlDataReader inSqlReader )
{
	MailNotificationLinkID	= DBSQLControl.GetDBString ( inSqlReader [ "C12000" ] );
	MailNotificationID	= DBSQLControl.GetDBString ( inSqlReader [ "C12001" ] );
	UserID	= DBSQLControl.GetDBString ( inSqlReader [ "C12002" ] );
	// C12101 is read as text and parsed, so a value that is not an integer string throws
	// FormatException.
	MailDestination	= (MailDestinationCode)int.Parse ( DBSQLControl.GetDBString ( inSqlReader [ "C12101" ] ) );
	CreateTime	= DBSQLControl.GetDBUTCDateTime(inSqlReader["C12901"]);
	UpdateTime	= DBSQLControl.GetDBUTCDateTime(inSqlReader["C12902"]);
	UpdateCount = DBSQLControl.GetDBInt(inSqlReader["C12903"]);
}

public string MailNotificationLinkID
{
	// Only ClearRecord and SetRecord assign the key. It is the value that Update and Delete match
	// on C12000.
	get; private set;	// PrimaryKey (C)
}

public string MailNotificationID
{
	get; set;
}

public string UserID
{
	get; set;
}

public MailDestinationCode MailDestination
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
	// Holds the C12903 value last read or written. Update and Delete use it as the default
	// expected count.
	get; private set;
}

	}
}
