/*
 * Updates an existing service-management customer through the "SMCustomer" form. The target row is
 * resolved from "__key" and loaded into the form. The input and any "__custom_fields" values are
 * applied, checked with the same rules as creation, and saved. On success it returns an empty
 * ChangeRemoveSuccess with a cache upsert built from the saved row. A key that matches no row
 * returns not found before the form is touched.
 */
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.sm.v2.customers._Models;
using Velrilin.Attachments.Vista.sm.v2.customers._Validation;

namespace Velrilin.Attachments.Vista.sm.v2.customers.change
{
    public class ChangeCustomerHandler : FormV2BasedActionHandler<ChangeRemoveSuccess>
    {
        public ChangeCustomerHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMCustomer", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveSuccess, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // Resolving the key first lets either SMCustomerID or the three-part key identify the
            // customer, while the form itself loads by SMCustomerID only.
            var customerKey = GetCustomerKey(inputObject["__key"], transaction);

            if (customerKey == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            form.Load(customerKey.SMCustomerID, transaction, false);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            if (inputObject["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // AlternateBillTo comes from the input alone, not the loaded record, so leaving it out
            // of a change skips the bill-to check.
            var validationResults = CustomerValidation.Validate(form, inputObject["AlternateBillTo"]?.Value<string>());
            if (validationResults.Any())
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.BadRequest,
                    Errors = validationResults
                });
            }

            var (success, responseItems, errors) = form.Save(transaction);

            if (!success)
            {
                return Failed(errors.ConvertToDefaultActionErrorResponse());
            }

            // The first saved row supplies SMCo and SMCustomerID for the cache read, each parsed
            // from its string form.
            var responseItem = responseItems.First();

            var cacheChanges = new CustomerCacheChange(SystemConfig, Logger)
                .GetCacheChanges(
                    int.Parse(responseItem["SMCo"].ToString()), 
                    int.Parse(responseItem["SMCustomerID"].ToString()));

            return Success(new ChangeRemoveSuccess(), cacheChanges);
        }

        /// <summary>
        /// SMCustomerID takes precedence; when it is present, any SMCo, CustGroup and Customer in
        /// the key are ignored. Returns null when no row matches, and Dapper fills only the
        /// CustomerKey properties whose names match selected columns.
        /// </summary>
        private CustomerKey GetCustomerKey(JToken inputKey, IDbTransaction transaction)
        {
            if(inputKey["SMCustomerID"] != null)
            {
                return transaction.Connection.Query<CustomerKey>(
                    @"SELECT * 
                    FROM SMCustomer WITH (NOLOCK) 
                    WHERE SMCustomerID = @SMCustomerID",
                    new
                    {
                        SMCustomerID = inputKey["SMCustomerID"].Value<int>()
                    }, transaction)
                    .FirstOrDefault();
            }
            else
            {
                // Without SMCustomerID, the key must carry SMCo, CustGroup and Customer together.
                return transaction.Connection.Query<CustomerKey>(
                        @"SELECT * 
                        FROM SMCustomer WITH (NOLOCK) 
                        WHERE SMCo = @SMCo AND CustGroup = @CustGroup AND Customer = @Customer",
                        new
                        {
                            SMCo = inputKey["SMCo"].Value<int>(),
                            CustGroup = inputKey["CustGroup"].Value<int>(),
                            Customer = inputKey["Customer"].Value<int>()
                        }, transaction)
                        .FirstOrDefault();
            }
        }
    }
}
