using lorrevia.com.Bridge.Common;

namespace lorrevia.com.LB4.Common
{
    /// <summary>
    /// Additional members of an LB4 kicker address, written as a CSV of their encode strings
    /// </summary>
    public static class LB4_Additionals<T> where T : LB4_Additional, new()
    {
        /// <summary>
        /// Members of a CSV string (none for an empty string); throws UserException for an invalid member
        /// </summary>
        public static T[] GetMembers(string inEncodeString)
        {
            string[] tmpItems = new CSV(inEncodeString, CSV.StringStyle.Standard).Items;
            T[] tmpMembers = new T[tmpItems.Length];
            for (int i = 0; i < tmpItems.Length; i++)
            {
                tmpMembers[i] = new T();
                // Members are decoded in CSV order; the first invalid one throws, so a caller
                // never receives a partly filled array.
                tmpMembers[i].Decode(tmpItems[i]);
            }
            return tmpMembers;
        }
    }
}
