/*
 * Sends IC requests to Spectrum web services through the base class's InvokeFromJObject. Both
 * methods follow the same steps. Each creates a service object bound to SystemConfig.ApiRootUrl
 * and the caller's token, and looks up the company configuration named by the request's
 * Company_Code. It then adds that company's Authorization_ID to the request and invokes the named
 * operation with it.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Spectrum.Api.IC.InventoryItems;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.DataExchange.IC.JobRequisitions;
using Newtonsoft.Json.Linq;
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    public class IcActionHandlerClient : DataExchangeActionHandlerClientBase, IIcActionHandlerClient
    {
        public IcActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(spectrumSystemConfig, logger)
        {
        }
        /// <summary>
        /// The request is changed in place. Company_Code must be present, and because JObject.Add
        /// throws on an existing key, the request must not already hold Authorization_ID.
        /// </summary>
        public SpectrumDataExchangeResult ICJobRequisitions(JObject request,string authenticationToken)
        {
            var jrService = new AddJob_ReqsService(SystemConfig.ApiRootUrl)
            {
                AuthenticationToken = authenticationToken
            };

            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(jrService, "AddJob_Reqs", request);

        }
        public SpectrumDataExchangeResult AddInventoryItem(JObject request, string authenticationToken)
        {
            var addInventoryItemService = new AddInv_ReqService(SystemConfig.ApiRootUrl)
            {
                AuthenticationToken = authenticationToken
            };

            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(addInventoryItemService, "AddInv_Req", request);
        }
    }
}
