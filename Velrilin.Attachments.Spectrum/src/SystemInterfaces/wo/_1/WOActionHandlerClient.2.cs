/*
 * Adds work-order site addresses in Spectrum. It builds a service invoker against the configured
 * API root, attaches the caller's token, adds the company's authorization ID to the request, and
 * invokes the AddWOSiteAddress operation.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SpectrumDataExchange.WO.Sites;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1
{
    public class WoActionHandlerClient : DataExchangeActionHandlerClientBase, IWoActionHandlerClient
    {
        public WoActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
        {
        }

        public SpectrumDataExchangeResult AddWOSiteAddress(JObject request, string authenticationToken)
        {
            var invoker = new AddWOSiteAddressService(SystemConfig.ApiRootUrl);
            invoker.AuthenticationToken = authenticationToken;
            var companyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            // This modifies the caller's JObject in place. JObject.Add throws if an
            // Authorization_ID property is already present.
            request.Add("Authorization_ID",  companyConfig.AuthorizationId);
            return InvokeFromJObject(invoker, "AddWOSiteAddress", request);
        }
    }
}
