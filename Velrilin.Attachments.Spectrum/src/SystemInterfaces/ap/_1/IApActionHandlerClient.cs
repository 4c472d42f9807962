/*
 * Two synchronous AP subcontract actions, each taking a JObject request and a per-call
 * authentication token and returning a SpectrumDataExchangeResult.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1 {
    public interface IApActionHandlerClient {
        SpectrumDataExchangeResult AddSubcontract(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddSubcontractPhase(JObject request, string authenticationToken);
    }
}
