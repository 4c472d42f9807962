// Stand-in for the vendor's cloud API: the HTTP side. Listens with HttpListener, turns each
// request into an ApiRequest, finds the first route of the table (verb, path pattern) that
// matches, answers with its ApiResponse and records the exchange. Unknown routes answer 404. The
// SignalR hub's requests (signalr/...) go to SignalRHub.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public class ApiRequest
    {
        public string Method { get; set; }
        public Uri Url { get; set; }
        public NameValueCollection Headers { get; set; }
        /// <summary>Without leading or trailing slashes, repeated slashes collapsed, unescaped.</summary>
        public string Path { get; set; }
        /// <summary>The path as sent, which the routes match, so that a route value may hold an escaped slash.</summary>
        public string EscapedPath { get; set; }
        public NameValueCollection Query { get; set; }
        public string ContentType { get; set; }
        public byte[] Body { get; set; }
        public string Token { get; set; }
        public JObject Login { get; set; }
        public Match Route { get; set; }

        public string this[string routeValue] => Uri.UnescapeDataString(Route.Groups[routeValue].Value);

        public JToken Json
        {
            get
            {
                if (Body.Length == 0)
                    return null;
                try
                {
                    return JToken.Parse(Encoding.UTF8.GetString(Body));
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        public NameValueCollection Form => HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Body));

        public List<Part> Files => Multipart.Read(ContentType, Body);
    }

    public class ApiResponse
    {
        public int Status { get; set; } = 200;
        public JToken Json { get; set; }
        public byte[] Bytes { get; set; }
        public string ContentType { get; set; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public static ApiResponse Ok(JToken json) => new ApiResponse { Json = json ?? JValue.CreateNull() };

        public static ApiResponse Error(int status, string message) =>
            new ApiResponse { Status = status, Json = new JObject { ["Message"] = message } };

        public static ApiResponse NotFound(string message) => Error(404, message);
    }

    public class Route
    {
        public Route(string method, string pattern, bool needsLogin, Func<ApiRequest, ApiResponse> handler)
        {
            Method = method;
            // "{name}" stands for one path segment, "{*name}" for the rest of the path; read back as request["name"].
            Pattern = new Regex("^" + Regex.Replace(pattern, @"\{(\*?)(\w+)\}", m => $"(?<{m.Groups[2].Value}>{(m.Groups[1].Value == "*" ? ".+" : "[^/]+")})") + "$", RegexOptions.IgnoreCase);
            NeedsLogin = needsLogin;
            Handler = handler;
        }

        public string Method { get; }
        public Regex Pattern { get; }
        public bool NeedsLogin { get; }
        public Func<ApiRequest, ApiResponse> Handler { get; }
    }

    public class ApiServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Store _store;
        private readonly Recorder _recorder;
        private readonly List<Route> _routes;
        private readonly SignalRHub _hub;

        public ApiServer(string url, Store store, Recorder recorder, string seedDirectory)
        {
            _store = store;
            _recorder = recorder;
            _routes = new Routes(store, recorder, seedDirectory).Table;
            _hub = new SignalRHub(store);
            _listener.Prefixes.Add(url);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    var context = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            Serve(context);
                        }
                        catch (Exception e)
                        {
                            // A client that went away must not end the server.
                            Console.Error.WriteLine(e.Message);
                        }
                    });
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(HttpListenerContext context)
        {
            var request = Read(context.Request);
            ApiResponse response;
            try
            {
                // The SignalR hub (SignalRHub.cs) answers outside the store's lock: its event
                // streams stay open, and a system command waits for its result.
                if (SignalRHub.Handles(request))
                {
                    response = _hub.Serve(request, context.Response);
                    if (response == null)
                    {
                        _recorder.Add(Record(request, new ApiResponse()));
                        return;
                    }
                }
                else
                    lock (_store)
                        response = Dispatch(request);
            }
            catch (Exception e)
            {
                response = ApiResponse.Error(500, e.ToString());
            }

            if (!request.Path.StartsWith("_stub/", StringComparison.OrdinalIgnoreCase) || SignalRHub.Handles(request))
                _recorder.Add(Record(request, response));

            Write(context.Response, response);
        }

        private ApiResponse Dispatch(ApiRequest request)
        {
            var matches = _routes.Where(r => r.Pattern.IsMatch(request.EscapedPath)).ToList();
            var route = matches.FirstOrDefault(r => r.Method == request.Method);
            if (route == null)
                return matches.Any()
                    ? ApiResponse.Error(405, $"The requested resource does not support http method '{request.Method}'.")
                    : ApiResponse.NotFound($"No HTTP resource was found that matches the request URI '{request.Path}'.");

            request.Route = route.Pattern.Match(request.EscapedPath);
            if (route.NeedsLogin && request.Login == null)
                return ApiResponse.Error(401, "Authorization has been denied for this request.");

            return route.Handler(request);
        }

        private ApiRequest Read(HttpListenerRequest http)
        {
            byte[] body;
            using (var stream = new MemoryStream())
            {
                http.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }

            // RawUrl as sent: Url.AbsolutePath would already have unescaped an escaped slash.
            var path = Regex.Replace(http.RawUrl.Split('?')[0], "/{2,}", "/").Trim('/');
            var authorization = http.Headers["Authorization"];
            var token = authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                ? authorization.Substring(7).Trim()
                : null;

            return new ApiRequest
            {
                Method = http.HttpMethod.ToUpperInvariant(),
                Url = http.Url,
                Headers = http.Headers,
                Path = Uri.UnescapeDataString(path),
                EscapedPath = path,
                Query = http.QueryString,
                ContentType = http.ContentType,
                Body = body,
                Token = token,
                Login = _store.LoginByToken(token)
            };
        }

        private static JObject Record(ApiRequest request, ApiResponse response)
        {
            JToken body = null;
            if (request.ContentType?.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) == true)
                body = new JObject
                {
                    ["files"] = new JArray(request.Files.Select(f => new JObject
                        { ["name"] = f.Name, ["fileName"] = f.FileName, ["length"] = f.Content.Length }))
                };
            else if (request.Path.Equals("signalr/send", StringComparison.OrdinalIgnoreCase))
                body = JToken.Parse(request.Form["data"] ?? "null");
            else if (request.ContentType?.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) == true)
                body = ToJson(request.Form);
            else if (request.Body.Length > 0)
                body = request.Json ?? Encoding.UTF8.GetString(request.Body);

            return new JObject
            {
                ["time"] = DateTime.UtcNow,
                ["method"] = request.Method,
                ["path"] = request.Path,
                ["query"] = ToJson(request.Query),
                ["login"] = request.Login?["Username"],
                ["applicationKey"] = request.Headers["X-Application-Key"],
                ["body"] = body,
                ["status"] = response.Status
            };
        }

        private static JObject ToJson(NameValueCollection values)
        {
            var json = new JObject();
            foreach (string key in values.AllKeys.Where(k => k != null))
                json[key] = values[key];
            return json;
        }

        private static void Write(HttpListenerResponse http, ApiResponse response)
        {
            http.StatusCode = response.Status;
            foreach (var header in response.Headers)
                http.Headers[header.Key] = header.Value;

            var bytes = response.Bytes ?? Encoding.UTF8.GetBytes(response.Json?.ToString(Formatting.None) ?? "");
            http.ContentType = response.ContentType ?? "application/json; charset=utf-8";
            http.ContentLength64 = bytes.Length;
            http.OutputStream.Write(bytes, 0, bytes.Length);
            http.OutputStream.Close();
        }
    }
}
