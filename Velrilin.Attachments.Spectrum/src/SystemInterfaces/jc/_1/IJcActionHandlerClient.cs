/*
 * Declares jc/1 calls to add a job, add a job phase and update a job, each sending a JSON request
 * with an authentication token.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public interface IJcActionHandlerClient
    {
        SpectrumDataExchangeResult AddJob(JObject request, string authenticationToken);


        SpectrumDataExchangeResult AddJobPhase(JObject request, string authenticationToken);


        SpectrumDataExchangeResult UpdateJob(JObject request, string authenticationToken);

    }
}
