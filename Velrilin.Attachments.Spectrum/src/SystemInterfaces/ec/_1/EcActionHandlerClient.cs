/*
 * Forwards equipment-cost requests to the Spectrum web service. Each method builds a service
 * object on the configured API root URL and attaches the caller's authentication token. It then
 * looks up the company settings for the request's Company_Code and adds that company's
 * Authorization_ID to the request. Finally it hands the request and an operation name to
 * InvokeFromJObject.
 */
using System.Net.Http;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Exceptions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories.@add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    public class EcActionHandlerClient : DataExchangeActionHandlerClientBase, IEcActionHandlerClient
    {
        public EcActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
        {
        }

        public SpectrumDataExchangeResult AddMeterReading(JObject request, string authenticationToken)
        {
            AddEquipMeterReadingService sendRequest = new AddEquipMeterReadingService(SystemConfig.ApiRootUrl);
            sendRequest.AuthenticationToken = authenticationToken;
            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            // The request object itself is changed, and JObject.Add throws if it already has an
            // Authorization_ID property, so callers must not set one. A request without
            // Company_Code throws on the line above.
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(sendRequest, "AddEquipMeterReading", request);
        }

        public SpectrumDataExchangeResult AddEquipment(JObject request, string authenticationToken)
        {
            var sendRequest = new Spectrum.DataExchange.EC.Equipment.AddEquip_ReqService(SystemConfig.ApiRootUrl);
            sendRequest.AuthenticationToken = authenticationToken;
            var spectrumCompanyConfig = GetSpectrumCompanyConfig(request["Company_Code"].ToString());
            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);
            return InvokeFromJObject(
                sendRequest, "AddEquip_Req", request);
        }
    }
}
