using System;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// An INSERT, UPDATE or DELETE did not touch the number of rows it had to (optimistic lock lost, row missing)
    /// </summary>
    public class SQLNonQueryException : Exception
    {
        /// <summary>
        /// Derives straight from Exception, so catching UserException does not catch it.
        /// </summary>
        public SQLNonQueryException(string inMessage)
            : base(inMessage)
        {
        }
    }
}
