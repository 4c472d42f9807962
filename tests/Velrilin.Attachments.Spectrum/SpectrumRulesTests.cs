/*
 * Runs Spectrum AP action-processor jobs against an in-memory Spectrum server and cloud, and
 * checks four things: the order of secret rotation, token request and invoice post; how a refused
 * token closes the action; how a connection maps to the system configuration; and how returned XML
 * rows decide success. The three action tests go through RunApInvoiceAsync. They judge each run
 * only by the requests that the two fakes recorded and by the configuration the cloud was asked to
 * save.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.DataExchange;
using Xunit;

namespace PriviNia.Tests.SpectrumAttachments
{
    public class SpectrumRulesTests
    {
        /// <summary>
        /// Hands the job a connection whose configuration is deserialized from ConfigurationJson on
        /// each call. Changing ConnectionDefinitionKey between two builds is then enough to try
        /// another key.
        /// </summary>
        private class TestConnection : IConfigurableConnection
        {
            public string ConnectionDefinitionKey { get; set; }
            public string ConfigurationJson { get; set; }
            public bool IsDisconnected => false;
            public T ConfigurationAs<T>() where T : class => JsonConvert.DeserializeObject<T>(ConfigurationJson);
            public object ConfigurationAs(Type type) => JsonConvert.DeserializeObject(ConfigurationJson, type);
        }

        /// <summary>The AP job with one queued invoice that Spectrum refuses (so no database is needed).</summary>
        private static async Task<(FakeCloud Cloud, FakeHttp Spectrum)> RunApInvoiceAsync(object credentials, Func<string, (HttpStatusCode, JToken)> spectrumAuth, object otherCompany = null)
        {
            // Company 0 of the stock system configuration gets the test's bearer credentials. A
            // second company, when given, is appended after it, so index 0 stays the one the
            // assertions read.
            var systemConfig = SpectrumJob.SystemConfig();
            systemConfig["SpectrumCompanyConfigs"][0]["ApiBearerCredentials"] = JObject.FromObject(credentials);
            if (otherCompany != null)
                ((JArray)systemConfig["SpectrumCompanyConfigs"]).Add(JObject.FromObject(otherCompany));
            var cloud = new FakeCloud();
            // One queued add_many action for company AB, carrying one invoice, which FakeCloud
            // hands out from its Queued array.
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "unposted_invoices", ["ActionCode"] = "add_many", ["Status"] = "Queued",
                ["Data"] = new JObject { ["Company_Code"] = "AB", ["APInvoices"] = new JArray(new JObject { ["Vendor_Code"] = "V1", ["Invoice_Number"] = "N1", ["Invoice_Type_Code"] = "I" }) } });
            // The invoice endpoint echoes the invoice back with an Error_Message. Every other
            // path, such as rotation or token, is answered by the test's spectrumAuth.
            var spectrum = new FakeHttp
            {
                Answer = (method, path, body) => path == "/vendor/invoice"
                    ? (HttpStatusCode.OK, new JObject { ["APInvoices"] = new JArray(new JObject { ["Company_Code"] = "AB", ["Vendor_Code"] = "V1", ["Invoice_Number"] = "N1", ["Invoice_Type_Code"] = "I", ["Error_Message"] = "refused" }) })
                    : spectrumAuth(path)
            };
            // Only the add_many invoice action is enabled. The job is disposed when this method
            // returns, but the two fakes keep their recorded requests for the caller.
            using var job = await SpectrumJob.BuildAsync("spectrum/ap/1 Action Processor", new { ApiConfig = new { Invoices = new { Enable_add_many = true } } }, systemConfig, cloud, spectrum);
            await SpectrumJob.RunAsync(job);
            return (cloud, spectrum);
        }

        [Fact]
        public async Task An_expiring_secret_is_rotated_and_saved_before_the_bearer_token_is_taken()
        {
            // Expiry is 3 days away and rotation starts 5 days before it, so 3 < 5 and the run is
            // expected to rotate first. The fake returns the new secret s2 and the token T1.
            var (cloud, spectrum) = await RunApInvoiceAsync(
                new { ClientId = "c", ClientSecret = "s1", UseEnhancedSecurity = true, SecretExpirationDate = DateTime.Now.AddDays(3), NumberDaysToRotateBeforeExpires = 5 },
                path => path == "/secretRotation"
                    ? (HttpStatusCode.OK, new JObject { ["client_secret"] = "s2", ["estimated_expiration"] = "2030-01-01T00:00:00" })
                    : (HttpStatusCode.OK, new JObject { ["access_token"] = "T1", ["token_type"] = "Bearer" }));

            // Rotation must use the old secret s1, the token request must already use s2, and the
            // invoice post must carry the token. Authorizations[2] lines up with Requests[2]
            // because FakeHttp adds to both lists once per request.
            Assert.Equal(new[] { "/secretRotation", "/connect/token", "/vendor/invoice" }, spectrum.Requests.Select(r => r.Path));
            Assert.Contains("client_secret=s1", spectrum.Requests[0].Body);
            Assert.Contains("client_secret=s2", spectrum.Requests[1].Body);
            Assert.Equal("Bearer T1", spectrum.Authorizations[2]);
            // Exactly one save call is expected. Its Data holds the whole system configuration,
            // with the rotated secret and the expiry taken from estimated_expiration.
            var saved = JObject.Parse(cloud.Requests.Single(r => r.Path.EndsWith("/api/Systems/SaveConfigurationBySystemIdAndOrganizationId")).Body);
            Assert.Equal(("42", "7"), ((string)saved["OrganizationId"], (string)saved["ServiceId"]));
            var credentials = saved["Data"]["SpectrumCompanyConfigs"][0]["ApiBearerCredentials"];
            Assert.Equal(("s2", new DateTime(2030, 1, 1)), ((string)credentials["ClientSecret"], (DateTime)credentials["SecretExpirationDate"]));
        }

        [Fact]
        public async Task A_rotated_secret_is_saved_when_another_company_has_no_bearer_credentials()
        {
            // The second company has no ApiBearerCredentials at all. The run must still rotate,
            // fetch the token, post and save, with company 0 holding s2.
            var (cloud, spectrum) = await RunApInvoiceAsync(
                new { ClientId = "c", ClientSecret = "s1", UseEnhancedSecurity = true, SecretExpirationDate = DateTime.Now.AddDays(3), NumberDaysToRotateBeforeExpires = 5 },
                path => path == "/secretRotation"
                    ? (HttpStatusCode.OK, new JObject { ["client_secret"] = "s2", ["estimated_expiration"] = "2030-01-01T00:00:00" })
                    : (HttpStatusCode.OK, new JObject { ["access_token"] = "T1", ["token_type"] = "Bearer" }),
                new { CompanyCode = "CD", ConnectionString = "Server=db", AuthorizationId = "AUTH-2" });

            Assert.Equal(new[] { "/secretRotation", "/connect/token", "/vendor/invoice" }, spectrum.Requests.Select(r => r.Path));
            var saved = JObject.Parse(cloud.Requests.Single(r => r.Path.EndsWith("/api/Systems/SaveConfigurationBySystemIdAndOrganizationId")).Body);
            Assert.Equal("s2", (string)saved["Data"]["SpectrumCompanyConfigs"][0]["ApiBearerCredentials"]["ClientSecret"]);
        }

        [Theory]
        [InlineData(HttpStatusCode.UnsupportedMediaType, "Spectrum Enhanced Security is disabled")]
        [InlineData(HttpStatusCode.Unauthorized, "Please verify client ID/secret")]
        public async Task A_refused_token_fails_the_action_before_anything_is_sent(HttpStatusCode status, string message)
        {
            // An expiry a year away lies outside the 5-day window, so no rotation is expected. The
            // fake answers every path with the theory's status and an empty body.
            var (cloud, spectrum) = await RunApInvoiceAsync(
                new { ClientId = "c", ClientSecret = "s1", UseEnhancedSecurity = true, SecretExpirationDate = DateTime.Now.AddYears(1), NumberDaysToRotateBeforeExpires = 5 },
                path => (status, new JObject()));

            // /connect/token is the only Spectrum call, so the invoice is never sent. The action
            // closes as Failed with the status's message in its first error text: 415 gives the
            // Enhanced Security message and 401 the client ID/secret one.
            Assert.Equal(new[] { "/connect/token" }, spectrum.Requests.Select(r => r.Path));
            var closed = cloud.ClosedActions.Single().Body;
            Assert.Equal("Failed", (string)closed["status"]);
            Assert.Contains(message, (string)closed["resultData"]["Errors"][0]["Text"]);
        }

        [Fact]
        public async Task An_enhanced_connection_becomes_the_system_configuration_and_an_unknown_one_stops_the_job()
        {
            // An enhancedAuthentication connection that lists two companies. Building a Cache
            // Writer job with it must succeed, and the job's mapper is then called directly.
            var connection = new TestConnection
            {
                ConnectionDefinitionKey = "enhancedAuthentication",
                ConfigurationJson = JsonConvert.SerializeObject(new
                {
                    oAuthClientId = Guid.Empty, tokenUrl = "https://spectrum.example:8482/connect/token", clientId = "c", clientSecret = "s",
                    authorizationId = "AUTH-2", connectionString = "Server=db", companyConfigurations = new[] { new { companyCode = "AB" }, new { companyCode = "CD" } },
                    clientSecretExpiration = "2030-01-01T00:00:00"
                })
            };
            using var job = await SpectrumJob.BuildAsync("spectrum/gl/1 Cache Writer", new { }, SpectrumJob.SystemConfig(), new FakeCloud(), connection: connection);

            // The mapper gets the key, the connection JSON and the stock system JSON, and returns
            // new system JSON. ApiRootUrl is the token URL without its path, and each listed
            // company gets the shared authorization id, the connection string, enhanced security
            // and a 32-day rotation window.
            var mapped = JObject.Parse(job.Container.Resolve<IConnectionMapper>().ToSystemConfig(connection.ConnectionDefinitionKey, connection.ConfigurationJson, SpectrumJob.SystemConfig().ToString()));
            Assert.Equal(("https://spectrum.example:8482", true), ((string)mapped["ApiRootUrl"], (bool)mapped["IsConnection"]));
            Assert.Equal(new[] { "AB AUTH-2 Server=db True 32", "CD AUTH-2 Server=db True 32" }, mapped["SpectrumCompanyConfigs"].Select(c =>
                $"{c["CompanyCode"]} {c["AuthorizationId"]} {c["ConnectionString"]} {c["ApiBearerCredentials"]["UseEnhancedSecurity"]} {c["ApiBearerCredentials"]["NumberDaysToRotateBeforeExpires"]}"));

            // With a key the part has no services for, BuildAsync itself throws, and the message
            // names the key.
            connection.ConnectionDefinitionKey = "windowsAuthentication";
            var error = await Assert.ThrowsAsync<Exception>(() => SpectrumJob.BuildAsync("spectrum/gl/1 Cache Writer", new { }, SpectrumJob.SystemConfig(), new FakeCloud(), connection: connection));
            Assert.Equal("Unable to find services for definition key windowsAuthentication", error.Message);
        }

        /// <summary>
        /// Builds one row element per code with error_code, desc and column children derived from
        /// the code; for example, E gives desc d-E and column c-E.
        /// </summary>
        private static XmlElement[] Returned(params string[] codes)
        {
            var document = new XmlDocument();
            return codes.Select(code =>
            {
                var row = document.CreateElement("row");
                row.InnerXml = $"<error_code>{code}</error_code><desc>d-{code}</desc><column>c-{code}</column>";
                return row;
            }).ToArray();
        }

        [Fact]
        public void The_first_returned_row_decides_success_and_every_row_is_reported()
        {
            // Only the first row's code counts: S alone succeeds, W before E succeeds, and E
            // before S fails.
            Assert.True(Returned("S").Succeeded());
            Assert.True(Returned("W", "E").Succeeded());
            Assert.False(Returned("E", "S").Succeeded());

            // GetErrors reports the rows as Bad Request with one error per row, in order. Each
            // error takes its text from desc, its single source from column, and a Description
            // detail that names the code.
            var errors = Returned("E", "W").GetErrors();
            Assert.Equal("Bad Request", errors.Code);
            Assert.Equal(new[] { "d-E c-E Spectrum Error Code: E", "d-W c-W Spectrum Error Code: W" },
                errors.Errors.Select(e => $"{e.Text} {e.Source.Single()} {((System.Collections.Generic.IDictionary<string, object>)e.Details)["Description"]}"));
        }
    }
}
