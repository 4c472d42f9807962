/*
 * Extension methods for HTTP work: a GET that retries transient failures, a text dump of a
 * request/response pair for logging, a header formatter, factories for two named clients, and a
 * multipart file upload. The retry GET builds a single Polly policy on first use, keeps it in a
 * static field and reuses it for every later call on any client. The logging dump calls
 * DumpHeaders for both header blocks. The upload posts to a relative path, so the client needs a
 * base address, such as one configured for the named client.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Polly;
using Polly.Retry;
using System.Text;
using System.Net.Http.Headers;
using System.Linq;
using System.IO;
using System.Web;

namespace PriviNia.Core.Extensions
{
    public static class HttpExtensions
    {

        // Retry logic
        private static AsyncRetryPolicy<HttpResponseMessage> RetryPolicy = null;

        public static async Task<HttpResponseMessage> GetWithRetryAsync(this HttpClient httpClient, string url)
        {
            if (RetryPolicy == null)
            {
                // HandleTransientHttpError covers HttpRequestException, 5xx and 408 responses.
                // Three retries give at most four attempts, with a fixed 15-second wait before
                // each retry, so up to 45 seconds of waiting.
                RetryPolicy = Polly.Extensions.Http.HttpPolicyExtensions.HandleTransientHttpError().WaitAndRetryAsync(
                 3,
                 retryAttempt => TimeSpan.FromSeconds(15),
                 (message, retryCount, delay, context) =>
                 {
                     // Disposes the failed response before the next attempt so its content and
                     // connection are released. Result is null when the attempt threw instead of
                     // returning a response.
                     message.Result?.Dispose();
                 }
                );
            }

            // If the last attempt still fails, a failing response such as a 503 is returned to the
            // caller, not thrown; an exception from the last attempt propagates.
            return await RetryPolicy.ExecuteAsync(async () =>
             {
                 return await httpClient.GetAsync(url);
             });
        }

        /// <summary>
        /// Result to pass to log for http requests
        /// </summary>
        public static async Task<string> RequestResponseToStringAsync(this HttpResponseMessage message, bool includeRequestContent = false, bool includeResponseContent = true)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("***************************");
            sb.AppendLine("REQUEST");
            sb.AppendLine("***************************");

            var request = message.RequestMessage;
            sb.AppendLine("Method: " + request.Method?.ToString());
            sb.AppendLine("Request URI: " + (request.RequestUri == null ? "<null>" : request.RequestUri.ToString()));
            sb.AppendLine("Version: " + request.Version?.ToString());
            if (request.Headers.Any())
            {
                sb.AppendLine("Headers:\r\n" + request.Headers.DumpHeaders());
            }
            sb.AppendLine();
            sb.AppendLine();
            if (includeRequestContent)
            {
                string requestContent = string.Empty;
                try
                {
                    // A failure here, such as a request with no content, becomes a placeholder
                    // line, so the rest of the log text is still built.
                    requestContent = await request.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    requestContent = "<An error occurred while getting the request content: " + ex.Message + ">";
                }
                sb.AppendLine(requestContent);
            }
            else
            {
                sb.AppendLine("(request content excluded)");
            }


            sb.AppendLine();
            sb.AppendLine();


            sb.AppendLine("***************************");
            sb.AppendLine("RESPONSE");
            sb.AppendLine("***************************");
            // For example, a 404 prints "Status Code: 404 NotFound", the numeric code followed by
            // the enum name.
            sb.AppendLine("Status Code: " + (int)message.StatusCode + " " + message.StatusCode);
            sb.AppendLine("Reason Phrase: '" + (message.ReasonPhrase ?? "<null>"));
            sb.AppendLine("Version: " + message.Version?.ToString());

            sb.AppendLine("Content: " + (message.Content == null ? "<null>" : message.Content.GetType().FullName));
            if (message.Headers.Any())
            {
                sb.AppendLine("Headers:\r\n" + message.Headers.DumpHeaders());
            }
            if (includeResponseContent && message.Content != null)
            {
                // Buffers the body so that reading it here does not consume it, and the caller can
                // still read the content afterwards.
                await message.Content.LoadIntoBufferAsync();
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine(await message.Content.ReadAsStringAsync());
            }
            else if (message.Content != null)
            {
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("(response content excluded)");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one "Name: value" line per value, so a header with two values yields two lines
        /// with the same name.
        /// </summary>
        public static string DumpHeaders(this HttpHeaders headers)
        {
            var sb = new StringBuilder();

            foreach (var header in headers)
            {
                string name = header.Key;
                foreach (string value in header.Value)
                {
                    sb.AppendLine(name + ": " + value);
                }
            }
            return sb.ToString();
        }

        // Named Http Clients
        public static HttpClient CreateAppNetworkClient(this IHttpClientFactory httpClientFactory)
        {
            if (httpClientFactory == null)
            {
                throw new ArgumentNullException(nameof(httpClientFactory));
            }
            // The name must match the one used when the client was registered, so that the factory
            // applies that registration's settings.
            return httpClientFactory.CreateClient(AppNetworkHttpClientName);
        }

        public const string AppNetworkHttpClientName = "AppNetwork";

        /// <summary>
        /// Uploads a file to AppNetwork
        /// </summary>
        /// <returns>A tuple containing the File Name, Url and the Uploaded FileId</returns>
        public static async Task<(string fileName, string url, string id)> AppNetworkUploadFile(this HttpClient client, string subscriberCode, Stream fileStream, string fileName)
        {
            int maxFileSizeMB = 200;
            // 200 × 1024 × 1024 = 209,715,200 bytes; the check reads fileStream.Length, so the
            // stream must report a length.
            var maxFileSizeBytes = maxFileSizeMB * 1024 * 1024;
            if (fileStream.Length > maxFileSizeBytes) throw new Exception($"File size is larger than {maxFileSizeMB} MB allowed for the AppNetwork File API.");

            var streamContent = new StreamContent(fileStream);
            // The MIME type is looked up from the file name's extension.
            streamContent.Headers.ContentType = new MediaTypeHeaderValue(System.Web.MimeMapping.GetMimeMapping(fileName));
            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = fileName,
                FileName = fileName
            };

            // Sends two parts: the file name as a text field "Filename" and the file body as
            // "Files".
            MultipartFormDataContent multiContent = new MultipartFormDataContent()
            {
                { new StringContent(fileName), "Filename" },
                { streamContent, "Files" },
            };

            var response = await client.PostAsync($"appnetwork/subscribers/{subscriberCode}/files", multiContent);
            // A non-success status throws here, before the body is parsed.
            response.EnsureSuccessStatusCode();
            // The JSON response must contain string values under "fileName", "url" and "id"; a
            // missing key or a non-string value makes the lookups below throw.
            var responsedfile = await response.Content.ReadAsAsync<Dictionary<string, object>>();

            var newFileName = (string)responsedfile["fileName"];
            var newUrl = (string)responsedfile["url"];
            var newFileId = (string)responsedfile["id"];

            return (fileName: newFileName, url: newUrl, id: newFileId);
        }

        public static HttpClient CreateVelrilinPortalClient(this IHttpClientFactory httpClientFactory)
        {
            if (httpClientFactory == null)
            {
                throw new ArgumentNullException(nameof(httpClientFactory));
            }
            // Same pattern as CreateAppNetworkClient, using the VelrilinPortal client name.
            return httpClientFactory.CreateClient(VelrilinPortalHttpClientName);
        }

        public const string VelrilinPortalHttpClientName = "VelrilinPortal";
    }
}
