/*
 * Holds the limits and price for a DTS extension plan and converts them to and from a CSV string.
 * Setting a standard plan type loads its price and limits from the INI central values. The None
 * type zeroes every field. A Custom plan keeps its own values and is the only one whose eight
 * fields are written to the CSV. For any other plan, only the type code is stored. The internal
 * constructor parses a stored string through the private EncodeString setter, which rejects a bad
 * type or a bad or negative custom field by throwing UserException.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
//============================================================
public class DTSExtensionInfo
{
//------------------------------------------------------------
public DTSExtensionInfo()
{
	// These defaults match what c_InitialCSVString "0" would give when parsed, because None is 0
	// and loads all zeros.
	m_ExtensionType = ExtensionTypeCode.None;
	m_Price = 0;
	m_MaximumUploadHostCount = 0;
	m_MaximumUploadCount = 0;
	m_MaximumUploadSizeGB = 0;
	m_MaximumDownloadHostCount = 0;
	m_MaximumDownloadCount = 0;
	m_MaximumDownloadSizeGB = 0;
}

//------------------------------------------------------------
internal DTSExtensionInfo(string inCSVString)
{
	// All parsing happens in the EncodeString setter, so a bad string throws here and no object is
	// returned.
	EncodeString = inCSVString;
}

//------------------------------------------------------------
private ExtensionTypeCode	m_ExtensionType;
private int	m_Price;
private int	m_MaximumUploadHostCount;
private int	m_MaximumUploadCount;
private int	m_MaximumUploadSizeGB;
private int	m_MaximumDownloadHostCount;
private int	m_MaximumDownloadCount;
private int	m_MaximumDownloadSizeGB;

//------------------------------------------------------------
public ExtensionTypeCode ExtensionType
{
	get {
		return m_ExtensionType;
	}
	set {
		m_ExtensionType = value;
		// Setting a standard type overwrites every price and limit field from config. Setting
		// Custom leaves the current values in place, because doLoadStandardPrice does nothing for
		// Custom.
		doLoadStandardPrice();
	}
}
//------------------------------------------------------------
public int	Price
{
	get {
		return m_Price;
	}
	set {
		m_Price = value;
	}
}
//------------------------------------------------------------
public int	MaximumUploadHostCount
{
	get {
		return m_MaximumUploadHostCount;
	}
	set {
		m_MaximumUploadHostCount = value;
	}
}
//------------------------------------------------------------
public int	MaximumUploadCount
{
	get {
		return m_MaximumUploadCount;
	}
	set {
		m_MaximumUploadCount = value;
	}
}
//------------------------------------------------------------
public int	MaximumUploadSizeGB
{
	get {
		return m_MaximumUploadSizeGB;
	}
	set {
		m_MaximumUploadSizeGB = value;
	}
}
//------------------------------------------------------------
public long MaximumUploadSize
{
	get {
		// The GB value is cast to long before multiplying, so large values cannot overflow int.
		// For example, 5 GB gives 5 × 1073741824 = 5368709120 bytes.
		return (((long)(this.MaximumUploadSizeGB)) * 1024L * 1024L * 1024L);
	}
}
//------------------------------------------------------------
public int	MaximumDownloadHostCount
{
	get {
		return m_MaximumDownloadHostCount;
	}
	set {
		m_MaximumDownloadHostCount = value;
	}
}
//------------------------------------------------------------
public int	MaximumDownloadCount
{
	get {
		return m_MaximumDownloadCount;
	}
	set {
		m_MaximumDownloadCount = value;
	}
}
//------------------------------------------------------------
public int	MaximumDownloadSizeGB
{
	get {
		return m_MaximumDownloadSizeGB;
	}
	set {
		m_MaximumDownloadSizeGB = value;
	}
}
//------------------------------------------------------------
public long MaximumDownloadSize
{
	get {
		return (((long)(this.MaximumDownloadSizeGB)) * 1024L * 1024L * 1024L);
	}
}
//------------------------------------------------------------
internal const string	c_InitialCSVString = "0";
//------------------------------------------------------------
internal string	EncodeString
{
	// A Custom plan gives 8 items starting with 9999. A standard plan gives only its code; Medium,
	// for example, encodes as "300". The limits of a standard plan are never stored, because they
	// are reloaded from config.
	get {
		if(m_ExtensionType == ExtensionTypeCode.Custom) {
			return new CSV(8) {
					[0] = ((int)m_ExtensionType).ToString(),
					[1] = m_Price.ToString(),
					[2] = m_MaximumUploadHostCount.ToString(),
					[3] = m_MaximumUploadCount.ToString(),
					[4] = m_MaximumUploadSizeGB.ToString(),
					[5] = m_MaximumDownloadHostCount.ToString(),
					[6] = m_MaximumDownloadCount.ToString(),
					[7] = m_MaximumDownloadSizeGB.ToString() }.Plain;
		} else {
			return new CSV(1) { [0] = ((int)m_ExtensionType).ToString() }.Plain;
		}
	}
	private set {
		var aCSV = new CSV(value, CSV.StringStyle.Standard);
		if(aCSV.Items.Length < 1) {
			throw new UserException("Invalid DTSExtensionInfo [ItemCount] : " + value);
		}
		// The first item must parse as an ExtensionTypeCode number; extra items after it are
		// ignored for non-Custom types.
		if(EnumMethod.TryParse_Number(aCSV[0], out m_ExtensionType) == false) {
			throw new UserException("Invalid DTSExtensionInfo [ExtensionType] : " + value);
		}
		if(m_ExtensionType == ExtensionTypeCode.Custom) {
			doSetCustom(value, aCSV);
		} else {
			doLoadStandardPrice();
		}
	}
}
//------------------------------------------------------------
private void doLoadStandardPrice()
{
	if(m_ExtensionType != ExtensionTypeCode.Custom) {
		if(m_ExtensionType == ExtensionTypeCode.None) {
			m_Price = 0;
			m_MaximumUploadHostCount = 0;
			m_MaximumUploadCount = 0;
			m_MaximumUploadSizeGB = 0;
			m_MaximumDownloadHostCount = 0;
			m_MaximumDownloadCount = 0;
			m_MaximumDownloadSizeGB = 0;
		} else {
			// Any type that is not None, Custom, Minimum, Small or Medium takes the Large settings
			// in the final else.
			var aValues = INICentralValues.INIInstance;
			INICentralValues_DTS_Extention_Price aDTSPrice;
			if(m_ExtensionType == ExtensionTypeCode.Minimum) {
				aDTSPrice = aValues.DTS_Extension_Price_Minimum;
			} else if(m_ExtensionType == ExtensionTypeCode.Small) {
				aDTSPrice = aValues.DTS_Extension_Price_Small;
			} else if(m_ExtensionType == ExtensionTypeCode.Medium) {
				aDTSPrice = aValues.DTS_Extension_Price_Medium;
			} else {
				aDTSPrice = aValues.DTS_Extension_Price_Large;
			}
			m_Price = aDTSPrice.Price;
			m_MaximumUploadHostCount = aDTSPrice.MaximumUploadHostCount;
			m_MaximumUploadCount = aDTSPrice.MaximumUploadCount;
			m_MaximumUploadSizeGB = aDTSPrice.MaximumUploadSizeGB;
			m_MaximumDownloadHostCount = aDTSPrice.MaximumDownloadHostCount;
			m_MaximumDownloadCount = aDTSPrice.MaximumDownloadCount;
			m_MaximumDownloadSizeGB = aDTSPrice.MaximumDownloadSizeGB;
		}
	}
}
//------------------------------------------------------------
private void doSetCustom(string inCSVString, CSV inCSV)
{
	// Custom needs all eight items. Fields are parsed in order straight into the members, so a
	// failure part way leaves the earlier fields set before the throw.
	if(inCSV.Items.Length < 8) {
		throw new UserException("Invalid DTSExtensionInfo [ItemCount] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[1], out m_Price) == false) {
		throw new UserException("Invalid DTSExtensionInfo [Price] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[2], out m_MaximumUploadHostCount) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumUploadHostCount] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[3], out m_MaximumUploadCount) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumUploadCount] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[4], out m_MaximumUploadSizeGB) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumUploadSizeGB] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[5], out m_MaximumDownloadHostCount) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumDownloadHostCount] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[6], out m_MaximumDownloadCount) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumDownloadCount] : " + inCSVString);
	}
	if(doIntTryParse(inCSV[7], out m_MaximumDownloadSizeGB) == false) {
		throw new UserException("Invalid DTSExtensionInfo [MaximumDownloadSizeGB] : " + inCSVString);
	}
}
//------------------------------------------------------------
private bool doIntTryParse(string inString, out int outInt)
{
	// Only whole numbers of zero or more pass: "-1" parses but is rejected by the next check,
	// while "abc" fails to parse at all.
	if(int.TryParse(inString, out outInt) == false) {
		return false;
	}
	if(outInt < 0) {
		return false;
	}
	return true;
}

//------------------------------------------------------------
public enum ExtensionTypeCode
{
	None = 0,
	/// <summary>
	/// The numeric values are what EncodeString writes and reads, so changing them breaks strings
	/// that are already stored.
	/// </summary>
	Minimum = 100,
	Small = 200,
	Medium = 300,
	Large = 400,
	Custom = 9999,
}

//============================================================
}
} // lorrevia.com.UCS.Central
