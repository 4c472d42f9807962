/*
 * Handles a queued request to update an existing contract master. The current row is loaded inside
 * a transaction, the properties present in the input JSON are copied onto it, and the names of
 * those properties form the column list for the update. The row is found by KeyID when the input
 * has one, and otherwise by company and formatted contract number. The response and the upsert
 * cache change are both built from the merged record after commit. Any exception is logged and
 * returned as a failed outcome.
 */
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractMasterActionHandler
{
    public class UpdateContractMasterActionHandler : ActionHandlerBase
    {
        public UpdateContractMasterActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var objectToUpdate = JObject.Parse(actionInstance.InputJson);
                var contractObject = objectToUpdate.ToObject<ContractMaster>();

                using (var conn = DatabaseMutator.GetOpenConnection())
                {
                    using (var trans = conn.BeginTransaction())
                    {
                        IEnumerable<ContractMaster> contracts;
                        ContractMaster contractMasterToUpdate;
                        // Single throws when zero rows or several rows match. An unknown key or
                        // contract therefore ends in the catch block with nothing updated.
                        if (contractObject.KeyId != null)
                        {
                            contracts = await DatabaseMutator.Select<ContractMaster>("bJCCM", new Dictionary<string, object> { { "KeyID", contractObject.KeyId } }, conn, trans);
                            contractMasterToUpdate = contracts.Single();
                        }
                        else
                        {
                            // The formatted value is written back into the JObject, so the Select
                            // filter, the re-deserialized object and the later update parameters
                            // all use the same contract string. A request without a Contract
                            // property fails here with a null reference.
                            objectToUpdate["Contract"] = DatabaseMutator.ContractFormatter.GetFormattedValue(objectToUpdate["Contract"].ToString());
                            contractObject = objectToUpdate.ToObject<ContractMaster>();
                            contracts = await DatabaseMutator.Select<ContractMaster>("bJCCM", new Dictionary<string, object> { { "JCCo", contractObject.JcCo }, { "Contract", objectToUpdate["Contract"].ToString() } }, conn, trans);
                            contractMasterToUpdate = contracts.Single();
                        }

                        // Only properties sent in the request are overwritten. Names are matched
                        // to C# property names by reflection, which is case-sensitive, so a JSON
                        // key that differs in case or has no matching property is skipped
                        // silently.
                        foreach (var jcmProperty in objectToUpdate)
                        {
                            var parseObject = contractMasterToUpdate.GetType().GetProperty(jcmProperty.Key);
                            if (parseObject != null)
                                parseObject.SetValue(contractMasterToUpdate, GetPropValue(contractObject, jcmProperty.Key));
                        }

                        // The update is always filtered on JCCo and Contract, even when the row
                        // was found by KeyID. Those two names and "KeyID" are removed from the
                        // list of columns passed for updating.
                        var conditionColumns = new List<string> { "JCCo", "Contract"};
                        await DatabaseMutator.Update(contractMasterToUpdate,
                            objectToUpdate.Properties().Where(p => p.Name != "KeyID" && !conditionColumns.Contains(p.Name)).Select(p => p.Name).ToList(),
                            conditionColumns, objectToUpdate.ToObject<Dictionary<string, object>>(), null, conn, trans);

                        trans.Commit();

                        // Both the response and the cache changes are built only after Commit.
                        // They come from the merged database record, not from the raw input.
                        return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Successful(GetResponseData(contractMasterToUpdate), GetCacheChanges(actionInstance, contractMasterToUpdate));
                    }
                }

            }
            catch (Exception exc)
            {
                // Unlike the create handler, this returned message also includes the exception
                // message.
                var errorMsg =
                    $"An error occured in {nameof(UpdateContractMasterActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}. Exception : {exc.Message}";
                Logger.Error(errorMsg, exc, null);
                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(new {error = new {message = errorMsg}});
            }
        }

        private static object GetCacheChanges(ActionInstance actionInstance, ContractMaster contract)
        {
            // For KeyId 42 the entry is an upsert keyed "keyid/42" with the whole merged record as
            // data. It is stored under the same code/version/data/url-part path that the create
            // handler uses.
            var payload = new[] {new {action = "upsert", key = $"keyid/{contract.KeyId}", data = contract}};
            var output = new Dictionary<string, object>();
            var cachePath =
                $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            output[cachePath] = JArray.FromObject(payload);
            return output;
        }

        private static object GetResponseData(ContractMaster contract)
        {
            return new
            {
                jccc = contract.JcCo,
                contract = contract.Contract,
                description = contract.Description,
                keyId = contract.KeyId
            };
        }
    }
}
