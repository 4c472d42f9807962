/*
 * Runs accounts receivable write operations against the Spectrum API. Each of the five methods
 * builds its own service object pointed at SystemConfig.ApiRootUrl and carrying the caller's
 * token. It then looks up the company settings by the request's Company_Code and adds that
 * company's AuthorizationId to the request as Authorization_ID. Finally it passes the service, an
 * operation name and the request to InvokeFromJObject from the base class. The request JObject is
 * changed in place, so the caller sees the added property afterwards.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.DataExchange.AR.ChangeOrder;
using Velrilin.Attachments.Spectrum.SpectrumDataExchange.AR.Customer;
using Velrilin.Attachments.Spectrum.SpectrumDataExchange.AR.UnpostedCashReceipts;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    /// <summary>
    /// Contract for the AR write operations; each takes the request body as a JObject plus a token
    /// and returns the base class's exchange result.
    /// </summary>
    public interface IArActionHandlerClient
    {
        SpectrumDataExchangeResult AddCustomer(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddCustomerBillto(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddReceipts(JObject entryObject, string entryToken);
        SpectrumDataExchangeResult ARChangeRequest(JObject request, string authenticationToken);
        SpectrumDataExchangeResult UpsertChangeOrder(JObject request, string authenticationToken);
    }
    public class ArActionHandlerClient : DataExchangeActionHandlerClientBase, IArActionHandlerClient
    {
        public ArActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
        {
        }

        /// <summary>
        /// The request must hold Company_Code, or the lookup line throws when ToString is called on
        /// null. JObject.Add throws if Authorization_ID is already present, so the same request
        /// object cannot be passed a second time. The other four methods follow both rules.
        /// </summary>
        public SpectrumDataExchangeResult AddCustomer(JObject request, string authenticationToken)
        {
            // A new service object is built on every call, so the token and URL set here belong to
            // this call alone.
            var service = new AddCustomerService(SystemConfig.ApiRootUrl) { AuthenticationToken = authenticationToken };

            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(request["Company_Code"].ToString());

            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            // The string is the operation name given to the base invoker and need not match the
            // method name, as CustomerBillto and AddCash_Receipts below show.
            return this.InvokeFromJObject(service, "AddCustomer", request);
        }
        //--------------------------------------------------------------
        public SpectrumDataExchangeResult ARChangeRequest(JObject request, string authenticationToken)
        {
            var service = new ARChangeRequestService(SystemConfig.ApiRootUrl) { AuthenticationToken = authenticationToken };

            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(request["Company_Code"].ToString());

            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return this.InvokeFromJObject(service, "ARChangeRequest", request);
        }

        //--------------------------------------------------------------
        public SpectrumDataExchangeResult AddCustomerBillto(JObject request, string authenticationToken)
        {
            var service = new CustomerBilltoService(SystemConfig.ApiRootUrl) { AuthenticationToken = authenticationToken };

            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(request["Company_Code"].ToString());

            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return this.InvokeFromJObject(service, "CustomerBillto", request);
        }
        //--------------------------------------------------------------
        public SpectrumDataExchangeResult AddReceipts(JObject request, string authenticationToken)
        {
            var service = new UnpostedCashReceiptsAddService(SystemConfig.ApiRootUrl) { AuthenticationToken = authenticationToken };

            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(request["Company_Code"].ToString());

            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return this.InvokeFromJObject(service, "AddCash_Receipts", request);
        }
        //--------------------------------------------------------------
        public SpectrumDataExchangeResult UpsertChangeOrder(JObject request, string authenticationToken)
        {
            var service = new ARChangeOrderService(SystemConfig.ApiRootUrl) { AuthenticationToken = authenticationToken };

            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(request["Company_Code"].ToString());

            request.Add("Authorization_ID", spectrumCompanyConfig.AuthorizationId);

            return this.InvokeFromJObject(service, "ARChangeOrder", request);
        }

    }

}
