using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Core
{
    public partial class VelrilinNetworkApiClient
    {
        public async Task<UpdateDataObjectResponse> UpdateDataObjectAsync(
            string subscriberCode,
            DataObjectPath dataObjectPath,
            object dataObjectBody,
            string key,
            string keyName = null,
            CancellationToken cancellationToken = default)
        {
            // The record is addressed under the same cache path that CreateDataObjectAsync posts
            // to, by its key value; keyName names the property that holds the key when it is not
            // the default one.
            var uriSegment = $"appnetwork/subscribers/{subscriberCode}/{dataObjectPath.PartnerSystemCode}/{dataObjectPath.SystemInterfaceCode}/{dataObjectPath.SystemInterfaceVersion}/data/{dataObjectPath.DataObjectCode}/cache/{Uri.EscapeDataString(key)}";
            if (keyName != null)
            {
                uriSegment += $"?keyName={Uri.EscapeDataString(keyName)}";
            }

            var updateResponse = await _httpClient.PutAsJsonAsync(uriSegment, dataObjectBody, cancellationToken);

            // Same three outcomes as CreateDataObjectAsync; the success body has no fields, so it
            // is not read.
            if (updateResponse.IsSuccessStatusCode)
            {
                return new UpdateDataObjectResponse(updateResponse, new UpdateDataObjectSuccessfulResponse());
            }
            else if (updateResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var content = await updateResponse.Content
                    .ReadAsAsync<VelrilinNetworkBadRequestResponse>(cancellationToken);
                return new UpdateDataObjectResponse(updateResponse, content);
            }
            else
            {
                return new UpdateDataObjectResponse(updateResponse, false);
            }
        }
    }
}
