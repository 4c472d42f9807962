/*
 * Wraps the result of a data-object update call in the shared network response type. The success
 * body is fixed to an empty type and the bad-request body to the network's error shape. Each
 * constructor only forwards to the matching base constructor, so the one a caller picks sets
 * IsSuccessful and decides which body is stored.
 */
using System.Net.Http;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Core
{
    public class UpdateDataObjectResponse
        : VelrilinNetworkResponse<UpdateDataObjectSuccessfulResponse, VelrilinNetworkBadRequestResponse>
    {
        public UpdateDataObjectResponse(
            HttpResponseMessage httpResponseMessage,
            UpdateDataObjectSuccessfulResponse responseBody)
            : base(httpResponseMessage, responseBody)
        {
        }

        public UpdateDataObjectResponse(
            HttpResponseMessage httpResponseMessage,
            VelrilinNetworkBadRequestResponse badRequestBody)
            : base(httpResponseMessage, badRequestBody)
        {
        }

        public UpdateDataObjectResponse(
            HttpResponseMessage httpResponseMessage,
            bool isSuccessful)
            : base(httpResponseMessage, isSuccessful)
        {
        }

        public UpdateDataObjectResponse(
            HttpResponseMessage httpResponseMessage,
            bool isSuccessful,
            UpdateDataObjectSuccessfulResponse successResponse,
            VelrilinNetworkBadRequestResponse badRequestResponse)
            : base(httpResponseMessage, isSuccessful, successResponse, badRequestResponse)
        {
        }
    }

    /// <summary>
    /// Has no members, so a successful update carries only its HTTP message and status.
    /// </summary>
    public class UpdateDataObjectSuccessfulResponse
    {
    }
}
