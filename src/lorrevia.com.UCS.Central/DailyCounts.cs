/*
 * Groups one DailyCount for each of seventeen counter types, all for the same year and month. The
 * constructor builds every counter at once, so each starts with a zeroed array sized to that
 * month's days. Each counter has its own array, so changing one never touches another. The
 * properties have private setters, so the set of counters cannot be swapped out after
 * construction; only the contents of each Counts array can change. A counter type that has no
 * property here cannot be held by this class.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
//------------------------------------------------------------
public class DailyCounts
{
//------------------------------------------------------------
public DailyCounts(int inYYYY, int inMM)
{
	// Every counter gets the same year and month. A bad month throws from this first call, before
	// any other counter is created.
	Resource = new DailyCount(inYYYY, inMM, CounterTypeCode.Resource);
	// Each counter is tagged with its own CounterTypeCode, so a DailyCount taken from this set
	// still reports which type it holds.
	Process_Service = new DailyCount(inYYYY, inMM, CounterTypeCode.Process_Service);
	Log = new DailyCount(inYYYY, inMM, CounterTypeCode.Log);
	SendCommand = new DailyCount(inYYYY, inMM, CounterTypeCode.SendCommand);
	Custom0 = new DailyCount(inYYYY, inMM, CounterTypeCode.Custom0);
	Custom1 = new DailyCount(inYYYY, inMM, CounterTypeCode.Custom1);
	EndpointWatch = new DailyCount(inYYYY, inMM, CounterTypeCode.EndpointWatch);
	APIWatch = new DailyCount(inYYYY, inMM, CounterTypeCode.APIWatch);
	Notification = new DailyCount(inYYYY, inMM, CounterTypeCode.Notification);
	SendMail = new DailyCount(inYYYY, inMM, CounterTypeCode.SendMail);
	WebHook = new DailyCount(inYYYY, inMM, CounterTypeCode.WebHook);
	// The phone counters are kept separate by destination and by request kind, and each has its
	// own daily array.
	CallPhone_Japan = new DailyCount(inYYYY, inMM, CounterTypeCode.CallPhone_Japan);
	CallPhone_Other = new DailyCount(inYYYY, inMM, CounterTypeCode.CallPhone_Other);
	CallPhone_Request_Automatic = new DailyCount(inYYYY, inMM, CounterTypeCode.CallPhone_Request_Automatic);
	CallPhone_Request_Manual = new DailyCount(inYYYY, inMM, CounterTypeCode.CallPhone_Request_Manual);
	CallPhone_Request_NumberCheck = new DailyCount(inYYYY, inMM, CounterTypeCode.CallPhone_Request_NumberCheck);
	// Adding a counter type needs both a property and a line in this constructor; otherwise that
	// type is never created.
	AccessAPI = new DailyCount(inYYYY, inMM, CounterTypeCode.AccessAPI);
}

//------------------------------------------------------------
public DailyCount	Resource
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	Process_Service
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	Log
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	SendCommand
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	Custom0
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	Custom1
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	EndpointWatch
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	APIWatch
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	Notification
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	SendMail
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	WebHook
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	CallPhone_Japan
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	CallPhone_Other
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	CallPhone_Request_Automatic
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	CallPhone_Request_Manual
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	CallPhone_Request_NumberCheck
{
	get; private set;
}

//------------------------------------------------------------
public DailyCount	AccessAPI
{
	get; private set;
}

//============================================================
}
}
