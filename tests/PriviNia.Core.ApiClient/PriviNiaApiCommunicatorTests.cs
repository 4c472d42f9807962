/*
 * Tests PriviNiaApiCommunicator against LocalApi. Communicator builds an instance over a plain
 * HttpClient whose RootUrl points at "/service/" on the listener. Api wraps each handler so that
 * the token request always gets TokenJson. Each test makes one or more communicator calls, then
 * checks the recorded requests (method, path and query encoding, bearer header, body) and the
 * parsed result or the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using Xunit;

namespace PriviNia.Tests.PriviNiaCoreApiClient
{
    public class PriviNiaApiCommunicatorTests
    {
        /// <summary>
        /// Later calls must carry the access_token from this body as "Bearer tok-1".
        /// </summary>
        private const string TokenJson = "{\"access_token\":\"tok-1\"}";

        private static PriviNiaApiCommunicator Communicator(LocalApi api) =>
            new PriviNiaApiCommunicator(new HttpClient(), new ApiCredentialsConfig
            {
                Username = "user", Password = "p&ss", RootUrl = api.Root + "service/"
            }, new Logger(typeof(PriviNiaApiCommunicatorTests)));

        /// <summary>Answers the token request, then the handler's answer for every other request.</summary>
        private static LocalApi Api(Func<LocalApi.Request, (int, string)> handler) =>
            new LocalApi(r => r.PathAndQuery == "/partner/api/token" ? (200, TokenJson) : handler(r));

        [Fact]
        public async Task Connector_job_cycle_gets_token_reads_queued_jobs_and_signals_status()
        {
            var jobId = Guid.NewGuid();
            // A GET returns one job; any other method, such as the status PUT, gets "{}".
            using (var api = Api(r => r.Method == "GET"
                       ? (200, $"[{{\"JobId\":\"{jobId}\",\"ServiceConfigurationId\":7,\"JobStatus\":5}}]")
                       : (200, "{}")))
            {
                var communicator = Communicator(api);

                // The name contains spaces and "&", which checks how the query string is encoded.
                var jobs = (await communicator.GetQueuedJobsForOrganizationAsync("Acme & Co")).ToList();
                await communicator.SignalJobStatusChangedAsync(jobId, JobStatus.Finished);

                var requests = api.Requests.ToArray();
                // The token request goes to the partner host path with the credentials form-encoded.
                Assert.Equal("POST", requests[0].Method);
                Assert.Equal("grant_type=password&username=user&password=p%26ss", requests[0].Body);
                // In this query a space becomes "+" and "&" becomes %26, unlike the %20 used in
                // the system configuration query below.
                Assert.Equal("/service/api/ServiceRunnerJobLogs/QueuedJobs?organizationName=Acme+%26+Co", requests[1].PathAndQuery);
                Assert.Equal("Bearer tok-1", requests[1].Authorization);
                Assert.Equal("PUT", requests[2].Method);
                // JobStatus.Finished appears in the path as 30.
                Assert.Equal($"/service/api/ServiceRunnerJobLogs/ByJobId/{jobId}/SendStatusUpdate/30", requests[2].PathAndQuery);
                // Two calls make three requests in all: the token is fetched once and the second
                // call reuses it.
                Assert.Equal(3, requests.Length); // the token is fetched once and reused
                var job = Assert.Single(jobs);
                Assert.Equal(jobId, job.JobId);
                // JobStatus 5 in the JSON is read back as JobStatus.Queued.
                Assert.Equal(JobStatus.Queued, job.JobStatus);
            }
        }

        [Fact]
        public async Task Rejected_token_request_throws_HttpResponseException_with_the_response()
        {
            // The handler answers every request with 400, so the token call itself fails.
            using (var api = new LocalApi(r => (400, "{\"error\":\"invalid_grant\"}")))
            {
                var ex = await Assert.ThrowsAsync<HttpResponseException>(() => Communicator(api).GetTokenAsync());

                Assert.Equal(400, (int) ex.Response.StatusCode);
                // The exception message includes the response body text.
                Assert.Contains("invalid_grant", ex.Message);
            }
        }

        [Fact]
        public async Task Failed_call_throws_HttpResponseException_naming_the_job()
        {
            var jobId = Guid.NewGuid();
            // The token request still succeeds; only the job lookup gets the 500.
            using (var api = Api(r => (500, "boom")))
            {
                var ex = await Assert.ThrowsAsync<HttpResponseException>(() => Communicator(api).GetQueuedJobByJobId(jobId));

                Assert.Equal(500, (int) ex.Response.StatusCode);
                Assert.Contains(jobId.ToString(), ex.Message);
            }
        }

        [Theory]
        [InlineData(404, "", false)]
        [InlineData(200, "{\"Id\":3,\"Configuration\":\" \"}", false)]
        [InlineData(200, "{\"Id\":3,\"Configuration\":\"{\\\"Server\\\":\\\"s\\\"}\"}", true)]
        public async Task System_configuration_is_null_when_missing_or_blank(int status, string body, bool found)
        {
            using (var api = Api(r => (status, body)))
            {
                var config = await Communicator(api).GetSystemConfigurationAsync("Acme Co", 12);

                // Here the space in the organization name is encoded as %20.
                Assert.Equal("/service/api/Systems/12/ConnectConfiguration?orgName=Acme%20Co", api.Requests.Last().PathAndQuery);
                Assert.Equal(found, config != null);
            }
        }

        [Fact]
        public async Task Upload_sends_files_as_multipart_with_the_organization()
        {
            using (var api = Api(r => (200, "")))
            {
                // The file name contains a space so that its encoding can be checked in the
                // multipart body.
                var files = new[] { new KeyValuePair<string, byte[]>("a b.txt", new byte[] { 65, 66 }) };

                // The last argument becomes organizationId in the query; the 3 does not appear in
                // the recorded path.
                var response = await Communicator(api).UploadFilesAsync(files, "UploadFiles", 3, 44);

                response.EnsureSuccessStatusCode();
                var upload = api.Requests.Last();
                Assert.Equal("/service/api/UploadFiles?organizationId=44", upload.PathAndQuery);
                Assert.StartsWith("multipart/form-data", upload.ContentType);
                Assert.Contains("filename=a%20b.txt", upload.Body);
                // The bytes 65 and 66 show up in the UTF-8 body as the text "AB".
                Assert.Contains("AB", upload.Body);
            }
        }

        [Fact]
        public async Task Conformed_objects_are_read_from_the_pluralized_endpoint()
        {
            using (var api = Api(r => (200, "[{\"Id\":1,\"Amount\":12.5}]")))
            {
                // The type name ApInvoice becomes the path segment "ApInvoices", and the 5 becomes
                // forServiceId.
                var invoices = await Communicator(api).GetConformedObjectsAsync<ApInvoice>(5);

                Assert.Equal("/service/api/ApInvoices?forServiceId=5", api.Requests.Last().PathAndQuery);
                Assert.Equal(12.5m, Assert.Single(invoices).Amount);
            }
        }

        [Fact]
        public async Task Event_is_queued_with_its_parameters_and_returns_the_job_id()
        {
            var eventJobId = Guid.NewGuid();
            // The response body is a JSON string that holds the GUID.
            using (var api = Api(r => (200, $"\"{eventJobId}\"")))
            {
                var result = await Communicator(api).QueueEventAsync(9, "Conformed Job Created", new { JobId = 4 });

                var request = api.Requests.Last();
                // The event name goes into the path with its spaces encoded as %20.
                Assert.Equal("/service/api/Organization/9/Events/Conformed%20Job%20Created", request.PathAndQuery);
                // The anonymous object is sent in a JSON body under "parameters".
                Assert.Equal(4, (int) JObject.Parse(request.Body)["parameters"]["JobId"]);
                Assert.Equal(eventJobId, result);
            }
        }

        [Fact]
        public async Task Notification_is_put_to_the_notifications_endpoint()
        {
            using (var api = Api(r => (200, "")))
            {
                var response = await Communicator(api).SendNotificationAsync(new Notification());

                response.EnsureSuccessStatusCode();
                var request = api.Requests.Last();
                Assert.Equal("PUT", request.Method);
                // Unlike the other endpoints, this expected path has no "api" segment.
                Assert.Equal("/service//Notifications", request.PathAndQuery);
            }
        }
    }
}
