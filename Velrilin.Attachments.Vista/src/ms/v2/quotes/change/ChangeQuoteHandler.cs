/*
 * Applies a change request to an existing material sales quote through the "MSQuote" form, inside
 * the caller's transaction. It resolves the record from the input's "__key", loads it, and copies
 * the input fields onto the form. For customer quotes it also copies the nested
 * CustomerInvoiceDetail, and for every quote it copies any "__custom_fields". It then clears the
 * fields that do not apply to the quote type and logs them. If the save passes validation, it
 * re-reads the quote with MsQuotesDataReader and returns the cache changes built from that fresh
 * read.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ms.v2._Form;
using Velrilin.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ms.v2.quotes.change
{
    public class ChangeQuoteHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeQuoteHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {

        }


        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("MSQuote", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // A null result means the key did not map to any Vista record, and the handler stops
            // with a not-found error on "__key".
            var keyID = await QuotesForm.RetrieveKeyIdAsync(inputObject["__key"], transaction);

            if (!keyID.HasValue)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            // The record must be loaded before any input is applied, so that the changes land on
            // top of its stored values.
            form.Load(keyID.Value, transaction, false);

            var quoteType = inputObject.Value<string>("QuoteType");

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // This test ignores case, so "c" also brings in CustomerInvoiceDetail. The switch
            // below, however, matches only the exact upper-case letters.
            if (quoteType.Equals("C", StringComparison.InvariantCultureIgnoreCase))
            {
                var customerInvoiceDetail = inputObject.Value<JObject>("CustomerInvoiceDetail");
                if (customerInvoiceDetail != null)
                {
                    form.SetFormPropertiesAndActivateFromJToken(customerInvoiceDetail, transaction);
                }
            }

            // Custom fields are applied last, after the main properties and the invoice detail.
            var customFields = inputObject.SelectToken("__custom_fields");
            if (customFields != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            IEnumerable<string> ignoredFields;
            // The quote type picks which cleaner strips the fields that do not belong to it, and
            // each cleaner returns the names it ignored. Any other value, including a lower-case
            // letter, throws a BusinessException.
            switch (quoteType)
            {
                case "C":
                    ignoredFields = QuotesForm.CleanCustomerIgnoredFields(form, transaction);
                    break;
                case "J":
                    ignoredFields = QuotesForm.CleanJobIgnoredFields(form, transaction);
                    break;
                case "I":
                    ignoredFields = QuotesForm.CleanInventoryIgnoredFields(form, transaction);
                    break;
                default:
                    throw new BusinessException("Unknown QuoteType '" + quoteType + "'");
            }

            // Ignored fields do not fail the request. They are only logged as a warning, for
            // example: Fields 'A','B' will be ignored.
            if(ignoredFields != null && ignoredFields.Any())
            {
                Logger.Warn("Fields " + string.Join(",",ignoredFields.Select(s => "'" + s + "'")) + " will be ignored.");
            }

            (bool success, IEnumerable<IDictionary<string, object>> savedRecords, IEnumerable<ValidationResult> validationResults) =
                form.Save(transaction);
            // When validation fails, the save's results are turned into the default action error
            // response and nothing is read back.
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // ReSharper disable once UnusedVariable
            var keyIdOfSavedRecord = savedRecords.Single();
            
            // Just before this, savedRecords.Single() throws unless the save returned exactly one
            // record. The success output itself carries no data, and the caller gets its result
            // through the cache changes.
            var actionOutput = new ChangeRemoveActionSuccessOutput();

            var reader = new MsQuotesDataReader(SystemConfig, Logger);
            // The quote is read again by its header KeyID so the cache gets the saved state,
            // including the nested details.
            var quote = reader.GetQuote(keyID.Value);
            if(quote == null)
            {
                Logger.Warn($"Could not find Quote record for KeyID: {keyID}");
            }
            // A missing quote is only logged, and the null is still passed to GetCacheChanges.
            var cacheChanges = QuotesForm.GetCacheChanges(keyID.Value, quote);
            return Success(actionOutput, cacheChanges);
        }
    }
}
