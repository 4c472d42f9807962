/*
 * Wraps the HTTP result of queuing an action. The first constructor marks success and keeps the
 * returned body. The second marks failure and keeps the bad-request body. The third sets only the
 * flag, leaving both bodies null.
 */
using System.Net.Http;

namespace Velrilin.Core
{
    public class QueueActionResponse : VelrilinNetworkResponse<QueueActionResponseBody, VelrilinNetworkBadRequestResponse>
    {
        public QueueActionResponse(HttpResponseMessage httpResponseMessage, QueueActionResponseBody responseBody) : base(httpResponseMessage, true, responseBody, null)
        {
        }

        public QueueActionResponse(HttpResponseMessage httpResponseMessage, VelrilinNetworkBadRequestResponse badRequestBody) : base(httpResponseMessage, false, null, badRequestBody)
        {
        }

        public QueueActionResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful) : base(httpResponseMessage, isSuccessful, null, null)
        {
        }
    }

    public class QueueActionResponseBody
    {
        public string Id { get; set; }
    }
}
