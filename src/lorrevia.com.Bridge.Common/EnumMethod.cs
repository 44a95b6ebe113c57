using System;

namespace lorrevia.com.Bridge.Common
{
    public static class EnumMethod
    {
        /// <summary>
        /// Enum member by name; false when the name is not a member
        /// </summary>
        public static bool TryParse<T>(string inValue, bool inIgnoreCase, out T outValue) where T : struct
        {
            int tmpNumber;
            // Numeric text is refused because Enum.TryParse accepts any number; numbers go through
            // TryParse_Number.
            if (inValue == null || int.TryParse(inValue, out tmpNumber) || !Enum.TryParse<T>(inValue, inIgnoreCase, out outValue))
            {
                outValue = default(T);
                return false;
            }
            // IsDefined refuses combined names such as "A, B" that Enum.TryParse accepts. On this
            // false, outValue keeps the parsed value.
            return Enum.IsDefined(typeof(T), outValue);
        }

        /// <summary>
        /// Enum member by its number; false when the number is not a member
        /// </summary>
        public static bool TryParse_Number<T>(string inValue, out T outValue) where T : struct
        {
            int tmpNumber;
            outValue = default(T);
            // IsDefined is given an int, so T must have int as its underlying type; other types
            // make it throw.
            if (!int.TryParse(inValue, out tmpNumber) || !Enum.IsDefined(typeof(T), tmpNumber))
            {
                return false;
            }
            outValue = (T)Enum.ToObject(typeof(T), tmpNumber);
            return true;
        }
    }
}
