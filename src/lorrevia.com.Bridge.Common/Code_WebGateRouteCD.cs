/*
 * Holds the default WebGate route code, the text "DEFAULT".
 */
namespace lorrevia.com.Bridge.Common
{
    public static class Code_WebGateRouteCD
    {
        public const string Default_WebGateRouteCD = "DEFAULT";
    }
}
