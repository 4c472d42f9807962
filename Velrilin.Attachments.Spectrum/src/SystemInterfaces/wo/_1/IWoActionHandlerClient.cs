/*
 * Declares one wo/1 call that adds a site address from a JSON request and an authentication token.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1
{
    public interface IWoActionHandlerClient
    {
        SpectrumDataExchangeResult AddWOSiteAddress(JObject request, string authenticationToken);
    }
}
