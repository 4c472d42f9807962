/*
 * Models the result of an HTTP call to the network. A base class holds the message and a success
 * flag, and generic variants also store a parsed success body and, optionally, a bad-request body.
 * An unbuffered variant parses the body only on demand. The accessors throw
 * InvalidOperationException instead of returning a body that does not apply, and IsSuccessful
 * comes from whichever constructor the caller picks, not from the status code.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velrilin.Core
{
    public class VelrilinNetworkResponse<TSuccessResponse, TBadRequestResponse>
        : VelrilinNetworkResponse
    {
        private readonly TSuccessResponse _successResponse;
        private readonly TBadRequestResponse _badRequestResponse;

        public TSuccessResponse SuccessResponse
        {
            get
            {
                // Guards on the stored flag, not the status code, so a response built with
                // isSuccessful true but no body yields default here.
                if (!IsSuccessful)
                {
                    throw new InvalidOperationException("The response was not successful.");
                }
                return _successResponse;
            }
        }

        public TBadRequestResponse BadRequestResponse
        {
            get
            {
                // Checks the actual HTTP status rather than IsSuccessful, so a 500 built with the
                // flag false throws here, while a 400 returns its stored body, or default if it
                // was built through the flag-only constructor.
                if (HttpResponseMessage.StatusCode != HttpStatusCode.BadRequest)
                {
                    throw new InvalidOperationException("The response was not a bad request.");
                }
                return _badRequestResponse;
            }
        }

        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, TSuccessResponse responseBody)
            : this(httpResponseMessage, true, responseBody, default(TBadRequestResponse))
        {

        }

        /// <summary>
        /// Marks the response unsuccessful, but the status code, not this choice, still governs
        /// BadRequestResponse.
        /// </summary>
        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, TBadRequestResponse badRequestBody)
            : this(httpResponseMessage, false, default(TSuccessResponse), badRequestBody)
        {

        }

        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful)
            : base(httpResponseMessage, isSuccessful)
        {
        }

        public VelrilinNetworkResponse(
            HttpResponseMessage httpResponseMessage,
            bool isSuccessful,
            TSuccessResponse successResponse,
            TBadRequestResponse badRequestResponse)
            : base(httpResponseMessage, isSuccessful)
        {
            _successResponse = successResponse;
            _badRequestResponse = badRequestResponse;
        }
    }

    public class VelrilinNetworkResponse<TSuccessResponse>
        : VelrilinNetworkResponse
    {
        private readonly TSuccessResponse _successResponse;

        public TSuccessResponse SuccessResponse
        {
            get
            {
                if (!IsSuccessful)
                {
                    throw new InvalidOperationException("The response was not successful.");
                }
                return _successResponse;
            }
        }

        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful)
            : base(httpResponseMessage, isSuccessful)
        {
        }

        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, TSuccessResponse successResponse)
            : base(httpResponseMessage, true)
        {
            _successResponse = successResponse;
        }
    }

    public class VelrilinNetworkResponse
    {
        public HttpResponseMessage HttpResponseMessage { get; }
        public bool IsSuccessful { get; }
        public HttpStatusCode HttpStatusCode => HttpResponseMessage.StatusCode;

        public VelrilinNetworkResponse(HttpResponseMessage httpResponseMessage, bool isSuccessful)
        {
            // A null message is rejected here because HttpStatusCode and the typed accessors
            // dereference it.
            HttpResponseMessage = httpResponseMessage ?? throw new ArgumentNullException(nameof(httpResponseMessage));
            IsSuccessful = isSuccessful;
        }
    }

    public class VelrilinNetworkResponseUnbuffered<T>
        : VelrilinNetworkResponse
    {
        public VelrilinNetworkResponseUnbuffered(HttpResponseMessage httpResponseMessage, bool isSuccessful)
            : base(httpResponseMessage, isSuccessful)
        {
        }

        /// <summary>
        /// Reads the content only when asked, so the body stays on the HttpResponseMessage until
        /// this is awaited, and an unsuccessful response throws before any read.
        /// </summary>
        public async Task<T> GetResponseBodyAsync()
        {
            if (!IsSuccessful)
            {
                throw new InvalidOperationException("Response was not successful.");
            }
            return await HttpResponseMessage.Content.ReadAsAsync<T>();
        }
    }
}
