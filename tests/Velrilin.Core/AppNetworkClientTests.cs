/*
 * Checks AppNetworkClient against a LocalApi that answers with a fixed status and body. PostAsync
 * must send the model as JSON to the given URL with the key in X-Application-Key and must parse
 * the reply. GetAsync must throw HttpRequestException on a 500.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
#pragma warning disable CS0618 // the client is marked obsolete but still shipped
    public class AppNetworkClientTests
    {
        [Fact]
        public async Task PostAsync_sends_the_model_with_the_application_key_and_reads_the_reply()
        {
            using (var api = new LocalApi(200, "{\"ok\":true}"))
            {
                // The model with a = 1 should arrive at path /v1/things, and the reply should come
                // back as a JObject.
                var reply = await new AppNetworkClient().PostAsync<object, JObject>(new { a = 1 }, api.BaseUrl + "v1/things", "key-1");

                Assert.Equal("/v1/things", api.PathAndQuery);
                Assert.Equal("key-1", api.Headers["X-Application-Key"]);
                Assert.Equal(1, (int)JObject.Parse(api.Body)["a"]);
                Assert.True((bool)reply["ok"]);
            }
        }

        [Fact]
        public async Task GetAsync_throws_on_an_error_status()
        {
            using (var api = new LocalApi(500, "{}"))
                await Assert.ThrowsAsync<HttpRequestException>(() => new AppNetworkClient().GetAsync<JObject>(api.BaseUrl + "v1/things", "key-1"));
        }
    }
#pragma warning restore CS0618
}
