/*
 * Tests DocumentDbRepository against a local HttpListener that imitates the REST endpoints of a
 * document database gateway. FakeGateway picks a free port and points account and location answers
 * back at itself, so every call the repository makes returns to the listener. A background loop
 * answers requests by path, method and headers. The tests check offset and limit paging with the
 * next link, continuation tokens, point reads with null on 404, and the partition key of a created
 * collection. Docs numbers its documents in field "n", so page contents can be checked by value.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Core.DocumentStorage;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
    public class DocumentDbRepositoryTests
    {
        /// <summary>
        /// A document database gateway on 127.0.0.1 for database "db", collection "coll": answers the
        /// account, collection and query-plan lookups, reads document "abc", and serves query pages
        /// of one document each from the given documents, with the index as continuation token; a
        /// collection created under "db" is kept in CreatedCollection.
        /// </summary>
        private sealed class FakeGateway : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public string Url { get; }
            /// <summary>
            /// Set from the listener loop when a collection is POSTed; null until then.
            /// </summary>
            public string CreatedCollection { get; private set; }

            public FakeGateway(params string[] docs)
            {
                // Binding port 0 makes the OS pick a free port. The probe is stopped so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // The loop runs until Close; GetContextAsync then throws and the catch ends it.
                Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext ctx;
                        try { ctx = await _listener.GetContextAsync(); } catch { return; }
                        // Requests are answered one at a time, in arrival order.
                        Answer(ctx, docs);
                    }
                });
            }

            private void Answer(HttpListenerContext ctx, string[] docs)
            {
                var path = ctx.Request.Url.AbsolutePath;
                var status = 200;
                string body;
                if (path == "/")
                    body = "{\"id\":\"acct\",\"writableLocations\":[{\"name\":\"l\",\"databaseAccountEndpoint\":\"" + Url + "\"}],\"readableLocations\":[{\"name\":\"l\",\"databaseAccountEndpoint\":\"" + Url + "\"}],\"userConsistencyPolicy\":{\"defaultConsistencyLevel\":\"Session\"}}";
                else if (path == "/dbs/db/colls/coll")
                    body = "{\"id\":\"coll\",\"_rid\":\"q2ZzAKQ5V0Y=\",\"_self\":\"dbs/q2ZzAA==/colls/q2ZzAKQ5V0Y=/\",\"partitionKey\":{\"paths\":[\"/partitionKey\"],\"kind\":\"Hash\"}}";
                else if (path == "/dbs/db/colls/coll/docs/abc")
                    body = "{\"id\":\"abc\",\"subscriberId\":5}";
                else if (path == "/dbs/db/colls" && ctx.Request.HttpMethod == "POST")
                {
                    // The raw request body is kept so a test can inspect what the repository asked
                    // to create.
                    using (var reader = new StreamReader(ctx.Request.InputStream)) CreatedCollection = reader.ReadToEnd();
                    status = 201;
                    body = "{\"id\":\"new\",\"_rid\":\"q2ZzAKQ5V0Y=\",\"_self\":\"dbs/q2ZzAA==/colls/q2ZzAKQ5V0Y=/\"}";
                }
                else if (path.EndsWith("/docs") && ctx.Request.Headers["x-ms-cosmos-is-query-plan-request"] != null)
                    body = "{\"partitionedQueryExecutionInfoVersion\":2,\"queryInfo\":{\"distinctType\":\"None\",\"orderBy\":[],\"orderByExpressions\":[],\"groupByExpressions\":[],\"aggregates\":[],\"groupByAliasToAggregateType\":{},\"rewrittenQuery\":\"\",\"hasSelectValue\":true},\"queryRanges\":[{\"min\":\"\",\"max\":\"FF\",\"isMinInclusive\":true,\"isMaxInclusive\":false}]}";
                else if (path.EndsWith("/docs") && ctx.Request.HttpMethod == "POST")
                {
                    var token = ctx.Request.Headers["x-ms-continuation"];
                    // The continuation token is the index of the next document; with no token,
                    // paging starts at 0.
                    var index = string.IsNullOrEmpty(token) ? 0 : int.Parse(token);
                    body = "{\"_rid\":\"q2ZzAKQ5V0Y=\",\"Documents\":[" + docs[index] + "],\"_count\":1}";
                    // A token is sent only while documents remain. With four documents the tokens
                    // are 1, 2, 3, and the last page has none.
                    if (index + 1 < docs.Length) ctx.Response.Headers["x-ms-continuation"] = (index + 1).ToString();
                }
                else
                {
                    // Any other path is not found, which point reads of unknown ids hit.
                    status = 404;
                    body = "{\"code\":\"NotFound\"}";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }

            public DocumentDbRepository Repository() => new DocumentDbRepository(Url, Convert.ToBase64String(new byte[64]), "db", "coll");

            public void Dispose() => _listener.Close();
        }

        private sealed class CollectionCreator : DocumentDbRepository
        {
            /// <summary>
            /// Collection "new" has no metadata route, so its lookup falls through to 404 before
            /// the create POST.
            /// </summary>
            public CollectionCreator(string url) : base(url, Convert.ToBase64String(new byte[64]), "db", "new") { }
            public Task CreateAsync() => CreateCollectionIfNotExistsAsync();
        }

        private static string[] Docs(int count) =>
            Enumerable.Range(1, count).Select(i => "{\"id\":\"" + Guid.NewGuid() + "\",\"subscriberId\":5,\"dataObjectId\":9,\"data\":{\"n\":" + i + "}}").ToArray();

        [Fact]
        public async Task GetItemsAsync_skips_the_offset_reads_the_limit_and_links_the_next_page()
        {
            using (var gateway = new FakeGateway(Docs(4)))
            {
                var page = await gateway.Repository().GetItemsAsync<IntegrationData>(
                    d => d.SubscriberId == 5, 2, 1, "http://host/api/data?limit=2&offset=1&other=x", Guid.NewGuid());

                Assert.Equal(new[] { 2, 3 }, page.Data.Select(d => (int)d.Data["n"]));
                Assert.Equal(2, page.Limit);
                Assert.Equal(1, page.Offset);
                // Four documents with limit 2 and offset 1 skip n=1 and return n=2 and 3. The next
                // offset is 1 + 2 = 3. The link keeps the path, rewrites limit and offset, drops
                // "other" and writes the port explicitly.
                Assert.Equal("http://host:80/api/data?limit=2&offset=3", page.Next);
            }
        }

        [Fact]
        public async Task GetItemsAsync_ends_without_a_link_when_the_feed_is_drained_and_gives_null_past_the_end()
        {
            using (var gateway = new FakeGateway(Docs(3)))
            {
                var page = await gateway.Repository().GetItemsAsync<IntegrationData>(d => d.SubscriberId == 5, 5, 2, "http://host/api/data", Guid.NewGuid());
                // Offset 2 of three documents leaves only n=3; the feed is drained, so there is no
                // next link.
                Assert.Equal(new[] { 3 }, page.Data.Select(d => (int)d.Data["n"]));
                Assert.Null(page.Next);
            }
            using (var gateway = new FakeGateway(Docs(1)))
                Assert.Null(await gateway.Repository().GetItemsAsync<IntegrationData>(d => d.SubscriberId == 5, 5, 1, "http://host/api/data", Guid.NewGuid()));
        }

        [Fact]
        public async Task GetIntegrationDataAsync_reads_one_page_and_returns_its_continuation_token()
        {
            using (var gateway = new FakeGateway(Docs(2)))
            {
                var repository = gateway.Repository();
                // Asks for subscriber 5, data object 9, one document per page and no starting
                // token.
                var page = await repository.GetIntegrationDataAsync(repository.GetIntegrationDataQuery(5, 9, Guid.NewGuid(), 1, null), 1);

                Assert.Equal(1, (int)page.Data.Single().Data["n"]);
                // The token is the gateway's "1", pointing at the second document.
                Assert.Equal("1", page.ContinuationToken);
            }
        }

        [Fact]
        public async Task GetItemAsync_reads_by_id_and_gives_null_when_not_found()
        {
            using (var gateway = new FakeGateway())
            {
                // "abc" is served by its own route, while "missing" gets the 404 answer and must
                // come back as null.
                Assert.Equal(5, (int)(await gateway.Repository().GetItemAsync<JObject>("abc", Guid.NewGuid()))["subscriberId"]);
                Assert.Null(await gateway.Repository().GetItemAsync<JObject>("missing", Guid.NewGuid()));
            }
        }

        [Fact]
        public async Task CreateCollectionIfNotExistsAsync_partitions_a_new_collection_on_the_path_the_operations_key_on()
        {
            using (var gateway = new FakeGateway())
            {
                await new CollectionCreator(gateway.Url).CreateAsync();
                Assert.Equal("/partitionKey", (string)JObject.Parse(gateway.CreatedCollection)["partitionKey"]?["paths"]?.Single());
            }
        }
    }
}
