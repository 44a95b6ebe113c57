/*
 * Static settings read from BRGRestClient.ini in the INI folder given by BRGEnvironments for the
 * bridge system code. The static constructor loads them on first use, and Reload reads the file
 * again.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.Rest
{
    public class INIRestClient
    {
        private const string c_FileName = "BRGRestClient.ini";
        private const string c_ClientTimeoutMilliseconds = "ClientTimeoutMilliseconds";


        public static INIFile INIFile { get; private set; }

        public static int ClientTimeoutMilliseconds { get; private set; }


        //----------------------------------------------------------------------------------
        static INIRestClient()
        {
            Reload();
        }

        //----------------------------------------------------------------------------------
        public static void Reload()
        {
            var lBRGEnvironments = new BRGEnvironments(BRGEnvironments.BridgeSystemCD);
            INIFile = new INIFile(lBRGEnvironments.INIFileFolderPath, c_FileName, false);

            //コンフィグファイルの情報を読み取る。(見つからない場合は既定値)
            ClientTimeoutMilliseconds = INIFile[c_ClientTimeoutMilliseconds].GetIntSingleValue(60 * 1000);
        }
    }
}
