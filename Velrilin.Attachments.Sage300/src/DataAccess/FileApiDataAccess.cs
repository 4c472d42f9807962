/*
 * Fetches a file's bytes from a URL by handing the injected HTTP client factory and the URL to a
 * static file API helper, which does the download.
 */
using PriviNia.Core.Extensions;
using GallaLix;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.DataAccess
{
    public class FileApiDataAccess : IFileApiDataAccess
    {
        private IHttpClientFactory _clientFactory;
        private HttpClient _velrilinPortalClient;
        
        public FileApiDataAccess(IHttpClientFactory httpClientFactory)
        {
            _clientFactory = httpClientFactory;
            _velrilinPortalClient = _clientFactory.CreateVelrilinPortalClient();
            // With BaseAddress cleared, any request sent through this client must carry an
            // absolute URI.
            _velrilinPortalClient.BaseAddress = null;
        }

        public async Task<byte[]> GetFileFromUrl(string url)
        {
            return await VelrilinFileApiClient.GetFileBytesFromUrl(_clientFactory, url);
        }
    }
}
