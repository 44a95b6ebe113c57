namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Indexed list of strings
    /// </summary>
    public class StringTable
    {
        protected string[] m_Items;

        public StringTable(string[] inItems)
        {
            m_Items = inItems;
        }

        /// <summary>
        /// An item; an index past the end reads as an empty string
        /// </summary>
        public string this[int inIndex]
        {
            // Only the upper bound is checked. A negative index throws, and the setter throws past
            // the end.
            get { return inIndex >= m_Items.Length ? string.Empty : m_Items[inIndex]; }
            set { m_Items[inIndex] = value; }
        }

        public string[] Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// Every slot is filled with an empty string, never null, so a new table reads "" at any
        /// index.
        /// </summary>
        protected static string[] NewItems(int inCount)
        {
            string[] tmpItems = new string[inCount];
            for (int i = 0; i < inCount; i++)
            {
                tmpItems[i] = string.Empty;
            }
            return tmpItems;
        }
    }
}
