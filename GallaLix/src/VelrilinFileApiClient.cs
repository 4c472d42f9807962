/*
 * Downloads a file's bytes from an absolute URL using one of two HTTP clients from the factory,
 * chosen by the URL's host. GetFileBytesFromUrl is the only entry point. It sends hosts containing
 * "portal" or "service" to the portal client and all others to the app network client. Both paths
 * throw a plain Exception with the status code and URL on an unsuccessful response or a body that
 * fails IsAny.
 */
using PriviNia.Core.Extensions;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GallaLix
{
    public static class VelrilinFileApiClient
    {
        public static async Task<byte[]> GetFileBytesFromUrl(IHttpClientFactory clientFactory, string urlToFileBytes)
        {
            // The URL must be absolute; Uri throws on a relative or malformed string before any
            // client is created.
            var uri = new Uri(urlToFileBytes);

            // This is a substring match on the lowercased host, so "files.myservice.net" counts as
            // legacy just as "portal.example.com" does.
            var isPortalHost = uri.Host.ToLower().Contains("portal");
            var isServiceHost = uri.Host.ToLower().Contains("service");

            var isLegacyHost = isPortalHost | isServiceHost;

            if (isLegacyHost)
                return await GetFileBytesFromUrlUsingLegacyClient(clientFactory, urlToFileBytes);

            return await GetFileBytesFromUrlUsingAppNetworkClient(clientFactory, urlToFileBytes);
        }

        private static async Task<byte[]> GetFileBytesFromUrlUsingAppNetworkClient(IHttpClientFactory clientFactory, string urlToFileBytes)
        {
            HttpClient client = clientFactory.CreateAppNetworkClient();

            var response = await client.GetAsync(urlToFileBytes);

            if (!response.IsSuccessStatusCode)
                throw new Exception($"Could not retrieve File Bytes Status Code: {response.StatusCode} URL: {urlToFileBytes}");

            var content = await response.Content.ReadAsByteArrayAsync();

            if (content.IsAny())
                return content;

            throw new Exception($"Could not retrieve File Bytes Status Code: {response.StatusCode} URL: {urlToFileBytes}");
        }

        private static async Task<byte[]> GetFileBytesFromUrlUsingLegacyClient(IHttpClientFactory clientFactory, string urlToFileBytes)
        {
            HttpClient client = clientFactory.CreateVelrilinPortalClient();
            // Cleared so the request depends only on the absolute URL passed to GetAsync.
            client.BaseAddress = null;

            var host = new Uri(urlToFileBytes).Host.ToLower();
            var labels = host.Split('.');
            // This takes the second-to-last host label: "cdn.velrilin.com" gives "velrilin",
            // "files.portal.example.co.uk" gives "co", and a one-label host like "localhost" gives
            // an empty string.
            var domainLabel = labels.Length >= 2 ? labels[labels.Length - 2] : string.Empty;

            // Hosts outside the two named domains are requested without the portal client's
            // default headers.
            if (domainLabel != "velrilin" && domainLabel != "brimeto")
            {
                client.DefaultRequestHeaders.Clear();
            }

            var response = await client.GetAsync(urlToFileBytes);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsByteArrayAsync();

                if (content.IsAny())
                {
                    return content;
                }
            }

            // Reached on a failed status or on a body that fails IsAny; in the second case the
            // message shows a success code.
            throw new Exception($"Could not retrieve File Bytes Status Code: {response.StatusCode} URL: {urlToFileBytes}");
        }
    }
}
