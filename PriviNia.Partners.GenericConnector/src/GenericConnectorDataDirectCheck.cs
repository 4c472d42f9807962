using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Plugins;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using GnetLogger;
using System.Diagnostics;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// Runs a single data-sync action on the remote API and fails the job when the call does not
    /// succeed.
    /// </summary>
    [ServiceRunner("GenericConnector DataDirect Check", typeof(GenericConnectorDataDirectCheckConfig))]
    public class GenericConnectorDataDirectCheck : ServiceRunner<GenericConnectorDataDirectCheckConfig>
    {
        public GenericConnectorDataDirectCheck(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger) { }

        public override async Task RunAsync()
        {
            // Construct the base URL, ensuring it ends with a '/' because this works wierd if it's not the case
            var baseUrl = Config.UniversalApiUrlBase + (Config.UniversalApiUrlBase.EndsWith("/") ? "" : "/");

            // Create an HTTP client with specified settings
            var client = new HttpClient();
            // The trailing slash matters because a relative URL replaces the last segment of a
            // base address that lacks one.
            client.BaseAddress = new Uri(baseUrl);

            // Set the basic authentication header using credentials from the configuration
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                "Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes($"{Config.Username}:{Config.Password}")));

            // Construct the endpoint URL for the API call
            var url = $"v1/accounts/{OrganizationContext.GetOrganization().OrganizationKey}/DataDirect/{Config.DataDirectIntegrationId}/{Config.ActionName}";

            // Start a stopwatch to measure the call duration
            var callTime = Stopwatch.StartNew();

            // call the API

            var result = await client.PostAsJsonAsync(url, new Dictionary<string, object>());

            // Stop the stopwatch
            callTime.Stop();

            // Check the API response
            if (result.IsSuccessStatusCode)
            {
                // The logged address is the configured base plus the relative path, so it can lack
                // the slash that the request itself used.
                Log.Info($"Call to {Config.UniversalApiUrlBase}{url} finished with {result.StatusCode} in {callTime.ElapsedMilliseconds} ms");
            }
            else
            {
                string contentText = "";
                // Reading the error body must not hide the original failure, so a read error
                // becomes part of the log text.
                try
                {
                    contentText = await result.Content.ReadAsStringAsync();
                }
                catch (Exception e)
                {
                    contentText = "Error reading content: " + e.ToString();
                }

                // An empty body is replaced with a marker so the log still shows that nothing came
                // back.
                if (string.IsNullOrEmpty(contentText))
                {
                    contentText = "<no content returned>";
                }
                // throw an error is the API call did not succeed
                Log.Error($"Call to {Config.UniversalApiUrlBase}{url} finished with {result.StatusCode} in {callTime.ElapsedMilliseconds} ms\r\n{contentText}");
                // Throwing makes the runner treat the job as failed; the details are only in the
                // logged error.
                throw new Exception("Service failed. See Log Message");

            }
        }
    }
}
