namespace lorrevia.com.LB4.Common
{
    /// <summary>
    /// One additional member of an LB4 kicker address, held as its encode string
    /// </summary>
    public abstract class LB4_Additional
    {
        public string EncodeString { get; private set; }

        /// <summary>
        /// Sets the member from its encode string; throws UserException when the string is not valid
        /// </summary>
        internal void Decode(string inEncodeString)
        {
            // A null string is checked as empty, so doCheck never receives null; if doCheck
            // throws, EncodeString keeps its earlier value.
            EncodeString = doCheck(inEncodeString ?? string.Empty);
        }

        /// <summary>
        /// The normalised encode string; throws UserException when the value is not valid
        /// </summary>
        protected abstract string doCheck(string inValue);
    }
}
