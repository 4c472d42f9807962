/*
 * Stands up an HttpListener on a free loopback port that serves exactly one request. A background
 * task waits for that request, copies its method, path with query, headers and body into the
 * public fields, then replies with the status, body and headers given to the constructor. As an
 * IHttpClientFactory it hands out clients aimed at that listener, so the code under test sends its
 * call here and the test reads the fields after that call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PriviNia.Tests.VelrilinCore
{
    /// <summary>A one-shot HTTP endpoint on 127.0.0.1 that records the request and answers as told.</summary>
    public sealed class LocalApi : IDisposable, IHttpClientFactory
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Task _serve;
        public string BaseUrl { get; }
        public string Method, PathAndQuery, Body;
        public WebHeaderCollection Headers;

        public LocalApi(int status, string responseBody, IDictionary<string, string> responseHeaders = null)
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped at once so the
            // HttpListener can claim the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _serve = Task.Run(async () =>
            {
                var ctx = await _listener.GetContextAsync();
                Method = ctx.Request.HttpMethod;
                PathAndQuery = ctx.Request.Url.PathAndQuery;
                Headers = (WebHeaderCollection)ctx.Request.Headers;
                using (var r = new StreamReader(ctx.Request.InputStream)) Body = r.ReadToEnd();
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                if (responseHeaders != null)
                    foreach (var h in responseHeaders) ctx.Response.Headers[h.Key] = h.Value;
                var bytes = Encoding.UTF8.GetBytes(responseBody ?? "");
                // The length is set before any bytes are written, so the reply is sent with a
                // fixed Content-Length.
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            });
        }

        public HttpClient CreateClient(string name) => new HttpClient { BaseAddress = new Uri(BaseUrl) };

        public void Dispose()
        {
            // Waits at most five seconds, so a test whose request never arrives still finishes
            // before the listener is closed.
            _serve.Wait(TimeSpan.FromSeconds(5));
            _listener.Close();
        }
    }
}
