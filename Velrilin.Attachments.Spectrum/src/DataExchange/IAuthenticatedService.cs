/*
 * Contract for a service that holds a token and writes authentication into WebHeaderCollection
 * headers.
 */
using System.Net;

namespace Velrilin.Attachments.Spectrum.DataExchange
{
    public interface IAuthenticatedService
    {
        string AuthenticationToken { get; set; }

        void SetAuthenticationHeader(WebHeaderCollection headers);
    }
}
