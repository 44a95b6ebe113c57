using System;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Exception whose message is meant for the user
    /// </summary>
    public class UserException : Exception
    {
        public UserException(string inMessage)
            : base(inMessage)
        {
        }

        /// <summary>
        /// Message of the exception and of its inner exceptions, with the stack trace
        /// </summary>
        public static string GetExceptionMessage(Exception inException)
        {
            StringBuilder tmpMessage = new StringBuilder();

            // Outermost first, one line per exception, as "FullName : Message".
            for (Exception tmpException = inException; tmpException != null; tmpException = tmpException.InnerException)
            {
                tmpMessage.Append(tmpException.GetType().FullName + " : " + tmpException.Message + Environment.NewLine);
            }
            // Only the outer exception's stack trace is added, and it is empty if that exception
            // was never thrown. inException must not be null.
            tmpMessage.Append(inException.StackTrace);

            return tmpMessage.ToString();
        }
    }
}
