/*
 * Handles a queued add-customer action. It parses the input JSON, cleans its phone and fax fields,
 * settles the Customer_Code, gets an access token for the company and sends the customer through
 * IArActionHandlerClient. Customer_Code may arrive as a plain value used as is, or as an object
 * asking for a generated code: either the first free number in range_low..range_high or the next
 * number after the highest numeric code. On success the customer is read back with
 * CustomerDataReader and returned with its keys as an upsert cache change. An empty code, a token
 * error or a failed add ends in a failed outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Newtonsoft.Json;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unit_of_measures;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customers.add
{
    public class AddCustomersHandler : SpectrumActionHandlerBase
    {
        protected readonly IArActionHandlerClient _actionHandlerClient;
        protected readonly CustomerDataReader _dataReader;
        
        public AddCustomersHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IArActionHandlerClient actionHandlerClient,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) :
            base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            this._actionHandlerClient = actionHandlerClient;
            this._dataReader = new CustomerDataReader(spectrumSystemConfig, logger);
        }
        
        /// <summary>
        /// Returns a failed result carrying errMsgOption when customerCode is null or empty, and
        /// null otherwise; the caller treats any non-null result as failure. The message comes from
        /// the branch that produced the code, so an empty code reports why it could not be found.
        /// </summary>
        protected SpectrumDataExchangeResult CheckCustomerCodeError(string companyCode, string customerCode, string errMsgOption)
        {
            if (string.IsNullOrEmpty(customerCode))
            {
                return new SpectrumDataExchangeResult
                {
                    Succeeded = false,
                    Error = new PriviNia.Core.SystemInterface.ActionErrorResponseV1
                    {
                        Code = "NO_SCHEMA_FROM_ONEOF_ERROR",
                        Errors =
                        {
                            new ActionError
                            {
                                Text = errMsgOption, 
                                Source = new List<string> {"AddCustomerHandler"}, 
                                Details = new Dictionary<string, object> {{"Description", $"Spectrum Error: Company_Code: {companyCode} | Customer_Code: {customerCode}"}}
                            }
                        }
                    }
                };
            }
            
            return null;
        }
        
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var customerJObject = JObject.Parse(actionInstance.InputJson);

            var companyCode = customerJObject["Company_Code"]?.ToString();

            var cleanupColumns = new[] {"Fax_Phone", "Phone"};
            // customerJObject is passed by ref, so it may refer to a different object afterwards;
            // all later reads and writes use that object.
            CommonFieldsSanitizer.SanitizeTelephoneFaxNumber(ref customerJObject, cleanupColumns);

            var customerCodeJToken = customerJObject.SelectToken("Customer_Code");
            // The code is taken out here and added back once settled. If the key is absent, or
            // holds something other than an object or a plain value, customerCode and errorMessage
            // both stay empty, and the check below fails with an empty message.
            customerJObject.Remove("Customer_Code");
            
            var errorMessage = string.Empty;
            var customerCode = string.Empty;

            if (customerCodeJToken is JObject customerCodeJObject)
            {
                var customerCodeModel = customerCodeJObject.ToObject<CustomerCode>();

                // A range search needs both bounds. An object with one bound or none takes the
                // next-number path instead.
                if (customerCodeModel.range_high != null && customerCodeModel.range_low != null)
                {
                    var range = this._dataReader.GetCustomerCodesInRange(companyCode, customerCodeModel.range_low.Value, customerCodeModel.range_high.Value);
                    // Picks the first number in low..high that is not already used. Example: for
                    // range 100 to 102 with 100 and 101 taken, Range(100, 3) gives 100, 101, 102,
                    // and removing the used ones leaves 102. When every number is used,
                    // FirstOrDefault returns 0, and the next line turns that into an empty code so
                    // the range message is reported.
                    customerCode = Enumerable.Range(customerCodeModel.range_low.Value, customerCodeModel.range_high.Value - customerCodeModel.range_low.Value + 1).Except(range).FirstOrDefault().ToString();
                    customerCode = customerCode == "0" ? string.Empty : customerCode;
                    errorMessage = "There is no available customer code within the specified range.";
                }
                else
                {
                    customerCode = this._dataReader.GetNextCustomerCode(companyCode);
                    errorMessage = "Error when getting next customer code.";
                }
            }
            else if (customerCodeJToken is JValue customerCodeJValue)
            {
                // A plain value is taken as the code itself; only a null or empty result is
                // rejected.
                customerCode = customerCodeJValue.Value<string>();
                errorMessage = "Invalid customer code.";

            }

            var result = CheckCustomerCodeError(companyCode, customerCode, errorMessage);

            if (result != null) 
                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(result.Error);

            // The code is re-added after the check, so the object sent to AddCustomer holds the
            // settled code as a string.
            customerJObject.Add("Customer_Code", customerCode);
            
            // The token is requested only after the code is settled, and a token error stops the
            // action before anything is sent.
            var token = await this.GetAuthenticationToken(companyCode, cancellationToken);
            var errorResult = token.GetErrorResult();
            if(errorResult != null)
            {
                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(errorResult);
            }
            
            var outcomeResult = _actionHandlerClient.AddCustomer(customerJObject, token.AccessToken);

            if (outcomeResult.Succeeded)
            {                
                // The customer is read back from the database using the keys that were sent, so
                // the returned keys and the cache entry come from the stored record.
                var customer = _dataReader.GetSingleCustomer(customerJObject["Company_Code"].ToString(), customerJObject["Customer_Code"].ToString());
            
                var cacheChanges = GetCacheChanges(actionInstance, customer, "upsert");
                
                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Successful(new { Company_Code = customer["Company_Code"], Customer_Code= customer["Customer_Code"]}, cacheChanges);
            }
            
            return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(outcomeResult.Error);
        }
    }

    /// <summary>
    /// Shape of an object-valued Customer_Code, filled by ToObject with property names that match
    /// the JSON keys; range_low and range_high bound the range search.
    /// </summary>
    public class CustomerCode    
    {

        public string @default { get; set; }

        public int? range_low { get; set; }        

        public int? range_high { get; set; }
 
    }


}
