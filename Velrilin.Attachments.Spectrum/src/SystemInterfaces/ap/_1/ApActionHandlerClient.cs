/*
 * Sends subcontract and subcontract-phase updates to Spectrum through generated service proxies.
 * Each method builds a proxy on the configured API root, attaches the caller's token, and looks up
 * the company settings by the request's Company_Code. It then adds that company's Authorization_ID
 * to the caller's JObject in place and hands the request and an operation name to the base class's
 * InvokeFromJObject.
 */
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.DataExchange.AP.Subcontract;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    public class ApActionHandlerClient : DataExchangeActionHandlerClientBase, IApActionHandlerClient
    {
        public ApActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
        {
        }

        public SpectrumDataExchangeResult AddSubcontract(JObject request, string authenticationToken)
        {
            UpdateSubcontractService.UpdateSubcontractService service = new UpdateSubcontractService.UpdateSubcontractService(SystemConfig.ApiRootUrl);
            service.AuthenticationToken = authenticationToken;
            
            // Company_Code must be present, because a missing property yields null and ToString
            // throws before any call is made.
            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            // JObject.Add throws if Authorization_ID is already present, so each request object
            // can pass through here only once.
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(service, "UpdateSubcontract", request);
        }

        public SpectrumDataExchangeResult AddSubcontractPhase(JObject request, string authenticationToken)
        {
            var service = new UpdateSubcontractPhasesService(SystemConfig.ApiRootUrl);
            service.AuthenticationToken = authenticationToken;

            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(service, "UpdateSubcontractPhases", request);
        }

    }
}
