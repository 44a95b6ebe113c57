/*
 * Gives Central code one place to convert database values, with each method passing straight to
 * the Bridge DB layer. The Get methods turn a raw field object into a .NET type through
 * DBSQLControl. The Set methods turn a .NET value into the string form that DBTableSQLBase puts
 * into SQL text. Only SetDBString_Null adds a step of its own: it maps the empty string to null
 * first. Any change to conversion or null handling belongs in the Bridge classes; this class only
 * forwards the call.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.UCS.Central
{
//------------------------------------------------------------
public class DBControl
{
//------------------------------------------------------------
public DBControl()
{
}

//------------------------------------------------------------
public static String GetDBString(object inField)
{
	// The field is passed through as is; how DBNull or a wrong type is handled is up to
	// DBSQLControl.
	return DBSQLControl.GetDBString(inField);
}
//------------------------------------------------------------
public static String GetDBString_Null(object inField, string inDefaultValue)
{
	// The _Null readers take the value the caller wants back when the field holds no value.
	return DBSQLControl.GetDBString_Null(inField, inDefaultValue);
}
//------------------------------------------------------------
public static byte[] GetDBBinary(object inField)
{
	return DBSQLControl.GetDBBinary(inField);
}
//------------------------------------------------------------
public static string GetDBBase64Extension(object inField)
{
	// This reader pairs with SetDBBase64Extension, so a column written by one is read back by the
	// other.
	return DBSQLControl.GetDBBase64ExtensionString(inField);
}
//------------------------------------------------------------
public static Boolean GetDBBool(object inField)
{
	// The bool reader forwards to the string-based bool conversion, which matches SetDBBool
	// writing through SetDBBoolString.
	return DBSQLControl.GetDBBoolString(inField);
}
//------------------------------------------------------------
public static int GetDBInt(object inField)
{
	return DBSQLControl.GetDBInt(inField);
}
//------------------------------------------------------------
public static int GetDBInt_Null(object inField, int inDefaultValue)
{
	return DBSQLControl.GetDBInt_Null(inField, inDefaultValue);
}
//------------------------------------------------------------
public static long GetDBLong(object inField)
{
	return DBSQLControl.GetDBLong(inField);
}
//------------------------------------------------------------
public static decimal GetDBDecimal(object inField)
{
	return DBSQLControl.GetDBDecimal(inField);
}
//------------------------------------------------------------
public static uint GetDBUint(object inField)
{
	return DBSQLControl.GetDBUint(inField);
}
//------------------------------------------------------------
public static ulong GetDBUlong(object inField)
{
	return DBSQLControl.GetDBUlong(inField);
}
//------------------------------------------------------------
public static float GetDBSingle(object inField)
{
	return DBSQLControl.GetDBSingle(inField);
}
//------------------------------------------------------------
public static Double GetDBDouble(object inField)
{
	return DBSQLControl.GetDBDouble(inField);
}
//------------------------------------------------------------
public static UTCDateTime GetDBUTCDateTime(object inField)
{
	return DBSQLControl.GetDBUTCDateTime(inField);
}
//------------------------------------------------------------
public static UTCDateTime GetDBUTCDateTime_Null(object inField)
{
	// Two overloads exist: one leaves the empty case to DBSQLControl, and the other passes a
	// default string for that case.
	return DBSQLControl.GetDBUTCDateTime_Null(inField);
}
//------------------------------------------------------------
public static UTCDateTime GetDBUTCDateTime_Null(object inField, string inDefaultString)
{
	return DBSQLControl.GetDBUTCDateTime_Null(inField, inDefaultString);
}



//------------------------------------------------------------
public static String SetDBString(string inString)
{
	// Each Set method returns text for building SQL, not a parameter object, so its output must go
	// into the statement exactly as returned.
	return DBTableSQLBase.SetDBString(inString);
}
//------------------------------------------------------------
public static String SetDBString_Null(string inString)
{
	// Both null and "" take the null branch, so an empty string can never be stored as an empty
	// string through this method. For example, SetDBString_Null("") and SetDBString_Null(null)
	// give the same result.
	if(string.IsNullOrEmpty(inString) == true) {
		return DBTableSQLBase.SetDBString_Null(null);
	} else {
		return DBTableSQLBase.SetDBString(inString);
	}
}
//------------------------------------------------------------
public static string SetDBBase64Extension(string inString)
{
	return DBTableSQLBase.SetDBBase64ExtensionString(inString);
}
//------------------------------------------------------------
public static string SetDBBase64ExtensionSortString(string inString)
{
	// Apart from SetDBBase64Extension, there is a separate sort-string form; which of the two a
	// column uses has to match how it is queried or ordered.
	return DBTableSQLBase.SetDBBase64ExtensionSortString(inString);
}
//------------------------------------------------------------
public static string SetDBBinary(byte[] inBinary)
{
	return DBTableSQLBase.SetDBBinary(inBinary);
}
//------------------------------------------------------------
public static String SetDBBool(bool inBool)
{
	return DBTableSQLBase.SetDBBoolString(inBool);
}
//------------------------------------------------------------
public static String SetDBInt(int inInt)
{
	return DBTableSQLBase.SetDBInt(inInt);
}
//------------------------------------------------------------
public static String SetDBLong(long inLong)
{
	return DBTableSQLBase.SetDBLong(inLong);
}
//------------------------------------------------------------
public static String SetDBDecimal(decimal inDecimal)
{
	return DBTableSQLBase.SetDBDecimal(inDecimal);
}
//------------------------------------------------------------
public static String SetDBUint(uint inUint)
{
	return DBTableSQLBase.SetDBUint(inUint);
}
//------------------------------------------------------------
public static String SetDBUlong(ulong inUlong)
{
	return DBTableSQLBase.SetDBUlong(inUlong);
}
//------------------------------------------------------------
public static String SetDBSingle(float inSingle)
{
	return DBTableSQLBase.SetDBSingle(inSingle);
}
//------------------------------------------------------------
public static String SetDBDouble(double inDouble)
{
	return DBTableSQLBase.SetDBDouble(inDouble);
}
//------------------------------------------------------------
public static String SetDBUTCDateTime(UTCDateTime inUTCDateTime)
{
	return DBTableSQLBase.SetDBUTCDateTime(inUTCDateTime);
}
//------------------------------------------------------------
public static String SetDBUTCDateTime_Null(UTCDateTime inUTCDateTime)
{
	// The null handling is left to DBTableSQLBase; unlike SetDBString_Null, this wrapper does no
	// check of its own.
	return DBTableSQLBase.SetDBUTCDateTime_Null(inUTCDateTime);
}

//------------------------------------------------------------
public static string LikeSQL_DOS(string inValue)
{
	// The value is handed on without change; any escaping for use in a LIKE pattern happens in
	// DBTableSQLBase.
	return DBTableSQLBase.LikeSQL_DOS(inValue);
}
//------------------------------------------------------------
}
}
