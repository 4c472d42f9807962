/*
 * Applies edits to an existing contract record. The key in "__key" is resolved to a contract,
 * which is loaded into the form by its KeyID. Top-level values, "__custom_fields" and "JBInfo" are
 * then copied onto the form and it is saved. After a successful save, the contract is read again
 * and sent as an upsert under "jc/2/data/contracts". A missing record returns NotFound, and
 * validation failures return the save's errors.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using FormExtensions = Velrilin.Attachments.Vista.FormTooling.FormExtensions;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.jc.v2._Models;

namespace Velrilin.Attachments.Vista.jc.v2.contracts.change
{
    public class ChangeContractHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        /// <summary>
        /// One reader per handler instance, used both for the lookup before the save and the one
        /// after it.
        /// </summary>
        private readonly DataReader _dataReader;

        public ChangeContractHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _dataReader = new DataReader(SystemConfig, Logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("JCCM", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var contractsKey = inputObject["__key"].ToObject<ContractsKey>();
            // The lookup happens before any form work, so an unknown key returns NotFound with the
            // error attached to "__key".
            var existingContract = GetContract(contractsKey);
            if (existingContract == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }
            
            // The form is loaded by the KeyID taken from the found record, not by a KeyID in the
            // input.
            form.Load(existingContract["KeyID"].Value<long>(), transaction, false);
            
            // Activate FormProperties requiring it
            form.ActivateFormProperties(new[] { "TaxGroup", "DefaultBillType", "CustGroup", "SecurityGroup" });
            
            // Top-level values are applied first; the "__custom_fields" and "JBInfo" sections
            // follow, each only when present in the input.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            if (inputObject.SelectToken("__custom_fields") != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject.SelectToken("__custom_fields"), transaction);
            }
            
            
            if (inputObject.SelectToken("JBInfo") != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject.SelectToken("JBInfo"), transaction);
            }

            // The save runs in the caller's transaction; on success the first form result supplies
            // the KeyID for the cache key.
            var (success, formResults, validationResults) = form.Save(transaction);
            
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }
            
            var saveResult = formResults.First();
            var writeResult = new ChangeRemoveActionSuccessOutput();
            
            // Get records for cacheWriter
            var contract = GetContract(contractsKey);
            var cacheObjects = new Dictionary<string, List<CacheChange>>
            {
                {
                    "jc/2/data/contracts", new List<CacheChange>
                    {
                        new()
                        {
                            Data = contract,
                            Key = $"keyid/{saveResult["KeyID"]}",
                            Operation = "upsert"
                        }
                    }
                }
            };
            
            return Success(writeResult, cacheObjects);
        }

        /// <summary>
        /// Returns null when no contract matches, logging the key as JSON for diagnosis.
        /// </summary>
        private JObject GetContract(ContractsKey contractsKey)
        {
            var existingObject = _dataReader.GetViewpointObject(contractsKey);

            if (existingObject == null)
            {
                Logger.Warn($"Could not find Contract record. __key: {JObject.FromObject(contractsKey)}");
            }
            
            return existingObject;
        }
    }
}
