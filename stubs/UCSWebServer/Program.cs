// Stand-in for the UCS web server (not the real product): an in-memory REST store on 127.0.0.1 that checks the x-abm-auth signature. For the UCS libraries' tests and example only.
// Program: reads --port N and --account ACCESSID=SECRET, starts the listener, prints "listening <port>", and runs until killed.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace UCSWebServer
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = 0;
            var accounts = new Dictionary<string, string>(StringComparer.Ordinal);

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : string.Empty;
                if (args[i] == "--port" && int.TryParse(value, out port) && port > 0 && port < 65536)
                {
                    i++;
                }
                else if (args[i] == "--account" && value.IndexOf('=') > 0)
                {
                    // The access id ends at the first '=' (a secret may itself contain '=').
                    int eq = value.IndexOf('=');
                    accounts[value.Substring(0, eq)] = value.Substring(eq + 1);
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: UCSWebServer --port N [--account ACCESSID=SECRET]...");
                    return 2;
                }
            }

            if (port == 0)
            {
                Console.Error.WriteLine("usage: UCSWebServer --port N [--account ACCESSID=SECRET]...");
                return 2;
            }

            var handler = new RequestHandler(new JsonStore(), new SignatureChecker(accounts));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening " + port);
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() => handler.Handle(context));
            }
        }
    }
}
