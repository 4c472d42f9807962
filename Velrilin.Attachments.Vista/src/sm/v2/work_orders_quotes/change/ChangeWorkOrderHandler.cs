/*
 * Handles a queued change action for an existing SM work order quote through the V2 form tooling,
 * working inside the transaction it is given. HandleQueuedActionAsync first finds the quote from
 * the __key object and checks that any given customer owns any given service site. It then loads
 * the SMWorkOrderQuote form, applies the top-level input followed by the nested __Customer,
 * __ServiceSite and __custom_fields sections, and saves. The private helpers clear customer or
 * site detail fields when a key number is supplied, and copy a site's own customer onto the form.
 * On success it returns an empty ChangeRemoveSuccess along with the cache changes for the saved
 * quote.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Models;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Service;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using IOrganizationContext = PriviNia.Core.IOrganizationContext;

namespace Velrilin.Attachments.Vista.sm.v2.work_orders_quotes.change
{
    internal class ChangeWorkOrderHandler : FormV2BasedActionHandler<ChangeRemoveSuccess>
    {
        public ChangeWorkOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMWorkOrderQuote", transaction);
        }

        /// <summary>
        /// Both checks that can reject the request (quote not found, customer not owning the site)
        /// run before the form is loaded. A rejected request therefore returns NotFound or Failed
        /// without touching the form.
        /// </summary>
        protected override async Task<
            FormResult<ChangeRemoveSuccess, ActionErrorResponse>
        > HandleQueuedActionAsync (Form form, IDbTransaction transaction, JObject inputObject)
        {
            // This is null when no SMWorkOrderQuote row matches either form of key.
            WorkOrderQuotesKey id = GetWorkOrderQuoteId(inputObject["__key"], transaction);
            if(id == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            // The check uses the company of the stored quote (id.SMCo), not any SMCo sent in the
            // input.
            if(!isCustomerValidForServiceSite(transaction, inputObject, id.SMCo))
            {
                return Failed( new ActionErrorResponse() 
                    { 
                        Code = ActionErrorResponseCode.BadRequest, 
                        Errors = new List<DetailedError>() 
                        { 
                            new DetailedError()
                            {
                                Source = new List<string>(){"__Customer", "__ServiceSite"},
                                Text = $"Not valid ServiceSite [{inputObject["__ServiceSite"]}] for Customer [{inputObject["__Customer"]}]"
                            }
                        }
                    }
                );
            }

            form.Load(id.SMWorkOrderQuoteID, transaction, false);
            form.ActivateFormProperties(new List<string>() { "ServiceCenter", "PRco", "CustomerCountry"});
            WorkOrderQuoteService.FormatRequestedDate(form, transaction, inputObject);
            WorkOrderQuoteService.SetFieldsFromWorkOrder(form, transaction, inputObject);

            // Top-level input fields are applied only after the service helpers have set the
            // requested date and the fields derived from the work order.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            var errors = new List<DetailedError>();

            // Errors from the customer and site setters are collected together, so a request with
            // problems in both gets back both errors in one response.
            DetailedError error = WorkOrderQuoteService.SetNewCustomerForWorkOrderQuotesChange(form, transaction, inputObject, id);
            if(error != null)
            {
                errors.Add(error);
            }

            error = WorkOrderQuoteService.SetNewSiteForWorkOrderQuotesChange(form, transaction, inputObject, id);
            if(error != null)
            {
                errors.Add(error);
            }

            if(errors.Count > 0)
            {
                return Failed( new ActionErrorResponse() 
                    { 
                        Code = ActionErrorResponseCode.BadRequest, 
                        Errors = errors
                    }
                );
            }

            // CustomerCountry is one of the properties activated earlier. Its value becomes the
            // default for ServiceSiteCountry only if that field is not already set.
            string customerCountry = form.GetProperty("CustomerCountry").GetValue<string>();
            form.ApplyDefaultValueIfNotSet("ServiceSiteCountry", customerCountry, transaction);

            // When a Customer number is given, the customer detail fields are cleared; without
            // one, Customer itself is set to null.
            if(inputObject["__Customer"] != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__Customer"], transaction);
                validateCustomerKeys(form, transaction, inputObject);
            }

            if(inputObject["__ServiceSite"] != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__ServiceSite"], transaction);

                validateServiceSiteKeys(form, transaction, inputObject);
                // When a site code is given, the site's own customer, if it has one, is written to
                // Customer and replaces the customer details.
                if(inputObject["__ServiceSite"]["ServiceSite"] != null)
                {
                    setDefaultCustomerFromServiceSite(form, transaction, id.SMCo, inputObject);
                }
            }

            if(inputObject["__custom_fields"] != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__custom_fields"], transaction);
            }

            // On failure, the validation results are converted into the error response; on
            // success, the quote ID is read back from the first saved row to gather cache changes.
            var (successful, rows, validationResults) = form.Save(transaction);
            if (! successful)
            {
                return Failed (validationResults.ConvertToDefaultActionErrorResponse());
            }

            int wrkOrderQuoteId = (int)rows.First()["SMWorkOrderQuoteID"];
            return Success(
                new ChangeRemoveSuccess(),
                new WorkOrderQuoteService(SystemConfig, Logger).GetCacheChanges(wrkOrderQuoteId)
            );
        }

        /// <summary>
        /// Looks up by SMWorkOrderQuoteID when __key has one; otherwise it looks up by the SMCo and
        /// WorkOrderQuote pair, e.g. {"SMCo": 1, "WorkOrderQuote": "Q100"}. FirstOrDefault yields
        /// null when no row matches.
        /// </summary>
        private WorkOrderQuotesKey GetWorkOrderQuoteId (JToken inputKey, IDbTransaction transaction)
        {
            if(inputKey["SMWorkOrderQuoteID"] != null)
            {
                return transaction.Connection.Query<WorkOrderQuotesKey>(
                    @"SELECT * 
                    FROM SMWorkOrderQuote WITH (NOLOCK) 
                    WHERE SMWorkOrderQuoteID = @SMWorkOrderQuoteID", 
                new { SMWorkOrderQuoteID = inputKey["SMWorkOrderQuoteID"].Value<int>() }, transaction
                ).FirstOrDefault();
            }
            return transaction.Connection.Query<WorkOrderQuotesKey>(
                    @"SELECT * 
                        FROM SMWorkOrderQuote WITH (NOLOCK) 
                        WHERE SMCo = @SMCo AND WorkOrderQuote = @WorkOrderQuote", 
                new { SMCo = inputKey["SMCo"].Value<int>(), WorkOrderQuote = inputKey["WorkOrderQuote"].Value<string>() }, transaction
            ).FirstOrDefault();
        }

        private void validateCustomerKeys(Form form, IDbTransaction transaction, JObject inputObject)
        {
            if(inputObject["__Customer"]["Customer"] != null)
            {
                setCustomerOneOfKeysAsNull(form, transaction);
            }
            else 
            {
                form.SetFormPropertyAndActivate("Customer", null, transaction); 
            }
        }

        private void validateServiceSiteKeys(Form form, IDbTransaction transaction, JObject inputObject)
        {
            if(inputObject["__ServiceSite"]["ServiceSite"] != null)
            {
                setServiceSiteOneOfKeysAsNull(form, transaction);
            }
            else 
            {
                form.SetFormPropertyAndActivate("ServiceSite", null, transaction); 
            }
        }
        /// <summary>
        /// The site code is read from the form after the input has been applied, not taken straight
        /// from the request. customerNo is null when the site has no row or no customer, and in
        /// that case the form is left unchanged.
        /// </summary>
        private void setDefaultCustomerFromServiceSite(Form form, IDbTransaction transaction, int smco, JObject inputObject)
        {
            var customerNo = transaction.Connection.ExecuteScalar<long?>(
                @"SELECT Customer FROM vSMServiceSite WHERE SMCo = @SMCo AND ServiceSite = @ServiceSite",
                new {SMCo = smco, ServiceSite = form.GetProperty("ServiceSite").GetValue<string>()},
                transaction: transaction
            );

            if(customerNo != null)
            {
                // Removing __Customer from the input drops the caller's customer section once the
                // site's customer has been set.
                inputObject.Remove("__Customer");
                form.SetFormPropertyAndActivate("Customer", customerNo, transaction);
                setCustomerOneOfKeysAsNull(form, transaction);
            }
        }

        /// <summary>
        /// Sets the six service-site description and address properties to null and activates them.
        /// </summary>
        private void setServiceSiteOneOfKeysAsNull(Form form, IDbTransaction transaction)
        {
            form.SetFormPropertyAndActivate("ServiceSiteDescription", null, transaction);
            form.SetFormPropertyAndActivate("ServiceSiteAddress1", null, transaction);
            form.SetFormPropertyAndActivate("ServiceSiteAddress2", null, transaction);
            form.SetFormPropertyAndActivate("ServiceSiteCity", null, transaction);
            form.SetFormPropertyAndActivate("ServiceSiteState", null, transaction);
            form.SetFormPropertyAndActivate("ServiceSiteZip", null, transaction);
        }

        /// <summary>
        /// Sets the six customer name and address properties to null and activates them.
        /// </summary>
        private void setCustomerOneOfKeysAsNull(Form form, IDbTransaction transaction)
        {
            form.SetFormPropertyAndActivate("CustomerName", null, transaction); 
            form.SetFormPropertyAndActivate("CustomerAddress1", null, transaction);
            form.SetFormPropertyAndActivate("CustomerAddress2", null, transaction);
            form.SetFormPropertyAndActivate("CustomerCity", null, transaction);
            form.SetFormPropertyAndActivate("CustomerState", null, transaction);
            form.SetFormPropertyAndActivate("CustomerZip", null, transaction);
        }

        /// <summary>
        /// Returns true when either the customer or the site code is missing or empty. Otherwise
        /// the site's Customer is compared as a string with the input: {"Customer": 100} reads as
        /// "100" and matches only a site whose customer is also "100". A site that is not found
        /// gives null, and the result is false.
        /// </summary>
        private bool isCustomerValidForServiceSite(IDbTransaction transaction, JObject inputObject, int smco)
        {
            var customer = inputObject["__Customer"]?["Customer"]?.Value<string>();
            var serviceSite = inputObject["__ServiceSite"]?["ServiceSite"]?.Value<string>();
            if(string.IsNullOrEmpty(customer) || string.IsNullOrEmpty(serviceSite))
            {
                return true;
            }
            
            var customerFromDb = transaction.Connection.ExecuteScalar<string>(
                @"SELECT Customer FROM vSMServiceSite WHERE SMCo = @SMCo AND ServiceSite = @ServiceSite",
                new {SMCo = smco, ServiceSite = serviceSite},
                transaction: transaction
            );

            return string.Equals(customerFromDb, customer);
        }
    }
}
