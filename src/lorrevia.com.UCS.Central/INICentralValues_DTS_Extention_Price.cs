/*
 * Turns one plan's comma-separated INI values into seven non-negative limits, taking each
 * position's coded default when its value is missing, non-numeric or negative.
 */
using System.Globalization;

namespace lorrevia.com.UCS.Central
{
    /// <summary>
    /// Price and limits of one DTS extension plan; a missing, non-numeric or negative value gives the coded default
    /// </summary>
    public class INICentralValues_DTS_Extention_Price
    {
        /// <summary>
        /// Position in inParams and inDefaults sets the property: 0 Price through 6
        /// MaximumDownloadSizeGB, so both arrays follow that order.
        /// </summary>
        internal INICentralValues_DTS_Extention_Price(string[] inParams, int[] inDefaults)
        {
            Price = doGetValue(inParams, inDefaults, 0);
            MaximumUploadHostCount = doGetValue(inParams, inDefaults, 1);
            MaximumUploadCount = doGetValue(inParams, inDefaults, 2);
            MaximumUploadSizeGB = doGetValue(inParams, inDefaults, 3);
            MaximumDownloadHostCount = doGetValue(inParams, inDefaults, 4);
            MaximumDownloadCount = doGetValue(inParams, inDefaults, 5);
            MaximumDownloadSizeGB = doGetValue(inParams, inDefaults, 6);
        }

        #region Property
        public int Price { get; private set; }

        public int MaximumUploadHostCount { get; private set; }

        public int MaximumUploadCount { get; private set; }

        public int MaximumUploadSizeGB { get; private set; }

        public int MaximumDownloadHostCount { get; private set; }

        public int MaximumDownloadCount { get; private set; }

        public int MaximumDownloadSizeGB { get; private set; }
        #endregion

        private static int doGetValue(string[] inParams, int[] inDefaults, int inIndex)
        {
            int tmpValue;
            // For example, with the Small defaults, params {"2000","-1"} give Price 2000,
            // MaximumUploadHostCount 3 (negative) and the five later defaults (past the array's
            // end); invariant culture parses the text the same on every machine.
            if (inIndex < inParams.Length && int.TryParse(inParams[inIndex], NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpValue) && tmpValue >= 0)
            {
                return tmpValue;
            }
            return inDefaults[inIndex];
        }
    }
}
