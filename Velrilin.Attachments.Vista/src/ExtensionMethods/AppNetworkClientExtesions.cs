/*
 * Looks up a data object through an HttpClient and returns its numeric Id.
 */
using Newtonsoft.Json;
using Velrilin.Core.InterfaceSystem;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;

namespace Velrilin.Attachments.Vista.ExtensionMethods
{
    public static class AppNetworkClientExtesions
    {
        /// <summary>
        /// The relative path appnetwork/{ObjectCacheEndpoint} is resolved against the client's base
        /// address. A non-success status, or a body that deserializes to null, returns 0 instead of
        /// throwing, so 0 stands for no result.
        /// </summary>
        public static async Task<int> GetProjectDataObjectId(this HttpClient appNetworkClient, string ObjectCacheEndpoint)
        {
            var dataObjetResponse = await appNetworkClient.GetAsync($"appnetwork/{ObjectCacheEndpoint}", CancellationToken.None).ConfigureAwait(false);

            DataObject dataObject = null;
            if (dataObjetResponse.IsSuccessStatusCode)
            {
                var jsonString = await dataObjetResponse.Content.ReadAsStringAsync();
                dataObject = JsonConvert.DeserializeObject<DataObject>(jsonString);
            }

            return dataObject?.Id ?? 0;
        }
    }
}
