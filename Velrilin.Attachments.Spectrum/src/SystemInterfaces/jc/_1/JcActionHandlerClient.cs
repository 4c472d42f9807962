/*
 * Sends job and phase write requests to the Spectrum data exchange services. Each method creates a
 * fresh service object at the configured API root and sets the caller's token on it. It then
 * stamps the company's Authorization_ID into the request and passes the request, with an operation
 * name, to the base class's InvokeFromJObject.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SpectrumDataExchange.jc.Jobs;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public class JcActionHandlerClient : DataExchangeActionHandlerClientBase, IJcActionHandlerClient
    {
        public JcActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
        {
        }

        public SpectrumDataExchangeResult AddJob(JObject request, string authenticationToken)
        {
            var service = new AddJobService(SystemConfig.ApiRootUrl);
            service.AuthenticationToken = authenticationToken;

            // The request is modified in place. Company_Code must be present, because a missing
            // one gives a null token whose ToString throws. JObject.Add also throws if
            // Authorization_ID is already present, so the same JObject cannot be sent through
            // these methods twice.
            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return InvokeFromJObject(service, "AddJob", request);
        }

        public SpectrumDataExchangeResult AddJobPhase(JObject request, string authenticationToken)
        {
            var service = new AddPhaseService(SystemConfig.ApiRootUrl);
            service.AuthenticationToken = authenticationToken;

            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            
            return InvokeFromJObject(service, "AddPhase", request);
        }

        public SpectrumDataExchangeResult UpdateJob(JObject request, string authenticationToken)
        {
            var service = new UpdateJobService(SystemConfig.ApiRootUrl);
            service.AuthenticationToken = authenticationToken;

            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return InvokeFromJObject(service, "UpdateJob", request);
        }
    }
}
