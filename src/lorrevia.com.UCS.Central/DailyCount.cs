/*
 * Holds one counter type's per-day counts for a single month, with one slot per calendar day. It
 * also keeps a running total that is computed the first time it is read.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
//------------------------------------------------------------
public class DailyCount
{
//------------------------------------------------------------
public DailyCount(int inYYYY, int inMM, CounterTypeCode inCounterType)
{
	YYYY = inYYYY;
	MM = inMM;
	CounterType = inCounterType;
	// The array length follows the real calendar: February 2024 gets 29 slots and April gets 30. A
	// month outside 1 to 12 makes DateTime.DaysInMonth throw.
	Counts = new int[DateTime.DaysInMonth(YYYY, MM)];
	for(int x = 0; x < Counts.Length; x++) {
		Counts[x] = 0;
	}
}

//------------------------------------------------------------
public int YYYY
{
	get; private set;
}

//------------------------------------------------------------
public int MM
{
	get; private set;
}

//------------------------------------------------------------
public CounterTypeCode CounterType
{
	get; private set;
}

//------------------------------------------------------------
private int?	m_TotalCount;

//------------------------------------------------------------
public int TotalCount
{
	get {
		// The total is cached after the first read. Later changes to Counts, or to its elements,
		// do not show in TotalCount.
		if(!m_TotalCount.HasValue) {
			int aTotal = 0;
			foreach(int aElem in Counts) {
				aTotal += aElem;
			}
			m_TotalCount = aTotal;
		}
		return m_TotalCount.Value;
	}
}

//------------------------------------------------------------
public int[] Counts
{
	get; set;
}

//============================================================
}
} // lorrevia.com.UCS.Central
