/*
 * Adds a quote price override through the "MSQuotePriceOverrides" form, inside the caller's
 * transaction. A new record is started for the input's MSCo, and then input fields and custom
 * fields are applied. The handler checks Rate, copies company and job data from the quote header,
 * and sets the material group. It then fills defaults and saves. Bad Rate, a missing quote header
 * or failed validation return an error before anything is returned as saved. On success the saved
 * key goes back with cache changes computed by the shared service.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override._Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ms.v2.quote_prc_override.add
{
    internal class AddQuotePrcOverrideHandler : FormV2BasedActionHandler<QuotePrcOverrideKey>
    {
        /// <summary>
        /// Used here only to compute cache changes for the saved KeyID.
        /// </summary>
        private readonly QuotePrcOverridesServices _service;

        public AddQuotePrcOverrideHandler(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _service = new QuotePrcOverridesServices(systemConfig, logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("MSQuotePriceOverrides", transaction);
        }

        protected override async Task<FormResult<QuotePrcOverrideKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // The company is read before any field is applied because form.Add needs it to start
            // the new record.
            var msCo = inputObject["MSCo"].Value<int>();

            form.Add(transaction, msCo);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            //Special Case, if you need to compare two properties this is done after all object properties are applied
            //for someone to make to make a dynamic dynamic check so any form field can be validated 
            var customFields = inputObject["__custom_fields"] as JObject;
            if (customFields != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }
            // Rate is checked after all inputs are applied, so a custom-field Rate is the one
            // validated. A missing value parses as "0" and passes; 0.25 passes; 1.5 or -0.1 fails.
            var rate = decimal.Parse(form.GetProperty("Rate").Value?.ToString() ?? "0");
            if (rate < 0 || rate > 1)
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.BadRequest,

                    Errors = new List<DetailedError>
                    { 
                        new DetailedError 
                        {
                            Source = new List<string> { "Rate" },
                            Text = "Invalid 'Rate'. Value must be between 0 to 1 "
                        } 
                    }
                }) ;                    
            }

            // The quote must exist in MSQH for this MSCo, and it fills JCCo, Job and phase fields
            // before save.
            if (!await LoadQuoteInfoAsync(form, transaction))
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.BadRequest,
                    Errors = new List<DetailedError>
                    {
                        new DetailedError
                        {
                            Source = new List<string> { "Quote" },
                            Text = "Invalid 'Quote'. No quote header found for this company"
                        }
                    }
                });
            }
            // The material group comes from the HQCO row of the MS company, not the job company.
            var matlGroup = await GetMaterialGroupAsync(msCo, transaction);

            form.SetFormPropertyAndActivate("MatlGroup", matlGroup, transaction);

            // These defaults fill only fields still unset. The Rate default of zero matches the
            // earlier check's treatment of a missing Rate.
            form.ApplyDefaultValueIfNotSet("EMC", "E", transaction);
            form.ApplyDefaultValueIfNotSet("Rate", "0.000000", transaction);
            form.ApplyDefaultValueIfNotSet("UnitPrice", "0.00000", transaction);
            form.ApplyDefaultValueIfNotSet("MinAmt", "0.00", transaction);

            var (saveSuccessful, savedForms, validationResults) = form.Save(transaction);
            if (!saveSuccessful)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // The key is built from the first saved form, parsing each column's string form into
            // the key's types.
            var savedForm = savedForms.First();
            var retVal = new QuotePrcOverrideKey
            {
                MSCo = int.Parse(savedForm["MSCo"].ToString()),
                Quote = savedForm["Quote"].ToString(),
                Seq = int.Parse(savedForm["Seq"].ToString()),
                KeyID = int.Parse(savedForm["KeyID"].ToString())
            };
            return Success(retVal, _service.GetCacheChanges(retVal.KeyID));
        }

        /// <summary>
        /// Copies JCCo and Job from the quote header; job quotes ("J") get a phase group, and all
        /// other quote types have Phase cleared. Returns false when no quote header matches.
        /// </summary>
        private async Task<bool> LoadQuoteInfoAsync(Form form, IDbTransaction transaction)
        {
            var msCo = form.GetProperty("MSCo").GetValue<int>();
            var quote = form.GetProperty("Quote").GetValue<string>();

            // The query is filtered by the MSCo and Quote already applied to the form, so it
            // depends on the input having set Quote.
            var data = await transaction.Connection.QueryFirstOrDefaultAsync(
                $@"SELECT JCCo, Job, QuoteType 
                  FROM MSQH WITH (NOLOCK) 
                  WHERE MSCo = @MSCo and Quote = @Quote", new { MSCo = msCo, Quote = quote }, transaction) as IDictionary<string, object>;

            if (data == null)
            {
                return false;
            }
            form.SetProperty("JCCo", data["JCCo"], transaction);
            form.SetProperty("Job", data["Job"], transaction);
            // Any quote type other than "J" has Phase cleared. A job quote instead gets the phase
            // group of the JCCo just copied from the header.
            if (data["QuoteType"].ToString() != "J")
            {
                form.SetFormPropertyAndActivate("Phase", null, transaction);
            }
            else 
            {
                form.SetFormPropertyAndActivate("PhaseGroup", await GetPhaseGroupAsync(form.GetProperty("JCCo").GetValue<int>(), transaction), transaction);
            }
            return true;
        }

         private async Task<object> GetPhaseGroupAsync(int jcCo, IDbTransaction transaction)
         {
             return await transaction.Connection.ExecuteScalarAsync<int>("SELECT PhaseGroup FROM HQCO with (nolock) WHERE HQCo = @MSCo",
                    new { MSCo = jcCo }, transaction);
         }
         /// <summary>
         /// Reads MatlGroup from the HQCO row whose HQCo equals the MS company.
         /// </summary>
         private async Task<int> GetMaterialGroupAsync(int msCo, IDbTransaction transaction)
         {
             return await transaction.Connection.ExecuteScalarAsync<int>("SELECT MatlGroup FROM HQCO with (nolock) WHERE HQCo = @MSCo",
                    new { MSCo = msCo}, transaction);
         }
    }
}
