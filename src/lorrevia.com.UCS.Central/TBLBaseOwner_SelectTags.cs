/*
 * Adds a cached list of select tags to table owners. The tags are stored in one encoded string and
 * exposed as a sorted array. The array is parsed from the encoded string when first read. Any
 * change to the string drops that cached array. Matching and merging assume that both tag arrays
 * are sorted.
 */
using System;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
//============================================================
public abstract class TBLBaseOwner_SelectTags : TBLBaseOwner
{
//------------------------------------------------------------
protected TBLBaseOwner_SelectTags()
{
}

//------------------------------------------------------------
private String	m_SelectTag_DBString;
protected string SelectTag_DBString
{
	get {
		if(String.IsNullOrEmpty(m_SelectTag_DBString) == true) {
			return null;
		} else {
			return m_SelectTag_DBString;
		}
	}
	set {
		if(String.IsNullOrEmpty(value) == true) {
			m_SelectTag_DBString = null;
		} else {
			m_SelectTag_DBString = value;
		}
		// Clearing the cache here forces SelectTags to parse the string again on its next read.
		m_SelectTags = null;
	}
}

//------------------------------------------------------------
private	String[]	m_SelectTags;
public virtual String[] SelectTags
{
	get {
		if(m_SelectTags == null) {
			if(String.IsNullOrEmpty(SelectTag_DBString) == true) {
				m_SelectTags = new String[0];
			} else {
				m_SelectTags = new BSTRX(SelectTag_DBString, BSTRX.StringStyle.Standard).Items;
			}
		}
		return m_SelectTags;
	}
	set {
		if(value.Length == 0) {
			m_SelectTags = new String[0];
			SelectTag_DBString = null;
		} else {
			// The sort changes the caller's array in place. After the encoded string is set, the
			// cache is cleared, so the next read parses the string again.
			Array.Sort(value, ((String inX, String inY) => {
				return String.Compare(inX, inY, false);
			}));
			m_SelectTags = value;
			SelectTag_DBString = new BSTRX(SelectTags).Plain;
		}
	}
}

//------------------------------------------------------------
protected String SelectTag_EncodeString
{
	get {
		if(SelectTag_DBString == null) {
			return String.Empty;
		} else {
			return SelectTag_DBString;
		}
	}
	set {
		if(String.IsNullOrEmpty(value) == true) {
			SelectTag_DBString = null;
		} else {
			SelectTag_DBString = value;
		}
	}
}
//------------------------------------------------------------
public String SelectTag_CSVString
{
	get {
		return new CSV(SelectTags).Plain;
	}
	set {
		SelectTags = new CSV(value, CSV.StringStyle.Standard).Items;
	}
}


//------------------------------------------------------------
public Boolean UseSelectTags
{
	get {
		if(SelectTags.Length == 0) {
			return false;
		}
		return true;
	}
}

//------------------------------------------------------------
public Boolean MatchSelectTag(String[] inSelectTags)
{
	if(SelectTags.Length == 0) {
		return false;
	}
	if(inSelectTags.Length == 0) {
		return false;
	}
	int aElemX = 0;
	int aElemY = 0;
	while(true) {
		// This is a merge walk over two sorted arrays. For {"a","c"} against {"b","c"}: a<b moves
		// X on, c>b moves Y on, and c=c returns true.
		var aRes = SelectTags[aElemX].CompareTo(inSelectTags[aElemY]);
		if(aRes == 0) {
			return true;
		} else if(aRes < 0) {
			aElemX++;
			if(aElemX == SelectTags.Length) {
				break;
			}
		} else {
			aElemY++;
			if(aElemY == inSelectTags.Length) {
				break;
			}
		}
	}
	return false;
}

//------------------------------------------------------------
public string[] MergeSelectTags(string[] inSelectTags)
{
	if(SelectTags.Length == 0) {
		// When one side is empty, the other array itself is returned rather than a merged copy.
		return inSelectTags;
	} else if(inSelectTags.Length == 0) {
		return SelectTags;
	} else {
		var aMerge = new ArrayMerge<String>((String inX, String inY) => {
			return String.Compare(inX, inY, false);
		});
		return aMerge.Exec(SelectTags, inSelectTags);
	}
}

//============================================================
}
}
