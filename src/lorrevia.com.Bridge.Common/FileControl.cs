namespace lorrevia.com.Bridge.Common
{
    public static class FileControl
    {
        public enum SizeUnit
        {
            KB = 1,
        }

        /// <summary>
        /// A size in bytes in the given unit (1 KB = 1024 bytes)
        /// </summary>
        public static double GetFileUnitSize(long inSize, SizeUnit inSizeUnit)
        {
            // The unit's number is the power of 1024: 2048 bytes at KB is 2.0.
            return inSize / System.Math.Pow(1024, (int)inSizeUnit);
        }
    }
}
