/*
 * Updates a single contract item. The "__key" is completed into a full key: a KeyID is looked up
 * from the natural fields, or the natural fields from a KeyID. That item is loaded into the form,
 * input values and custom fields are applied, JCCo is re-activated, and the form is saved. Cache
 * changes then come from ContractServices.GetChgLineCacheChanges for the resolved key. The work is
 * synchronous, and each result is wrapped in a completed task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly.Timeout;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using FormExtensions = Velrilin.Attachments.Vista.FormTooling.FormExtensions;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Velrilin.Attachments.Vista.jc.v2._Models;

namespace Velrilin.Attachments.Vista.jc.v2.contracts.chg_line
{
    public class ChgLineContractsHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
{
    public ChgLineContractsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
    {
    }

    protected override Form CreateForm(IDbTransaction transaction)
    {
        // Here the form code and the key-property argument are both "JCCI".
        return FormFactory.LoadForm<Form>("JCCI", transaction, "JCCI");
    }
    
     /// <summary>
     /// Not async: every return path wraps its result with Task.FromResult.
     /// </summary>
     protected override Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<ContractsKey>();

            using (GetOpenConnection())
            {
                // A null result means the key could not be resolved, and it becomes a NotFound
                // failure built inline.
                key = GetFullContractKey(transaction, key);
                
                if (key == null)
                {
                    return Task.FromResult(Failed(new ActionErrorResponse()
                    {
                        Code = ActionErrorResponseCode.NotFound,
                        Errors = new List<DetailedError>() { new() { Text = "No records for provided key found in Vista DB" } }
                    }));
                }
                
                // Load valid JCCI record to act upon
                form.Load(key.KeyID, transaction, false);
                
                // Activate and set main properties
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                // Double-activate JCCo, as form.Load causes deactivation as the primary key is composite
                form.SetFormPropertyAndActivate(-1, form.GetProperty("JCCo").Value, transaction);

                // Process custom fields in the main object, if sent
                if (inputObject["__custom_fields"] is JObject mainObjCustomFields)
                {
                    // Custom fields are applied only when "__custom_fields" is a JSON object; any
                    // other token type is skipped.
                    form.SetFormPropertiesAndActivateFromJToken(mainObjCustomFields, transaction);
                }

                // The save's result rows are discarded, because the cache changes are built from
                // the resolved key instead.
                var (success, _, validationResults) = form.Save(transaction);

                if (!success)
                {
                    return Task.FromResult(Failed(validationResults.ConvertToDefaultActionErrorResponse()));
                }
                
                var writeResult = new ChangeRemoveActionSuccessOutput();
                
                // Get records for cacheWriter
                var cacheObjects = ContractServices.GetChgLineCacheChanges(SystemConfig, Logger, key);

                return Task.FromResult(Success(writeResult, cacheObjects));
            }
            
        }

    /// <summary>
    /// A KeyID of 0 means the key is treated as natural-only, and the KeyID is looked up. Any other
    /// KeyID is used to fill in the natural fields. Either lookup may return null, which the caller
    /// reports as NotFound.
    /// </summary>
    private ContractsKey? GetFullContractKey(IDbTransaction transaction, ContractsKey contractKey)
    {
        // Incase of JCCI, first get full key
        if (contractKey.KeyID == 0)
        {
            return ContractServices.GetJCCIKeyID(contractKey, transaction);
        }
        else
        {
            return ContractServices.GetJCCINaturalKey(contractKey, transaction);
        }
    }
    
}
}
