using System.Net;
using System.Net.Sockets;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// IP addresses of hosts to connect to
    /// </summary>
    public static class IPEnvironments
    {
        /// <summary>
        /// The IPv4 address to connect to for a host name (an IP address stays as it is;
        /// a name without an IPv4 address is given back for the client to resolve)
        /// </summary>
        public static string GetIPAddr4Access(string inFQDN)
        {
            IPAddress tmpAddress;
            if (IPAddress.TryParse(inFQDN, out tmpAddress))
            {
                return inFQDN;
            }

            // An unresolvable name throws SocketException. Otherwise the first IPv4 address in the
            // returned order is used.
            foreach (IPAddress tmpHostAddress in Dns.GetHostAddresses(inFQDN))
            {
                if (tmpHostAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return tmpHostAddress.ToString();
                }
            }
            // A name with only IPv6 addresses is returned unchanged.
            return inFQDN;
        }
    }
}
