/*
 * Checks how AppNetworkExplorerClient shapes its requests and reads the replies. Each test uses a
 * LocalApi that returns a fixed status, body and optional headers and exposes the path, headers
 * and body it received. Every test builds the client over api.CreateClient(null), then checks the
 * path and query, chosen JSON body fields and the typed result. Vendor is the payload read from
 * each record's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using Velrilin.Core.Client;
using Velrilin.Core.InterfaceSystem;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
    public class AppNetworkExplorerClientTests
    {
        private class Vendor { public string Code { get; set; } }

        [Fact]
        public async Task GetCacheRecords_posts_the_query_with_paging_and_leaves_out_a_null_projection()
        {
            using (var api = new LocalApi(200, "{\"pageIndex\":2,\"total\":3,\"data\":[{\"id\":\"" + Guid.Empty + "\",\"data\":{\"Code\":\"V1\"}}]}"))
            {
                // Subscriber 5, data object 9, page 2 of 50: paging goes in the query string,
                // while the filter goes in the body with DataPrefix set to data.
                var page = await new AppNetworkExplorerClient(api.CreateClient(null)).GetCacheRecords<Vendor>(
                    5, 9, new[] { new ExplorerFilter { PropertyName = "Code", Operator = "Equal", Value = "V1" } }, 2, 50);

                Assert.Equal("/v1/cache_records?PageNumber=2&PageSize=50", api.PathAndQuery);
                var body = JObject.Parse(api.Body);
                Assert.Equal(5, (int)body["subscriberId"]);
                Assert.Equal("data.", (string)body["filters"][0]["DataPrefix"]);
                // Assert.Null passes only when the key is absent, because a serialized JSON null
                // would read back as a null JValue, not as C# null.
                Assert.Null(body["selectProperties"]);
                Assert.Equal("V1", page.Data.Single().Data.Code);
            }
        }

        [Fact]
        public async Task GetCacheRecordsStream_takes_the_continuation_token_from_the_response_header()
        {
            // The next token is read from the x-continuation-token response header, while the
            // request's own token travels in the body.
            var headers = new Dictionary<string, string> { ["x-continuation-token"] = "next-1" };
            using (var api = new LocalApi(200, "{\"_count\":1,\"Documents\":[{\"data\":{\"Code\":\"V2\"}}]}", headers))
            {
                var result = await new AppNetworkExplorerClient(api.CreateClient(null)).GetCacheRecordsStream<Vendor>(
                    new CacheRecordsRequestV2 { WorkspaceId = 5, DataObjectId = 9, ContinuationToken = "prev" });

                Assert.Equal("/v2/cache_records", api.PathAndQuery);
                Assert.Equal(5, (int)JObject.Parse(api.Body)["subscriberId"]);
                Assert.Equal("prev", (string)JObject.Parse(api.Body)["continuationToken"]);
                Assert.Equal("next-1", result.ContinuationToken);
                Assert.Equal("V2", result.Documents.Single().Data.Code);
            }
            // With no such header in the reply, the result's token is null.
            using (var api = new LocalApi(200, "{\"_count\":0,\"Documents\":[]}"))
                Assert.Null((await new AppNetworkExplorerClient(api.CreateClient(null)).GetCacheRecordsStream<Vendor>(new CacheRecordsRequestV2())).ContinuationToken);
        }

        [Fact]
        public async Task GetCacheRecord_by_subscriber_names_the_partition_type_and_each_selected_property()
        {
            var id = Guid.NewGuid();
            using (var api = new LocalApi(200, "{\"id\":\"" + id + "\",\"data\":{\"Code\":\"V3\"}}"))
            {
                // Workspace 5 goes in the path before the id, and each selected property becomes
                // its own SelectProperties parameter.
                var record = await new AppNetworkExplorerClient(api.CreateClient(null)).GetCacheRecord<Vendor>(5, id, new[] { "a", "b" });

                Assert.Equal($"/v1/cache_records/5/{id}?PartitionKeyType=subscriberId&SelectProperties=a&SelectProperties=b", api.PathAndQuery);
                Assert.Equal(id, record.Id);
            }
        }

        [Fact]
        public async Task GetActionsByStatusAndPath_filters_on_status_and_path_names_and_reads_the_action_models()
        {
            var id = Guid.NewGuid();
            using (var api = new LocalApi(200, "{\"total\":1,\"data\":[{\"id\":\"" + id + "\",\"status\":\"Failed\",\"outputData\":{\"error\":\"x\"},\"actionPath\":\"sage/ap/2/invoice/create\"}]}"))
            {
                // Without paging arguments the call asks for page 1 of 10 and excludes input. The
                // status and the path each go in the Value of their own filter.
                var page = await new AppNetworkExplorerClient(api.CreateClient(null)).GetActionsByStatusAndPath(
                    5, ActionStatus.Failed, new ActionPath("sage/ap/2/invoice/create"), includeOutput: true);

                Assert.Equal("/v1/actions?includeInput=False&includeOutput=True&pageNumber=1&pageSize=10", api.PathAndQuery);
                var body = JObject.Parse(api.Body);
                Assert.Equal("Failed", (string)body["StatusFilter"]["Value"]);
                Assert.Equal("sage/ap/2/invoice/create", (string)body["ActionPathFilter"]["Value"]);
                var action = page.Data.Single();
                Assert.Equal(id, action.Id);
                Assert.Equal(ActionStatus.Failed.ToString(), action.Status);
                Assert.Equal("x", (string)action.OutputData["error"]);
                // The reply has no DataObjectActionId, so it reads as 0.
                Assert.Equal(0, action.DataObjectActionId);
            }
        }

        [Fact]
        public async Task A_failed_request_throws()
        {
            using (var api = new LocalApi(404, "{}"))
                await Assert.ThrowsAsync<HttpRequestException>(() => new AppNetworkExplorerClient(api.CreateClient(null)).GetCacheRecord<Vendor>("raw", Guid.NewGuid()));
        }
    }
}
