/*
 * A small HTTP server for the API client tests. An HttpListener on a free loopback port runs a
 * background loop that reads each request in full into a Request record and queues it. The loop
 * then asks the handler for a status and body and writes them back as a JSON response. Requests
 * are served one at a time, so Requests stays in arrival order, and Dispose closes the listener to
 * stop the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PriviNia.Tests.PriviNiaCoreApiClient
{
    /// <summary>An HTTP listener on 127.0.0.1 that records each request and answers it through a handler.</summary>
    public sealed class LocalApi : IDisposable
    {
        public class Request
        {
            /// <summary>
            /// Body holds the whole request body, decoded as UTF-8 text.
            /// </summary>
            public string Method, PathAndQuery, Body, Authorization, ContentType;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> _handler;
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
        public string Root { get; }

        public LocalApi(Func<Request, (int Status, string Body)> handler)
        {
            _handler = handler;
            // Binding port 0 makes the OS pick a free port; the probe is released so the listener
            // can bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            Root = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // Serve is not awaited; it runs until the listener is closed.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // This throws once Dispose closes the listener, and the return ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }

                var request = new Request
                {
                    Method = context.Request.HttpMethod,
                    PathAndQuery = context.Request.Url.PathAndQuery,
                    Authorization = context.Request.Headers["Authorization"],
                    ContentType = context.Request.ContentType,
                    Body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd()
                };
                // The request is queued before any response is written, so it is already recorded
                // by the time the client's call returns.
                Requests.Enqueue(request);
                var (status, body) = _handler(request);
                // A null body from the handler goes out as an empty body, still labelled
                // application/json.
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
