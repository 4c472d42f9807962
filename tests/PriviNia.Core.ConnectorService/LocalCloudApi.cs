/*
 * A throwaway HTTP server on a free loopback port plays the cloud API for connector tests, so a
 * job run can be driven and inspected without the real service. The constructor picks the port,
 * starts listening and spawns Serve, which hands each request to Answer on its own task. Answer
 * records "METHOD /path" in Requests, then picks a canned reply by path. Tests read that log back
 * through Statuses. The SignalR pieces add a server-sent event stream fed by CallClient and a log
 * of client invocations in HubInvocations.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace PriviNia.Tests.ConnectorService
{
    /// <summary>
    /// The cloud API calls of a job run, on 127.0.0.1: token, the queued jobs (all, or one by
    /// id), the system configuration, and the status signals, which it keeps in order; and the
    /// SignalR hub's negotiate, connect (server-sent events), start and send.
    /// </summary>
    public sealed class LocalCloudApi : IDisposable
    {
        /// <summary>
        /// The listener owns the only socket; closing it in Dispose ends both Serve and any open
        /// event stream, since both loop on IsListening.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Built once from the constructor's jobs and served as the same instance for every
        /// queued-jobs request.
        /// </summary>
        private readonly JArray _jobs;

        /// <summary>
        /// Holds one entry per handled request, as method plus absolute path without the query
        /// string, e.g. "GET /api/ServiceRunnerJobLogs/QueuedJobs".
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
        public string Root { get; }

        public LocalCloudApi(params JObject[] jobs)
        {
            // With no jobs given, the queued-jobs list is an empty JSON array.
            _jobs = new JArray(jobs);
            // Binding a TcpListener to port 0 makes the OS assign a free port. It is read and
            // released so the HttpListener prefix can reuse it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>A queued job of the organization "Acme" for the service, expiring at the given time.</summary>
        public static JObject Job(Guid jobId, string serviceName, DateTime expirationDateUtc) => new JObject
        {
            ["JobId"] = jobId,
            ["JobStatus"] = 5,
            ["ExpirationDateUtc"] = expirationDateUtc,
            ["ServiceConfiguration"] = new JObject
            {
                ["Id"] = 7,
                ["Configuration"] = "{\"TestString\":\"hello\"}",
                ["Service"] = new JObject { ["Id"] = 3, ["ServiceName"] = serviceName, ["SystemId"] = 1 },
                ["Organization"] = new JObject { ["Id"] = 2, ["OrganizationName"] = "Acme" }
            }
        };

        /// <summary>The statuses signalled for the job, in order.</summary>
        public int[] Statuses(Guid jobId) => Requests
            .Where(r => r.StartsWith($"PUT /api/ServiceRunnerJobLogs/ByJobId/{jobId}/SendStatusUpdate/"))
            .Select(r => int.Parse(r.Substring(r.LastIndexOf('/') + 1))).ToArray();

        /// <summary>
        /// Loops until the listener closes. GetContextAsync then throws and the task returns
        /// quietly rather than faulting.
        /// </summary>
        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }

                // Each request is answered on its own task, so the long-lived /signalr/connect
                // stream never blocks later requests.
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            // Recorded before the body is read or the route chosen, so even a request whose
            // handling fails still shows up in Requests.
            Requests.Enqueue(context.Request.HttpMethod + " " + path);
            // The whole body is read up front because only /signalr/send uses it, as a form of the
            // shape data=<url-encoded JSON>.
            var form = new StreamReader(context.Request.InputStream).ReadToEnd();

            // Unmatched paths, including the status-update PUTs, get an empty JSON object with
            // status 200.
            JToken body = new JObject();
            if (path == "/api/token")
                body = new JObject { ["access_token"] = "tok" };
            else if (path == "/api/ServiceRunnerJobLogs/QueuedJobs")
                body = _jobs;
            else if (path.StartsWith("/api/ServiceRunnerJobLogs/QueuedJobs/"))
                body = _jobs.First(j => path.EndsWith((string)j["JobId"]));
            else if (path == "/api/Systems/1/ConnectConfiguration")
                body = new JObject { ["Id"] = 1, ["Configuration"] = "{}" };
            else if (path == "/signalr/negotiate")
                body = new JObject
                {
                    ["Url"] = "/signalr", ["ConnectionToken"] = "token", ["ConnectionId"] = "connection", ["KeepAliveTimeout"] = null,
                    ["DisconnectTimeout"] = 30, ["TryWebSockets"] = false, ["ProtocolVersion"] = "2.1", ["TransportConnectTimeout"] = 5
                };
            else if (path == "/signalr/connect")
            {
                // The event stream writes its own headers and keeps the response open, so this
                // branch skips the JSON reply written below.
                StreamHubMessages(context.Response);
                return;
            }
            else if (path == "/signalr/start")
                body = new JObject { ["Response"] = "started" };
            else if (path == "/signalr/send")
            {
                // Strips the "data=" prefix and URL-decodes the rest to get the invocation object
                // that the SignalR client sent.
                var invocation = JObject.Parse(WebUtility.UrlDecode(form.Substring("data=".Length)));
                HubInvocations.Add(invocation);
                // Echoes the invocation's "I" so the client can match this reply to the call it
                // made.
                body = new JObject { ["I"] = invocation["I"] };
            }

            // Declaring ContentLength64 before writing means the body is sent unchunked, and Close
            // completes the response.
            var bytes = Encoding.UTF8.GetBytes(body.ToString());
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The hub methods that the SignalR client invoked ({ "H", "M", "A", "I" }).</summary>
        public BlockingCollection<JObject> HubInvocations { get; } = new BlockingCollection<JObject>();

        /// <summary>
        /// Queue of messages waiting to go down the open event stream. CallClient produces them and
        /// StreamHubMessages consumes them.
        /// </summary>
        private readonly BlockingCollection<JObject> _toClient = new BlockingCollection<JObject>();

        /// <summary>Calls a method of the connected SignalR client (SignalR 2, server-sent events).</summary>
        public void CallClient(string method, JToken argument) =>
            _toClient.Add(new JObject { ["C"] = "2", ["M"] = new JArray(new JObject { ["H"] = "ConnectorServiceHub", ["M"] = method, ["A"] = new JArray(argument) }) });

        /// <summary>
        /// Streams server-sent events: each Write frames one payload as "data: ...\n\n" and flushes
        /// so the client sees it at once. After the two opening messages it forwards queued client
        /// calls. A 200 ms take timeout lets the loop notice when the listener closes.
        /// </summary>
        private void StreamHubMessages(HttpListenerResponse response)
        {
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            void Write(string data)
            {
                var bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.OutputStream.Flush();
            }

            Write("initialized");
            Write("{\"C\":\"1\",\"S\":1,\"M\":[]}");
            while (_listener.IsListening)
            {
                if (_toClient.TryTake(out var message, 200))
                    Write(message.ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        /// <summary>
        /// Closing the listener makes IsListening false, which stops Serve's loop and any streaming
        /// loop within about 200 ms.
        /// </summary>
        public void Dispose()
        {
            _listener.Close();
        }
    }
}
