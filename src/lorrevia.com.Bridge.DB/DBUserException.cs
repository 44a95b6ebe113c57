using System;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// A database request the caller may not make (for example, another owner on a connection that is not shared)
    /// </summary>
    public class DBUserException : Exception
    {
        /// <summary>
        /// Derives straight from Exception, so catching UserException does not catch it.
        /// </summary>
        public DBUserException(string inMessage)
            : base(inMessage)
        {
        }
    }
}
