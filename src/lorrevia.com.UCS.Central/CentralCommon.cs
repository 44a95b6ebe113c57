/*
 * Validates a user tag string or array against the configured maximum tag count and turns the
 * validator's exceptions into a result code. Each overload hands the input to
 * JsonCheckCommon.CheckUserTags with Node_Tag_MaximumCount and returns OK with the checked tags. A
 * failure returns one of three error codes with an empty tag array.
 */
using lorrevia.com.LB4.Json;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Central
{
//============================================================
public class CentralCommon
{
//------------------------------------------------------------
public CentralCommon()
{
}

//------------------------------------------------------------
public static CheckTagResultCode CheckTags(string inCSVString)
{
	// The checked tags are discarded, so this overload reports only whether the string passes.
	string[] aOut;
	return CheckTags(inCSVString, out aOut);
}
//------------------------------------------------------------
public static CheckTagResultCode CheckTags(string inCSVString, out string[] outTags)
{
	// The limit is read from the shared INI settings on every call, so a changed setting applies
	// to the next check.
	var aUCSConfig = INISystemValues.INIInstance;
	try {
		outTags = JsonCheckCommon.CheckUserTags(inCSVString, aUCSConfig.Node_Tag_MaximumCount);
		return CheckTagResultCode.OK;
	} catch(JsonCheckException aExc) {
		// Too many tags gives MaximumError and duplicates give Deplicate; any other
		// JsonCheckException reason falls through to TagError.
		if(aExc.Reason == JsonCheckException.ReasonEnum.Tags_MaximumCount) {
			outTags = new string[] {};
			return CheckTagResultCode.MaximumError;
		}
		if(aExc.Reason == JsonCheckException.ReasonEnum.Tags_Duplicate) {
			outTags = new string[] {};
			return CheckTagResultCode.Deplicate;
		}
		outTags = new string[] {};
		return CheckTagResultCode.TagError;
	} catch {
		// Exceptions other than JsonCheckException are rethrown unchanged, and outTags is never
		// assigned on that path.
		throw;
	}
}
//------------------------------------------------------------
public static CheckTagResultCode CheckTags(string[] inTags, out string[] outTags)
{
	var aUCSConfig = INISystemValues.INIInstance;

	try {
		outTags = JsonCheckCommon.CheckUserTags(inTags, aUCSConfig.Node_Tag_MaximumCount);
		return CheckTagResultCode.OK;
	} catch(JsonCheckException aExc) {
		if(aExc.Reason == JsonCheckException.ReasonEnum.Tags_MaximumCount) {
			outTags = new string[] {};
			return CheckTagResultCode.MaximumError;
		}
		if(aExc.Reason == JsonCheckException.ReasonEnum.Tags_Duplicate) {
			outTags = new string[] {};
			return CheckTagResultCode.Deplicate;
		}
		outTags = new string[] {};
		return CheckTagResultCode.TagError;
	} catch {
		throw;
	}
}

//============================================================
public enum CheckTagResultCode
{
// OK :: この値は、Binding が動く前の初期値がデフォルトなので、
// OK は値 0 を使ってはならない。
// あえて 0 は禁止とはしていないので、値 0 をセットした場合、
// 正しく表示されないので注意すること。

	OK = 100,
	TagError = 200,
	Deplicate = 300,
	MaximumError = 400
}

//============================================================
}
} // lorrevia.com.UCS.Central
