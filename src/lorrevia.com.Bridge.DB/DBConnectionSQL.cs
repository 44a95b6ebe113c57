using System.Data.SqlClient;

namespace lorrevia.com.Bridge.DB
{
    /// <summary>
    /// Connection strings of SQL Server (SQL authentication, pooled)
    /// </summary>
    public static class DBConnectionSQL
    {
        /// <summary>
        /// Data Source=&lt;address&gt;,&lt;port&gt;;Initial Catalog=..;User ID=..;Password=..;Application Name=..;Connect Timeout=..;Max Pool Size=..
        /// (no ",port" where the port is empty)
        /// </summary>
        public static string GetDBConnectString(string inAPPName, string inFQDN, string inPort, string inDBName, int inConnectionTimeoutSeconds, int inMaxPoolSize, string inDBUser, string inDBPassword)
        {
            SqlConnectionStringBuilder tmpBuilder = new SqlConnectionStringBuilder();
            // SQL Server's "host,port" form. With no port, the host text goes in as it is.
            tmpBuilder.DataSource = string.IsNullOrEmpty(inPort) ? inFQDN : inFQDN + "," + inPort;
            tmpBuilder.InitialCatalog = inDBName;
            tmpBuilder.UserID = inDBUser;
            tmpBuilder.Password = inDBPassword;
            tmpBuilder.ApplicationName = inAPPName;
            tmpBuilder.ConnectTimeout = inConnectionTimeoutSeconds;
            tmpBuilder.MaxPoolSize = inMaxPoolSize;
            // The builder quotes values holding ';' or quotes, so such a password stays one value.
            return tmpBuilder.ConnectionString;
        }
    }
}
