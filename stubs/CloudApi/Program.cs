// Stand-in for the vendor's cloud API: the partner API (api/...), the updater (Token,
// Download/...), the App Network (appnetwork/..., AppNetwork.cs) and its explorer (v1/..., v2/...),
// served from a JSON seed file, and the SignalR hub (signalr/..., SignalRHub.cs).
//
//   mono CloudApi.exe [--url http://127.0.0.1:5080/ | --port 5080] [--seed seed.json] [--record requests.jsonl]
//
// Prints "Listening on <url>" when ready and runs until the process is ended.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace CloudApi
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = ConfigurationManager.AppSettings["Url"] ?? "http://127.0.0.1:5080/";
            string seed = null;
            string record = null;

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i].TrimStart('-').ToLowerInvariant())
                {
                    case "url": url = value; i++; break;
                    case "port": url = $"http://127.0.0.1:{value}/"; i++; break;
                    case "seed": seed = value; i++; break;
                    case "record": record = value; i++; break;
                    default:
                        Console.Error.WriteLine($"Unknown argument '{args[i]}'. Usage: CloudApi.exe [--url URL | --port PORT] [--seed FILE] [--record FILE]");
                        return 2;
                }
            }

            if (!url.EndsWith("/"))
                url += "/";

            var store = seed == null ? new Store() : Store.Load(seed);
            var server = new ApiServer(url, store, new Recorder(record),
                seed == null ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(Path.GetFullPath(seed)));
            server.Start();
            Console.WriteLine("Listening on " + url);

            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
