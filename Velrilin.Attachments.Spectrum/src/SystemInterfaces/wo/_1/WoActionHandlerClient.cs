/*
 * Sends a work-order site address add request. AddWOSiteAddress builds a service object on the
 * system config's API root and attaches the caller's token. It looks up the company config by the
 * request's Company_Code and adds its Authorization_ID, then invokes the service method by name
 * with that JObject.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.SpectrumDataExchange.WO.Sites;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Core;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public class WoActionHandlerClient : DataExchangeActionHandlerClientBase, IWoActionHandlerClient
{
    public WoActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
    {
    }

    public SpectrumDataExchangeResult AddWOSiteAddress(JObject request, string authenticationToken)
    {
        var addWOSiteAddressService = new AddWOSiteAddressService(SystemConfig.ApiRootUrl);
        addWOSiteAddressService.AuthenticationToken = authenticationToken;

        var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
        // The caller's JObject is changed in place, and JObject.Add throws if it already holds
        // Authorization_ID.
        request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

        return InvokeFromJObject(addWOSiteAddressService, nameof(addWOSiteAddressService.AddWOSiteAddress), request);
    }
}
