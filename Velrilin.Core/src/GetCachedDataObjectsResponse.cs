/*
 * Holds the HTTP result of a cached-data-objects query. The body carries the items plus Limit,
 * Next and ContinuationToken paging values. The constructors pass the base class either a success
 * flag or a parsed body.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Velrilin.Core
{
    public class GetCachedDataObjectsResponse<T> : VelrilinNetworkResponse<GetCachedDataObjectsResponseBody<T>>
    {
        public GetCachedDataObjectsResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful) : base(httpResponseMessage, isSuccessful)
        {
        }

        public GetCachedDataObjectsResponse(HttpResponseMessage httpResponseMessage, GetCachedDataObjectsResponseBody<T> successResponse) : base(httpResponseMessage, successResponse)
        {
        }
    }

    public class GetCachedDataObjectsResponseBody<TItemType>
    {
        public int Limit { get; set; }
        public string Next { get; set; }

        public string ContinuationToken { get; set; }
        public IEnumerable<TItemType> Data { get; set; }
    }
}
