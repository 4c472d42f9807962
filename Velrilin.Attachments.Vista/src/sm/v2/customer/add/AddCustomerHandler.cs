/*
 * Creates a service-management customer through the "SMCustomer" form and returns its full key
 * with a cache update. A new record is added for the input company, then the input and any
 * "__custom_fields" values are applied, validated and saved. Input contacts are then added in the
 * same transaction. The saved row is read back through CustomerCacheChange for a cache upsert. A
 * validation, save or contact failure returns a failed result at once.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Optional;
using Optional.Unsafe;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.sm.v2.customers;
using Velrilin.Attachments.Vista.sm.v2.customers._Models;
using Velrilin.Attachments.Vista.sm.v2.customers._Validation;
using Velrilin.Attachments.Vista.sm.v2.customers._CustomerContacts;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.sm.v2.customer.add
{
    public class AddCustomerHandler : FormV2BasedActionHandler<CustomerKey>
    {
        public AddCustomerHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMCustomer", transaction);
        }

        protected override async Task<FormResult<CustomerKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // SMCo and Customer come straight from the input because the contact key built below
            // needs them.
            var companyId = inputObject["SMCo"].Value<int>();
            var customerId = inputObject["Customer"].Value<int>();

            form.Add(transaction, companyId);

            // CustGroup is read right after Add and before any input is applied, so the contacts
            // below get the group the form holds at this point.
            var groupId = form.GetProperty("CustGroup").GetValue<int>();
            form.ActivateFormProperties(new[] { "CustGroup" });

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            if(inputObject["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // AlternateBillTo is read from the raw input, not the form; a missing token gives
            // null, which skips the bill-to check.
            var validationResults = CustomerValidation.Validate(form, inputObject["AlternateBillTo"]?.Value<string>());
            if(validationResults.Any())
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.BadRequest,
                    Errors = validationResults
                });
            }

            // Runs after validation, so Active is defaulted to "Y" only for a record that is about
            // to be saved.
            form.ApplyDefaultValueIfNotSet("Active", "Y", transaction);

            var (success, responseItems, errors) = form.Save(transaction);

            if(!success)
            {
                return Failed(errors.ConvertToDefaultActionErrorResponse());
            }

            // Contacts are added only after the customer saves, and only when the input holds an
            // array; any other value there is ignored.
            if(inputObject["Contacts"] != null && inputObject["Contacts"] is JArray)
            {
                var customerKey = new CustomerKey
                {
                    SMCo = companyId,
                    CustGroup = groupId,
                    Customer = customerId
                };

                var contactResults = CustomerContactsService.AddContacts(customerKey, inputObject["Contacts"], transaction);

                if(!contactResults.success)
                {
                    return Failed(contactResults.errors.ConvertToDefaultActionErrorResponse());
                }
            }

            // The key is built from the first saved row rather than the input, which fills in
            // SMCustomerID; each value is parsed from its string form.
            var responseItem = responseItems.First();

            var customerKeyResult = new CustomerKey
            {
                SMCustomerID = int.Parse(responseItem["SMCustomerID"].ToString()),
                SMCo = int.Parse(responseItem["SMCo"].ToString()),
                CustGroup = int.Parse(responseItem["CustGroup"].ToString()),
                Customer = int.Parse(responseItem["Customer"].ToString()),
            };

            var cacheChanges = new CustomerCacheChange(SystemConfig, Logger)
                .GetCacheChanges(customerKeyResult.SMCo, customerKeyResult.SMCustomerID);

            return Success(customerKeyResult, cacheChanges);
        }
    }
}
