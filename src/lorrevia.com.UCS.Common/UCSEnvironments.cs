/*
 * Supplies the fixed system code "UCS", which NTServiceBase uses for its log writer.
 */
namespace lorrevia.com.UCS.Common
{
    public static class UCSEnvironments
    {
        public static string SystemCD
        {
            get { return "UCS"; }
        }
    }
}
