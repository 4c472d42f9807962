/*
 * Looks up a data object's id by sending a GET to "appnetwork/{ObjectCacheEndpoint}" on the given
 * client and deserializing the body as a DataObject.
 */
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class AppNetworkClientExtesions
    {
        public static async Task<int> GetProjectDataObjectId(this HttpClient appNetworkClient, string ObjectCacheEndpoint)
        {
            var dataObjectResponse = await appNetworkClient.GetAsync($"appnetwork/{ObjectCacheEndpoint}", CancellationToken.None).ConfigureAwait(false);
            DataObject projectDataObject = null;
            if (dataObjectResponse.IsSuccessStatusCode)
            {
                projectDataObject = JsonConvert.DeserializeObject<DataObject>(
                    await dataObjectResponse.Content.ReadAsStringAsync());
            }
            
            // A failed status code, or a body that deserializes to null, yields 0 instead of an
            // id.
            return projectDataObject?.Id ?? 0;
        }
    }
}
