/*
 * Handles a queued upsert of an employee deduction. It copies the three key fields from the
 * input's __key object onto the top level, gets a token for the company, and sends the update
 * through the injected action handler client. It then re-reads the stored row with
 * EmplDeductsAddonsDataReader to build the cache changes and the returned keys.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Unions;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_deducts_addons;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_deducts_addons.upsert
{
    public class UpsertEmployeeDeductionAddonsActionHandler : SpectrumActionHandlerBase 
    {
        protected readonly IPrActionHandlerClient _actionHandlerClient;

        public UpsertEmployeeDeductionAddonsActionHandler(ILogger logger, 
            SpectrumSystemConfig spectrumSystemConfig, 
            IPrActionHandlerClient actionHandlerClient, 
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) :
                base (   logger, 
                         spectrumSystemConfig, 
                         apiClientResolver, 
                         serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
        }
        protected override async Task<QueuedActionHandlerOutcome > InternalHandleQueuedActionAsync (ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var updateDeductionInput = JObject.Parse(actionInstance.InputJson);
            // The input must contain a __key object, because every later step indexes it.
            var keyInput = updateDeductionInput.SelectToken("__key");
            // JObject.Add throws if a property with that name already exists, so the input must
            // not already carry top-level Company_Code, Employee_Code or Vol_Deduct_Code.
            updateDeductionInput.Add("Company_Code", keyInput["Company_Code"]);
            updateDeductionInput.Add("Employee_Code", keyInput["Employee_Code"]);
            updateDeductionInput.Add("Vol_Deduct_Code", keyInput["Vol_Deduct_Code"]);

            // If getting the token fails, the handler returns before any update is sent.
            var tokenResponse = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);
            if ((tokenResponse.GetErrorResult()) != null) { return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult()); }

            // This is a synchronous call that sends the whole input, including __key and the
            // copied keys, with the access token.
            var dataExchangeResult = _actionHandlerClient.UpdateEmployeeDeduction(updateDeductionInput, tokenResponse.AccessToken);

            // verify that there was no error
            if (!dataExchangeResult.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(dataExchangeResult.Error);
            }

            // correctly changes done, get object
            var action = new EmplDeductsAddonsDataReader(SystemConfig, Logger);
            // The row is read back from the database after the update, so the cache holds the
            // stored values rather than the input.
            var cachedObj = action.GetSingleEmployeeDeductionAddon(keyInput["Company_Code"].ToString(), keyInput["Employee_Code"].ToString(), keyInput["Vol_Deduct_Code"].ToString());
            // The re-read row is recorded as an upsert change for this action instance.
            var cacheChanges = GetCacheChanges(actionInstance, cachedObj, "upsert");

            // The returned keys come from the re-read row, so the row must be found. If it is not,
            // cachedObj is null and indexing it throws.
            return QueuedActionHandlerOutcome.Successful(new { Company_Code = cachedObj["Company_Code"], Employee_Code = cachedObj["Employee_Code"], Vol_Deduct_Code = cachedObj["Vol_Deduct_Code"] }, cacheChanges);
        }
    }
}
