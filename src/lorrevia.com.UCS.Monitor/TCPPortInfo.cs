/*
 * Holds a TCP host name and port as one string and back: EncodeString puts host and port in a
 * two-slot BSTRX as Base64Extension, and the string constructor reads slot 0 as host and slot 1 as
 * port.
 */
using System.Globalization;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// A TCP endpoint (host name and port); EncodeString packs it and the constructor reads it back
    /// </summary>
    public class TCPPortInfo
    {
        public TCPPortInfo()
        {
            HostName = string.Empty;
            Port = 0;
        }

        public TCPPortInfo(string inEncodeString)
        {
            BSTRX tmpBSTRX = new BSTRX(inEncodeString, BSTRX.StringStyle.Base64Extension);
            HostName = tmpBSTRX[0];
            // Invariant culture matches EncodeString, so a round trip returns the same port; a
            // non-integer slot makes int.Parse throw.
            Port = int.Parse(tmpBSTRX[1], CultureInfo.InvariantCulture);
        }

        public string HostName { get; set; }

        public int Port { get; set; }

        public string EncodeString
        {
            get
            {
                BSTRX tmpBSTRX = new BSTRX(2);
                tmpBSTRX[0] = HostName;
                tmpBSTRX[1] = Port.ToString(CultureInfo.InvariantCulture);
                return tmpBSTRX.Base64Extension;
            }
        }
    }
}
