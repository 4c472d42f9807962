/*
 * Adds an HttpClient extension that GETs an object-cache endpoint under the appnetwork path and
 * returns the Id of the data object it sends back.
 */
using Newtonsoft.Json;
using Velrilin.Core.InterfaceSystem;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    public static class AppNetworkClientExtesions
    {
        public static async Task<int> GetProjectDataObjectId(this HttpClient appNetworkClient, string ObjectCacheEndpoint)
        {
            var response = await appNetworkClient.GetAsync($"appnetwork/{ObjectCacheEndpoint}", CancellationToken.None).ConfigureAwait(false);

            DataObject dataObject = null;

            if (response.IsSuccessStatusCode)
            {
                dataObject = JsonConvert.DeserializeObject<DataObject>(await response.Content.ReadAsStringAsync());
            }

            // A non-success status or a null body yields 0, which looks the same as a real Id of
            // 0.
            return dataObject?.Id ?? 0;
        }
    }
}
