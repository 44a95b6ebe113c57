using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Central;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on a free loopback port with a fresh data folder and the
    /// schema db/UCSCentral.sql, and points the common DB settings at it; kills it on Dispose.
    /// DB tests join the collection "SqlServer"; no other test may touch UCSDBConnectCommon (its settings are read once).
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public const string DBUser = "ucs";
        public const string DBPassword = "ucs-pass";

        private readonly Process m_Process;
        private readonly string m_DataFolder;

        public SqlServerFixture()
        {
            string tmpRoot = FindRoot();
            string tmpDll = FindServerDll(tmpRoot);
            // A new temp data folder per run, so no database from an earlier run is reused.
            m_DataFolder = Path.Combine(Path.GetTempPath(), "ucs-sqlserver-" + Guid.NewGuid().ToString("N"));

            // Port 0 lets the server choose a free port, which it then prints on standard output.
            ProcessStartInfo tmpStart = new ProcessStartInfo("dotnet",
                "\"" + tmpDll + "\" --port 0 --data \"" + m_DataFolder + "\" --schema \"" + Path.Combine(tmpRoot, "db", "UCSCentral.sql") + "\"");
            tmpStart.UseShellExecute = false;
            tmpStart.RedirectStandardOutput = true;
            tmpStart.RedirectStandardError = true;
            m_Process = Process.Start(tmpStart);
            // Standard error is drained with an empty handler so a full pipe cannot block the
            // server.
            m_Process.ErrorDataReceived += (s, e) => { };
            m_Process.BeginErrorReadLine();

            // Must come before the ini writes, which carry the port.
            Port = WaitListening();

            // The common DB's host and port go into the Bridge file INICentralENV_AccessInfo falls back to:
            // UCSCentralENV.ini is read once per process (INICentralENV), and CentralSettingsTests asserts on its content.
            TestINI.Write("CommonDB_DTASTAR_INICENTRALENV.ini", "FQDN=127.0.0.1", "Port=" + Port, "DBName=UCSCommonTest",
                "DBUser=" + DBUser, "DBPassword=" + DBPassword, "CommandTimeoutSeconds=30");
            TestINI.Write("UCSCentralENV.ini", CentralSettingsTests.CentralENVLines);
        }

        /// <summary>
        /// The stand-in's port on 127.0.0.1
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// A unique code usable as owner code and DB name (a letter, then 32 hex digits)
        /// </summary>
        public static string NewCD(string inPrefix)
        {
            // Guid format "N" gives 32 hex digits; NewCD("D") gives "D" and 32 upper-case digits,
            // 33 characters in all.
            return inPrefix + Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        /// <summary>
        /// An owner whose owner DB is inDBName on the stand-in, inserted and committed in the common DB
        /// </summary>
        public TBLOwner InsertOwner(string inDBName, bool inIsSharedOwnerDB)
        {
            TBLOwner tmpOwner = new TBLOwner();
            tmpOwner.OwnerCD = NewCD("O");
            tmpOwner.OwnerName = "Owner " + tmpOwner.OwnerCD;
            tmpOwner.OwnerDB_FQDN = "127.0.0.1";
            tmpOwner.OwnerDB_Port = Port.ToString();
            tmpOwner.OwnerDB_DBName = inDBName;
            tmpOwner.OwnerDB_UserCD = DBUser;
            tmpOwner.OwnerDB_Password = DBPassword;
            tmpOwner.IsSharedOwnerDB = inIsSharedOwnerDB;
            // Inserted in its own transaction and committed before the owner is returned.
            using (UCSDBConnectCommon tmpConnect = new UCSDBConnectCommon(AppName))
            using (UCSDBTransactionCommon tmpTransaction = new UCSDBTransactionCommon(tmpConnect))
            {
                tmpOwner.Insert(tmpTransaction);
                tmpTransaction.Commit();
            }
            return tmpOwner;
        }

        public const string AppName = "UCS.Tests";

        public void Dispose()
        {
            try
            {
                // Kill is skipped if the server already exited; an InvalidOperationException from
                // a process that exits in between is ignored.
                if (!m_Process.HasExited)
                {
                    m_Process.Kill();
                    m_Process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            m_Process.Dispose();
            try
            {
                // IOException also covers a folder that is already gone, since
                // DirectoryNotFoundException derives from it.
                Directory.Delete(m_DataFolder, true);
            }
            catch (IOException)
            {
            }
        }

        private int WaitListening()
        {
            Thread tmpReader = null;
            int tmpPort = -1;
            // Reads standard output until the first "listening <port>" line; the port is taken
            // from the rest of that line.
            tmpReader = new Thread(() =>
            {
                string tmpLine;
                while ((tmpLine = m_Process.StandardOutput.ReadLine()) != null)
                {
                    if (tmpLine.StartsWith("listening ", StringComparison.Ordinal))
                    {
                        tmpPort = int.Parse(tmpLine.Substring("listening ".Length));
                        return;
                    }
                }
            });
            // A background thread, so a server that never prints cannot keep the test process
            // alive.
            tmpReader.IsBackground = true;
            tmpReader.Start();
            // No port within 60 seconds, or output ending without one, means the server did not
            // start.
            if (!tmpReader.Join(TimeSpan.FromSeconds(60)) || tmpPort < 0)
            {
                throw new InvalidOperationException("The SQL Server stand-in did not start.");
            }
            return tmpPort;
        }

        /// <summary>
        /// The folder holding UCS.csproj, above the test's base directory
        /// </summary>
        private static string FindRoot()
        {
            for (DirectoryInfo tmpFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); tmpFolder != null; tmpFolder = tmpFolder.Parent)
            {
                if (File.Exists(Path.Combine(tmpFolder.FullName, "UCS.csproj")))
                {
                    return tmpFolder.FullName;
                }
            }
            throw new InvalidOperationException("UCS.csproj not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// SqlServer.dll of the test's configuration (bin/&lt;Configuration&gt;/net48 gives the configuration)
        /// </summary>
        private static string FindServerDll(string inRoot)
        {
            // The base directory is bin/<Configuration>/net48, so its parent's name is the
            // configuration; the trailing separator is trimmed so Parent is not the net48 folder
            // itself.
            string tmpConfiguration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            // Falls back to Debug, then Release, when the server was built in another
            // configuration.
            foreach (string tmpCandidate in new string[] { tmpConfiguration, "Debug", "Release" })
            {
                string tmpDll = Path.Combine(inRoot, "stubs", "SqlServer", "bin", tmpCandidate, "net10.0", "SqlServer.dll");
                if (File.Exists(tmpDll))
                {
                    return tmpDll;
                }
            }
            throw new InvalidOperationException("stubs/SqlServer is not built");
        }
    }

    /// <summary>
    /// One server shared by all tests in "SqlServer"; xUnit does not run tests of one collection in
    /// parallel.
    /// </summary>
    [CollectionDefinition("SqlServer")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture>
    {
    }
}
