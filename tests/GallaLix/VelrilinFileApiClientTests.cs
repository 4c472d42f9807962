/*
 * Tests VelrilinFileApiClient.GetFileBytesFromUrl against a real HTTP listener on loopback.
 * FileHost answers every request with one fixed status and body, and records each method with its
 * path, plus the latest Authorization header. Factory hands out HttpClients whose ToLocalHost
 * handler sends any non-loopback request to that listener after recording the URL. The tests then
 * check which named client was requested, what was sent, and which bytes or exception came back.
 * Disposing FileHost closes the listener, and that ends its serving loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GallaLix;
using Xunit;

namespace PriviNia.Tests.GallaLixFiles
{
    public class VelrilinFileApiClientTests
    {
        /// <summary>
        /// The body that every successful download must return byte for byte; it holds 0x00 and
        /// 0xFF, which a round trip through text would not keep intact.
        /// </summary>
        private static readonly byte[] FileBytes = { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF };

        [Fact]
        public async Task DownloadsTheFileBytesThroughTheAppNetworkClient()
        {
            using (var files = new FileHost(200, FileBytes))
            {
                var factory = new Factory(files);

                // The URL is on the listener itself, so ToLocalHost passes it through unchanged
                // and records nothing in Sent.
                var bytes = await VelrilinFileApiClient.GetFileBytesFromUrl(factory, files.Root + "files/7f3a?sig=abc");

                Assert.Equal(FileBytes, bytes);
                // Exactly one client was created, and it was created under this name.
                Assert.Equal(new[] { "AppNetwork" }, factory.Names);
                // The path and the query string reach the host unchanged.
                Assert.Equal(new[] { "GET /files/7f3a?sig=abc" }, files.Requests);
            }
        }

        [Theory]
        [InlineData(null, 404, true)]
        [InlineData(null, 200, false)]
        [InlineData("portal.velrilin.example", 500, true)]
        public async Task AFailedOrEmptyDownloadThrowsWithStatusAndUrl(string host, int status, bool withBody)
        {
            // Row (null, 200, false) makes a 200 with an empty body, which must fail just like a
            // 404 or a 500.
            using (var files = new FileHost(status, withBody ? FileBytes : new byte[0]))
            {
                var url = (host == null ? files.Root : $"http://{host}/") + "files/1";

                var error = await Assert.ThrowsAsync<Exception>(() => VelrilinFileApiClient.GetFileBytesFromUrl(new Factory(files), url));

                // The cast makes interpolation print the enum name, for example 404 as NotFound
                // and 200 as OK.
                Assert.Equal($"Could not retrieve File Bytes Status Code: {(HttpStatusCode)status} URL: {url}", error.Message);
            }
        }

        /// <summary>
        /// Portal and service hosts go through the portal client; its headers (the portal's
        /// credentials) only go to Velrilin's own hosts.
        /// </summary>
        [Theory]
        [InlineData("portal.velrilin.example", "Bearer portal-token")]
        [InlineData("files.service.other.example", null)]
        public async Task LegacyHostsUseThePortalClientAndItsCredentialsOnlyForVelrilin(string host, string expectedAuthorization)
        {
            using (var files = new FileHost(200, FileBytes))
            {
                var factory = new Factory(files);

                // The URL is absolute, so it overrides the BaseAddress that Factory sets.
                var bytes = await VelrilinFileApiClient.GetFileBytesFromUrl(factory, $"http://{host}/api/files/9");

                Assert.Equal(FileBytes, bytes);
                Assert.Equal(new[] { "VelrilinPortal" }, factory.Names);
                // Sent holds the URL as it left the client, before ToLocalHost rewrote it.
                Assert.Equal(new[] { $"GET http://{host}/api/files/9" }, factory.Sent);
                Assert.Equal(new[] { "GET /api/files/9" }, files.Requests);
                // Factory puts the same Bearer header on every client; FileHost must see it for
                // the portal host and see none (null) for the other host.
                Assert.Equal(expectedAuthorization, files.Authorization);
            }
        }

        /// <summary>
        /// Named clients as the connector's factory gives them: each carries the portal's
        /// credentials and a base address, and sends every request to the local file host
        /// (recording the URL the client aimed at).
        /// </summary>
        private class Factory : IHttpClientFactory
        {
            private readonly FileHost _files;
            /// <summary>
            /// Holds the name of each client requested, in request order.
            /// </summary>
            public List<string> Names { get; } = new List<string>();
            /// <summary>
            /// Holds only non-loopback URLs, since ToLocalHost skips recording for requests that
            /// already target FileHost.
            /// </summary>
            public ConcurrentQueue<string> Sent { get; } = new ConcurrentQueue<string>();

            public Factory(FileHost files) => _files = files;

            public HttpClient CreateClient(string name)
            {
                Names.Add(name);
                // Each client gets its own ToLocalHost and HttpClientHandler, but all of them
                // share the one Sent queue.
                var client = new HttpClient(new ToLocalHost(_files.Root, Sent)) { BaseAddress = new Uri("http://portal.velrilin.example/api/") };
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "portal-token");
                return client;
            }
        }

        private class ToLocalHost : DelegatingHandler
        {
            private readonly Uri _root;
            private readonly ConcurrentQueue<string> _sent;

            public ToLocalHost(string root, ConcurrentQueue<string> sent) : base(new HttpClientHandler())
            {
                _root = new Uri(root);
                _sent = sent;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Loopback requests already go to FileHost, so they pass through unrecorded.
                if (!request.RequestUri.IsLoopback)
                {
                    _sent.Enqueue($"{request.Method} {request.RequestUri}");
                    request.RequestUri = new Uri(_root, request.RequestUri.PathAndQuery);
                }
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>An HTTP listener on 127.0.0.1 that serves the same file bytes to every GET.</summary>
        private sealed class FileHost : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
            public string Authorization { get; private set; }
            public string Root { get; }

            public FileHost(int status, byte[] body)
            {
                // Binding port 0 makes the OS pick a free port; the probe is stopped at once so
                // the HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                _listener.Prefixes.Add(Root);
                _listener.Start();
                // The loop runs in the background and handles one request at a time, so Requests
                // stays in arrival order.
                Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContextAsync throws once Dispose closes the listener, and returning
                        // here ends the loop.
                        try { context = await _listener.GetContextAsync(); }
                        catch (Exception) { return; }
                        // Each request overwrites this, so it holds only the latest request's
                        // header, or null if that request had none.
                        Authorization = context.Request.Headers["Authorization"];
                        Requests.Enqueue($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery}");
                        context.Response.StatusCode = status;
                        // The length is set before the write; for an empty body it is 0 and the
                        // response carries no content.
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => _listener.Close();
        }
    }
}
