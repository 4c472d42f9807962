// Stand-in for the vendor's cloud SignalR hub (ConnectorServiceHub, ASP.NET SignalR 2, whose server
// packages are not served): speaks enough of the SignalR 2 protocol for the .NET client
// (Microsoft.AspNet.SignalR.Client) of the Connector Service and its Monitor. negotiate, then
// connect (and reconnect) over serverSentEvents, start, send (hub invocations and their results)
// and abort, all under signalr/. WebSockets is not offered and longPolling is refused.
//
// Hub methods that the client invokes: CallHome(serviceType, info), answered by the client method
// CallHomeReceived(serverTimeUtc); SystemCommandCompleted(requestId, result). The stand-in's own
// POST _stub/systemCommands { "OrganizationName", "ServiceType" (default ConnectorService),
// "SystemId", "SystemName", "CommandName", "CommandData", "TimeoutSeconds" (default 30) } sends
// ExecuteSystemCommand to the connected clients of that organization and answers with the first
// result ({ "RequestId", "Result" }), or 504 when none comes in time. Call homes and results are
// kept in the store's "callHomes" and "systemCommandResults".
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public class SignalRHub
    {
        private const string HubName = "ConnectorServiceHub";

        private class HubClient
        {
            public string ConnectionId { get; set; }
            public string Token { get; set; }
            public JObject Login { get; set; }
            public string ServiceType { get; set; }
            public string OrganizationName { get; set; }
            public BlockingCollection<JObject> Outbox { get; } = new BlockingCollection<JObject>();
            public HttpListenerResponse Stream { get; set; }
        }

        private readonly Store _store;
        private readonly ConcurrentDictionary<string, HubClient> _clients = new ConcurrentDictionary<string, HubClient>();
        private readonly ConcurrentDictionary<string, TaskCompletionSource<JToken>> _pendingCommands = new ConcurrentDictionary<string, TaskCompletionSource<JToken>>();
        private long _messageId;

        public SignalRHub(Store store)
        {
            _store = store;
        }

        public static bool Handles(ApiRequest request)
        {
            return request.Path.StartsWith("signalr/", StringComparison.OrdinalIgnoreCase) ||
                   request.Path.Equals("_stub/systemCommands", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Answers one hub request. Returns null when it has taken over the response (the event
        /// stream of connect and reconnect), which it then writes and closes itself.
        /// </summary>
        public ApiResponse Serve(ApiRequest request, HttpListenerResponse http)
        {
            if (request.Path.Equals("_stub/systemCommands", StringComparison.OrdinalIgnoreCase))
                return SendSystemCommand((JObject)request.Json);

            var action = request.Path.Substring("signalr/".Length).ToLowerInvariant();
            if (action == "negotiate")
                return Negotiate(request);

            if (!_clients.TryGetValue(request.Query["connectionToken"] ?? "", out var client))
                return ApiResponse.Error(400, "The connection token is not known.");

            switch (action)
            {
                case "connect":
                case "reconnect":
                    if (request.Query["transport"] != "serverSentEvents")
                        return ApiResponse.Error(400, "Only the serverSentEvents transport is available.");
                    ThreadPool.QueueUserWorkItem(_ => Stream(client, http, action == "connect"));
                    return null;
                case "start":
                    return ApiResponse.Ok(new JObject { ["Response"] = "started" });
                case "send":
                    return Invoke(client, JObject.Parse(request.Form["data"]));
                case "abort":
                    Drop(client);
                    return ApiResponse.Ok(null);
                default:
                    return ApiResponse.NotFound($"No SignalR action {action}.");
            }
        }

        private ApiResponse Negotiate(ApiRequest request)
        {
            if (request.Login == null)
                return ApiResponse.Error(401, "Authorization has been denied for this request.");

            var client = new HubClient
            {
                ConnectionId = Guid.NewGuid().ToString(),
                Token = Guid.NewGuid().ToString("N"),
                Login = request.Login,
                ServiceType = request.Query["serviceType"],
                OrganizationName = (string)request.Login["OrganizationName"] ?? request.Query["organizationName"]
            };
            _clients[client.Token] = client;

            return ApiResponse.Ok(new JObject
            {
                ["Url"] = "/signalr",
                ["ConnectionToken"] = client.Token,
                ["ConnectionId"] = client.ConnectionId,
                ["KeepAliveTimeout"] = null,
                ["DisconnectTimeout"] = 30.0,
                ["ConnectionTimeout"] = 110.0,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = request.Query["clientProtocol"] ?? "2.1",
                ["TransportConnectTimeout"] = 5.0,
                ["LongPollDelay"] = 0.0
            });
        }

        /// <summary>
        /// The client's event stream: "initialized", the init message (on connect), then each
        /// message of its outbox; an empty message every 10 seconds finds out when it has gone.
        /// </summary>
        private void Stream(HubClient client, HttpListenerResponse http, bool initialize)
        {
            try
            {
                http.StatusCode = 200;
                http.ContentType = "text/event-stream";
                http.SendChunked = true;
                Write(http, "initialized");
                if (initialize)
                    Write(http, new JObject { ["C"] = NextMessageId(), ["S"] = 1, ["M"] = new JArray() }.ToString(Formatting.None));
                client.Stream = http;
                Console.WriteLine($"SignalR: {client.ServiceType} of {client.OrganizationName} connected ({client.ConnectionId}).");

                while (_clients.ContainsKey(client.Token))
                {
                    Write(http, client.Outbox.TryTake(out var message, TimeSpan.FromSeconds(10))
                        ? new JObject { ["C"] = NextMessageId(), ["M"] = new JArray(message) }.ToString(Formatting.None)
                        : "{}");
                }
            }
            catch (Exception)
            {
                // The client went away.
            }

            // Because a dropped stream removes the client from the table, a later reconnect with
            // the same connection token gets the 400 for an unknown token; ASP.NET SignalR instead
            // accepts a reconnect within the DisconnectTimeout (30 seconds here). Messages written
            // to a stream that had already gone are not sent again, whereas SignalR replays them
            // from the message id the client sends on reconnect.
            Drop(client);
            try
            {
                http.Close();
            }
            catch (Exception)
            {
            }
        }

        private static void Write(HttpListenerResponse http, string data)
        {
            var bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
            http.OutputStream.Write(bytes, 0, bytes.Length);
            http.OutputStream.Flush();
        }

        private string NextMessageId()
        {
            return Interlocked.Increment(ref _messageId).ToString();
        }

        private void Drop(HubClient client)
        {
            if (_clients.TryRemove(client.Token, out _))
                Console.WriteLine($"SignalR: {client.ServiceType} of {client.OrganizationName} disconnected ({client.ConnectionId}).");
        }

        /// <summary>A hub method invoked by the client: { "H", "M", "A", "I" }; answered with { "I", "R" } or { "I", "E" }.</summary>
        private ApiResponse Invoke(HubClient client, JObject invocation)
        {
            var id = (string)invocation["I"];
            var arguments = invocation["A"] as JArray ?? new JArray();
            switch ((string)invocation["M"])
            {
                case "CallHome":
                    lock (_store)
                    {
                        var callHomes = _store.Collection("callHomes");
                        callHomes.OfType<JObject>().Where(c => Store.Same(c["ServiceType"], client.ServiceType) && Store.Same(c["LoginName"], (string)client.Login["Username"]))
                            .ToList().ForEach(c => c.Remove());
                        var info = arguments.Count > 1 && arguments[1] is JObject o ? (JObject)o.DeepClone() : new JObject();
                        info.Remove("Id");
                        info["ServiceType"] = arguments.Count > 0 ? arguments[0] : client.ServiceType;
                        info["LoginName"] = client.Login["Username"];
                        info["ReceivedUtc"] = DateTime.UtcNow;
                        _store.Add("callHomes", info);
                    }

                    client.Outbox.Add(ClientCall("CallHomeReceived", DateTime.UtcNow));
                    return ApiResponse.Ok(new JObject { ["I"] = id });

                case "SystemCommandCompleted":
                    var requestId = (string)arguments[0];
                    lock (_store)
                        _store.Add("systemCommandResults", new JObject { ["RequestId"] = requestId, ["ServiceType"] = client.ServiceType, ["Result"] = arguments[1] });
                    Console.WriteLine($"SignalR: result of system command {requestId} from {client.ServiceType}: {arguments[1].ToString(Formatting.None)}");
                    if (_pendingCommands.TryGetValue(requestId, out var pending))
                        pending.TrySetResult(arguments[1]);
                    return ApiResponse.Ok(new JObject { ["I"] = id });

                default:
                    return ApiResponse.Ok(new JObject { ["I"] = id, ["E"] = $"'{invocation["M"]}' method could not be resolved on hub '{HubName}'." });
            }
        }

        private static JObject ClientCall(string method, params object[] arguments)
        {
            return new JObject { ["H"] = HubName, ["M"] = method, ["A"] = JArray.FromObject(arguments) };
        }

        private ApiResponse SendSystemCommand(JObject body)
        {
            var serviceType = (string)body["ServiceType"] ?? "ConnectorService";
            var targets = _clients.Values.Where(c => c.Stream != null && string.Equals(c.ServiceType, serviceType, StringComparison.OrdinalIgnoreCase) &&
                                                     Store.Same(body["OrganizationName"], c.OrganizationName)).ToList();
            if (!targets.Any())
                return ApiResponse.NotFound($"No {serviceType} of {body["OrganizationName"]} is connected to the hub.");

            var requestId = ((string)body["RequestId"]) ?? Guid.NewGuid().ToString();
            var request = new JObject
            {
                ["RequestId"] = requestId,
                ["SystemId"] = body["SystemId"] ?? 0,
                ["SystemName"] = body["SystemName"],
                ["CommandName"] = body["CommandName"],
                ["CommandData"] = body["CommandData"] ?? new JObject()
            };

            var pending = _pendingCommands[requestId] = new TaskCompletionSource<JToken>();
            foreach (var target in targets)
                target.Outbox.Add(ClientCall("ExecuteSystemCommand", request));
            Console.WriteLine($"SignalR: system command {body["SystemName"]}/{body["CommandName"]} ({requestId}) sent to {targets.Count} {serviceType} client(s).");

            var answered = pending.Task.Wait(TimeSpan.FromSeconds((double?)body["TimeoutSeconds"] ?? 30));
            _pendingCommands.TryRemove(requestId, out _);
            return answered
                ? ApiResponse.Ok(new JObject { ["RequestId"] = requestId, ["Result"] = pending.Task.Result })
                : ApiResponse.Error(504, $"No result of system command {requestId} came back in time.");
        }
    }
}
