using System.Linq;
using System.Net.Http;

namespace Velrilin.Core
{
    /// <summary>
    /// Carries either the created keys on success or the bad-request body on failure.
    /// </summary>
    public class CreateDataObjectResponse : VelrilinNetworkResponse<CreateDataObjectResponseBody, VelrilinNetworkBadRequestResponse>
    {
        public CreateDataObjectResponse(HttpResponseMessage httpResponseMessage, CreateDataObjectResponseBody responseBody) : base(httpResponseMessage, responseBody)
        {
        }

        public CreateDataObjectResponse(HttpResponseMessage httpResponseMessage, VelrilinNetworkBadRequestResponse badRequestBody) : base(httpResponseMessage, badRequestBody)
        {
        }

        public CreateDataObjectResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful) : base(httpResponseMessage, isSuccessful)
        {
        }
    }

    public class CreateDataObjectResponseBody
    {
        public string[] Keys { get; set; }

        /// <summary>
        /// Picks the one key starting with "__velrilinId" and returns the part after the first
        /// slash, e.g. "__velrilinId/42" gives "42"; throws if more than one key matches or the key
        /// has no slash.
        /// </summary>
        public string VelrilinId => Keys?.SingleOrDefault(s => s.StartsWith("__velrilinId"))?.Split('/')[1];
    }
}
