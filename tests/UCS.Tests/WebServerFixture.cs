using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using lorrevia.com.UCS.Common;
using Xunit;

namespace UCS.Tests
{
    /// <summary>
    /// Runs the UCS web server stand-in (stubs/UCSWebServer, built beside the tests) on a free loopback port
    /// with an agent account and a domain-manager account; stops it on Dispose
    /// </summary>
    public class WebServerFixture : IDisposable
    {
        public const string Collection = "UCSWebServer";
        public const string OwnerCD = "OWNER01";
        public const string NodeID = "NODE01";
        public const string AgentPassword = "AgentSecret01";
        public const string ManagerID = "UCSMANAGER";
        public const string ManagerSecret = "ManagerSecret01";

        private Process m_Process;
        private StringBuilder m_Errors = new StringBuilder();

        /// <summary>Starts the stand-in with the two accounts ("ACCESSID=SECRET") and waits until it listens</summary>
        public WebServerFixture()
        {
            Port = GetFreePort();
            string tmpRoot = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder to the one holding UCS.csproj; TrimEnd drops a
            // trailing separator so GetDirectoryName yields the parent, not the same folder.
            while (!File.Exists(Path.Combine(tmpRoot, "UCS.csproj")))
            {
                tmpRoot = Path.GetDirectoryName(tmpRoot.TrimEnd(Path.DirectorySeparatorChar));
            }
            string tmpConfiguration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            string tmpDll = Path.Combine(tmpRoot, "stubs", "UCSWebServer", "bin", tmpConfiguration, "net10.0", "UCSWebServer.dll");

            StringBuilder tmpArguments = new StringBuilder("\"" + tmpDll + "\" --port " + Port.ToString());
            foreach (string tmpAccount in new[] { OwnerCD + "\\#agent=" + AgentPassword, ManagerID + "=" + ManagerSecret })
            {
                tmpArguments.Append(" --account \"" + tmpAccount + "\"");
            }

            ProcessStartInfo tmpStartInfo = new ProcessStartInfo("dotnet", tmpArguments.ToString())
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            m_Process = Process.Start(tmpStartInfo);
            // Stderr lines arrive on another thread, so appends are locked; they are read only for
            // the startup failure message.
            m_Process.ErrorDataReceived += (sender, e) => { lock (m_Errors) { m_Errors.AppendLine(e.Data); } };
            m_Process.BeginErrorReadLine();

            // A 60-second timeout, a null line (output closed because the process ended) or any
            // text not starting with "listening" counts as a failed start.
            Task<string> tmpLine = m_Process.StandardOutput.ReadLineAsync();
            if (!tmpLine.Wait(TimeSpan.FromSeconds(60)) || tmpLine.Result == null || !tmpLine.Result.StartsWith("listening"))
            {
                // The constructor is about to throw, so nothing else can dispose this object; the
                // process is killed here rather than left running.
                Dispose();
                throw new InvalidOperationException("UCSWebServer did not start: " + tmpDll + Environment.NewLine + m_Errors.ToString());
            }
        }

        /// <summary>Loopback port the stand-in listens on</summary>
        public int Port { get; private set; }

        /// <summary>
        /// Writes the agent's INI file for this server (owner OWNER01, node NODE01, the agent password) and reloads INIAgentENV
        /// </summary>
        public void WriteAgentENV(bool inAgentNotInstall, bool inUseIntelligence)
        {
            TestINI.Write("UCSAgentENV.ini", "OwnerCD=" + OwnerCD, "NodeID=" + NodeID, "WebServicePassword=" + AgentPassword,
                "WebGate_FQDN=127.0.0.1", "WebGate_Port=" + Port.ToString(),
                "AgentNotInstall=" + inAgentNotInstall.ToString(), "UseIntelligence=" + inUseIntelligence.ToString());
            INIAgentENV.Reload();
        }

        public static int GetFreePort()
        {
            // Port 0 lets the OS choose a free loopback port; the listener stops at once so the
            // server can bind it.
            TcpListener tmpListener = new TcpListener(IPAddress.Loopback, 0);
            tmpListener.Start();
            int tmpPort = ((IPEndPoint)tmpListener.LocalEndpoint).Port;
            tmpListener.Stop();
            return tmpPort;
        }

        public void Dispose()
        {
            // Dispose runs from a failed constructor and from xUnit; m_Process is nulled at the
            // end, so a second call returns here.
            if (m_Process == null)
            {
                return;
            }
            try
            {
                if (!m_Process.HasExited)
                {
                    // Kill throws InvalidOperationException if the process exits after the
                    // HasExited check; the catch below swallows it, and WaitForExit allows up to
                    // 10 seconds.
                    m_Process.Kill();
                    m_Process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            m_Process.Dispose();
            m_Process = null;
        }
    }

    /// <summary>
    /// Binds the collection name to this fixture so xUnit creates a single WebServerFixture shared
    /// by all classes in the collection.
    /// </summary>
    [CollectionDefinition(WebServerFixture.Collection)]
    public class WebServerCollection : ICollectionFixture<WebServerFixture>
    {
    }
}
