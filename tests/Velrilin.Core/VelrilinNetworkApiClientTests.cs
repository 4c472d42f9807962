/*
 * Drives VelrilinNetworkApiClient against a LocalApi, which serves as the client's
 * IHttpClientFactory and records the single request it receives. Each test checks the HTTP method,
 * the exact path and query the client built from the subscriber and the path identifier, the body
 * it sent, and how the status code decides which response property may be read. Every route starts
 * /appnetwork/subscribers/{subscriber}/{partner}/{interface}/{version}/data/{dataObject}, followed
 * by actions/{action} for queued actions or by cache for cached records.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
    public class VelrilinNetworkApiClientTests
    {
        [Fact]
        public async Task QueueAction_posts_body_to_the_action_path_and_reads_the_queue_id()
        {
            using (var api = new LocalApi(202, "{\"id\":\"q-1\"}"))
            {
                // The string identifier is split like an ActionPath: sage/ap/2/invoice/create puts
                // invoice after data and create after actions.
                var response = await new VelrilinNetworkApiClient(api).QueueActionAsync("acme", "sage/ap/2/invoice/create", new { number = 7 });

                Assert.Equal("POST", api.Method);
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/invoice/actions/create", api.PathAndQuery);
                Assert.Equal(7, (int)JObject.Parse(api.Body)["number"]);
                Assert.True(response.IsSuccessful);
                Assert.Equal("q-1", response.SuccessResponse.Id);
                // On success only SuccessResponse may be read; asking for the 400 payload throws.
                Assert.Throws<InvalidOperationException>(() => response.BadRequestResponse);
            }
        }

        [Fact]
        public async Task QueueAction_reads_validation_errors_from_a_400_and_no_body_from_other_errors()
        {
            using (var api = new LocalApi(400, "{\"status\":\"failed\",\"error\":{\"message\":\"bad\",\"details\":[{\"target\":\"number\",\"message\":\"required\"}]}}"))
            {
                // A 400 body is parsed into BadRequestResponse, whose error details carry the
                // target field of each validation failure.
                var response = await new VelrilinNetworkApiClient(api).QueueActionAsync("acme", new ActionPath("sage", "ap", 2, "invoice", "create"), new { });
                Assert.False(response.IsSuccessful);
                Assert.Equal("number", response.BadRequestResponse.Error.Details.Single().Target);
                Assert.Throws<InvalidOperationException>(() => response.SuccessResponse);
            }
            using (var api = new LocalApi(500, "{\"id\":\"x\"}"))
            {
                var response = await new VelrilinNetworkApiClient(api).QueueActionAsync("acme", "sage/ap/2/invoice/create", new { });
                Assert.False(response.IsSuccessful);
                // Any other failing status keeps only the status code, and BadRequestResponse
                // cannot be read even though the body holds JSON.
                Assert.Equal(HttpStatusCode.InternalServerError, response.HttpStatusCode);
                Assert.Throws<InvalidOperationException>(() => response.BadRequestResponse);
            }
        }

        [Fact]
        public async Task GetDataObjectsFromCache_reads_the_page_of_records()
        {
            using (var api = new LocalApi(200, "{\"limit\":2,\"continuationToken\":\"t2\",\"data\":[{\"a\":1},{\"a\":2}]}"))
            {
                var response = await new VelrilinNetworkApiClient(api).GetDataObjectsFromCacheAsync("acme", "sage/ap/2/vendor");

                Assert.Equal("GET", api.Method);
                // Without a token or limit the client asks for 1000 records and sends no
                // continuationToken.
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/vendor/cache?limit=1000", api.PathAndQuery);
                Assert.Equal("t2", response.SuccessResponse.ContinuationToken);
                // Each record in data stays a JSON object, so fields are read by name.
                Assert.Equal(new[] { 1, 2 }, response.SuccessResponse.Data.Select(d => (int)d["a"]));
            }
        }

        [Fact]
        public async Task GetDataObjectsFromCache_asks_for_the_next_page_with_the_token_and_limit()
        {
            using (var api = new LocalApi(200, "{\"limit\":2,\"data\":[]}"))
            {
                await new VelrilinNetworkApiClient(api).GetDataObjectsFromCacheAsync("acme", "sage/ap/2/vendor", "t2", 2);

                // Given both, the query lists limit first and continuationToken second.
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/vendor/cache?limit=2&continuationToken=t2", api.PathAndQuery);
            }
        }

        [Fact]
        public async Task CreateDataObject_posts_to_the_cache_and_returns_the_new_velrilin_id()
        {
            using (var api = new LocalApi(201, "{\"keys\":[\"code/V1\",\"__velrilinId/42\"]}"))
            {
                var response = await new VelrilinNetworkApiClient(api).CreateDataObjectAsync("acme", "sage/ap/2/vendor", new { code = "V1" });

                Assert.Equal("POST", api.Method);
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/vendor/cache", api.PathAndQuery);
                // The new id comes from the __velrilinId key among the returned keys, here
                // __velrilinId/42 giving 42.
                Assert.Equal("42", response.SuccessResponse.VelrilinId);
            }
        }

        [Fact]
        public async Task UpdateDataObject_puts_the_body_under_its_key_and_reads_errors_from_a_400()
        {
            using (var api = new LocalApi(200, ""))
            {
                var response = await new VelrilinNetworkApiClient(api).UpdateDataObjectAsync("acme", "sage/ap/2/vendor", new { name = "n" }, "V 1", "code");

                Assert.Equal("PUT", api.Method);
                // The key value is URL-escaped into the path, so V 1 becomes V%201, and the key
                // name travels in keyName.
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/vendor/cache/V%201?keyName=code", api.PathAndQuery);
                Assert.Equal("n", (string)JObject.Parse(api.Body)["name"]);
                // A 200 with an empty body still counts as success.
                Assert.True(response.IsSuccessful);
            }
            using (var api = new LocalApi(400, "{\"error\":{\"message\":\"no such key\"}}"))
            {
                var response = await new VelrilinNetworkApiClient(api).UpdateDataObjectAsync("acme", "sage/ap/2/vendor", new { }, "V1");

                // With no key name given, the keyName query is left off entirely.
                Assert.Equal("/appnetwork/subscribers/acme/sage/ap/2/data/vendor/cache/V1", api.PathAndQuery);
                Assert.False(response.IsSuccessful);
                Assert.Equal("no such key", response.BadRequestResponse.Error.Message);
            }
        }
    }
}
