/*
 * Handles a queued action that changes an existing quote detail line through the MSQuoteDetail
 * form, with the transaction supplied by the FormV2 base handler through CreateForm. The detail is
 * found from the __key input and loaded. It is then updated from the input and again from
 * __custom_fields, checked against its quote header, and saved. On success the parent quote record
 * is reloaded and returned as the cache change, keyed by the header KeyID. A missing detail or
 * header returns before Save, and failed validation returns the save's validation errors.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ms.v2.quotes._Models;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ms.v2._Form;

namespace Velrilin.Attachments.Vista.ms.v2.quotes.change_detail
{
    public class ChangeQuoteDetailHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeQuoteDetailHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("MSQuoteDetail", transaction, "MSCo");
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            long? detailKeyId = await RetrieveKeyIdAsync(inputObject["__key"], transaction);

            if (!detailKeyId.HasValue)
            {
                return NotFound().WithError("__key", $"No records for provided key found in Vista DB");
            }

            // The form is loaded from the stored detail first, so the input values are applied on
            // top of the existing record.
            form.Load(detailKeyId.Value, transaction, false);

            // set the properties excepting __custom_fields
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            var customFieldsToken = inputObject.SelectToken("__custom_fields");

            // custom_fields are set separately in order to clear out vista fields that
            // might have been using those custom_fields previously.
            if (customFieldsToken != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFieldsToken, transaction);
            }

            // MSCo and Quote are read from the form after the input was applied, so a changed
            // Quote value is the one checked against MSQH.
            var (quoteKeyId, quoteType) = await GetQuoteInfo(form.GetProperty("MSCo").GetValue<int>(), form.GetProperty("Quote").Value.ToString(), transaction);

            if (quoteType == null)
            {
                return BadRequest().WithError("Quote", "Invalid 'Quote'. No quote header found for this company");
            }

            // Phase is only kept for job quotes.
            if (quoteType != "J" && form.GetProperty("Phase").Value != null)
            {
                form.SetFormPropertyAndActivate("Phase", null, transaction);
                Logger.Warn("Field 'Phase' will be ignored.");
            }

            var (formSaveSuccess, _, validationResults) = form.Save(transaction);

            if (!formSaveSuccess)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            var handlerOutput = new ChangeRemoveActionSuccessOutput();
            var quote = new MsQuotesDataReader(SystemConfig, Logger);
            // The cache payload is the parent quote record, keyed by the parent quote KeyID.
            var data = quote.GetQuote(quoteKeyId);

            if (data == null)
            {
                Logger.Warn($"Could not find Quote record for KeyID: {quoteKeyId}");
            }

            // This is called even when data is null; the warning above is the only sign of a
            // missing quote.
            var cacheChanges = QuotesForm.GetCacheChanges(quoteKeyId, data);

            return Success(handlerOutput, cacheChanges);
        }

        /// <summary>
        /// Returns the parent quote's KeyID and type; a missing quote returns (0, null).
        /// </summary>
        private async Task<(long, string)> GetQuoteInfo(int msCo, string quote, IDbTransaction transaction)
        {
            var queryParams = new
            {
                MSCo = msCo,
                Quote = quote
            };
            var quoteObject = await transaction.Connection.QueryFirstOrDefaultAsync(@"SELECT KeyID, QuoteType from MSQH with (NOLOCK) WHERE MSCo = @MSCo AND Quote = @Quote", queryParams, transaction) as IDictionary<string, object>;

            // KeyID is parsed through its string form, so any numeric column type converts to
            // long.
            return quoteObject == null ? (0, null) : (long.Parse(quoteObject["KeyID"].ToString()), quoteObject["QuoteType"].ToString());
        }

        public static async Task<long?> RetrieveKeyIdAsync(JToken inputKey, IDbTransaction transaction)
        {
            // A KeyID in the key takes precedence. It is checked for existence in MSQD, and null
            // is returned if it is absent, with no fallback to MSCo, Quote and Seq.
            var keyId = inputKey["KeyID"];

            if (keyId != null)
            {
                return await transaction.Connection.ExecuteScalarAsync<long?>(
                    @"SELECT KeyID 
                        FROM 
                            MSQD WITH (NOLOCK)
                        WHERE 
                            KeyID = @KeyID",
                    new
                    {
                        KeyID = keyId.Value<long>()
                    }, transaction);
            }

            // Without a KeyID, the key is bound as a QuoteDetailKey whose MSCo, Quote and Seq
            // properties fill the parameters. For example, {MSCo:1, Quote:"Q1", Seq:3} finds that
            // line, and no match yields null.
            return await transaction.Connection.ExecuteScalarAsync<long?>(@"SELECT KeyID 
                   FROM 
                     MSQD WITH (NOLOCK)
                   WHERE 
                    MSCo = @MSCo AND 
                    Quote = @Quote AND
                    Seq = @Seq", inputKey.ToObject<QuoteDetailKey>(), transaction);
        }
    }
}
