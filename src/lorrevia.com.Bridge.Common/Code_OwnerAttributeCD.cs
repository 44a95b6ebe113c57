/*
 * Holds the default owner attribute code, the text "DEFAULT".
 */
namespace lorrevia.com.Bridge.Common
{
    public static class Code_OwnerAttributeCD
    {
        public const string Default_OwnerAttributeCD = "DEFAULT";
    }
}
