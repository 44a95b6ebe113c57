/*
 * Merges two arrays, each sorted by the same comparison, into one sorted array. It walks both with
 * an index apiece and keeps an item only when it differs from the last item kept.
 */
using System;
using System.Collections.Generic;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Merges two sorted arrays into one sorted array without duplicates
    /// </summary>
    public class ArrayMerge<T>
    {
        private Comparison<T> m_Comparison;

        public ArrayMerge(Comparison<T> inComparison)
        {
            m_Comparison = inComparison;
        }

        public T[] Exec(T[] inX, T[] inY)
        {
            List<T> tmpList = new List<T>();
            int x = 0;
            int y = 0;
            while (x < inX.Length || y < inY.Length)
            {
                // An exhausted side forces the other side to be taken. On a tie both indexes
                // advance, so [1,3,3] and [2,3] give 1, 2, 3, and the second 3 is dropped as equal
                // to the last item kept.
                int tmpCompare = x >= inX.Length ? 1 : y >= inY.Length ? -1 : m_Comparison(inX[x], inY[y]);
                T tmpItem = tmpCompare <= 0 ? inX[x] : inY[y];
                if (tmpCompare <= 0) x++;
                if (tmpCompare >= 0) y++;
                if (tmpList.Count == 0 || m_Comparison(tmpList[tmpList.Count - 1], tmpItem) != 0)
                {
                    tmpList.Add(tmpItem);
                }
            }
            return tmpList.ToArray();
        }
    }
}
