/*
 * Creates a customer bill-to in Spectrum from a queued action and reports the stored record as
 * cache changes. First the input JSON is completed: a Billto_Code is generated when missing and
 * phone and fax fields are sanitized. Then a token is obtained for the company, the record is sent
 * through the AR action client, and the row is read back by its three key values. A failure at the
 * token, the add or the read-back ends the action as failed.
 */
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_bill_to.upsert
{
    public class UpsertArCustomerBilltoActionHandler : SpectrumActionHandlerBase
    {
        protected readonly IArActionHandlerClient _actionHandlerClient;
        /// <summary>
        /// Built here from the same configuration; it picks a new Billto_Code and reads the saved
        /// record back.
        /// </summary>
        protected readonly ArCustomerBillToDataReader _dataReader;

        public UpsertArCustomerBilltoActionHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IArActionHandlerClient actionHandlerClient,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new ArCustomerBillToDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var customerBillToJObject = JObject.Parse(actionInstance.InputJson);

            var companyCode = customerBillToJObject["Company_Code"]?.ToString();
            // An empty or missing Billto_Code is replaced with the customer's next numeric code.
            // In that case Company_Code and Customer_Code must be present, because they are read
            // without a null check.
            if (string.IsNullOrEmpty(customerBillToJObject["Billto_Code"]?.ToString()))
            {
                customerBillToJObject["Billto_Code"] = _dataReader.GetNextBillToCode(customerBillToJObject["Company_Code"].ToString(), customerBillToJObject["Customer_Code"].ToString());
            }

            var fieldNames = new string[] { "AltPhone", "AltFax" };
            // The object is passed by ref, so the sanitizer may replace the instance that the rest
            // of this handler uses.
            CommonFieldsSanitizer.SanitizeTelephoneFaxNumber(ref customerBillToJObject, fieldNames);

            TokenApiResponseModel token = await GetAuthenticationToken(companyCode, cancellationToken);
            if (token.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(token.GetErrorResult());
            }

            SpectrumDataExchangeResult result = _actionHandlerClient.AddCustomerBillto(customerBillToJObject, token.AccessToken);
            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }
            // The read-back uses the Billto_Code sent to Spectrum, including a generated one, and
            // its result is the basis for both the cache changes and the returned keys.
            JToken spectrumObject = _dataReader.GetSpectrumObject(customerBillToJObject["Company_Code"].ToString(), customerBillToJObject["Customer_Code"].ToString(), customerBillToJObject["Billto_Code"].ToString());

            if (spectrumObject == null)
            {
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "BadRequest",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = $"Could not find the new record on Spectrum database for CacheChanges. Company_Code: {customerBillToJObject["Company_Code"]} Customer_Code: {customerBillToJObject["Customer_Code"]}, Billto_Code: {customerBillToJObject["Billto_Code"]}"
                        }
                    }
                });
            }

            var cacheChanges = GetCacheChanges(actionInstance, spectrumObject, "upsert");
            // The returned key values come from the stored row, not from the input JSON.
            return QueuedActionHandlerOutcome.Successful(new
            {
                CompanyCode = spectrumObject["Company_Code"],
                CustomerCode = spectrumObject["Customer_Code"],
                BilltoCode = spectrumObject["Billto_Code"],
            }, cacheChanges);
        }
    }
}
