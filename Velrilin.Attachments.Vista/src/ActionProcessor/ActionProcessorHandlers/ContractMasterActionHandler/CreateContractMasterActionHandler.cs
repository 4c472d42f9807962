/*
 * Handles a queued request to create a contract master record. The input JSON is deserialized,
 * validated, inserted inside a transaction, and then read back to build the cache change.
 * Validation runs before any connection is opened. The insert is committed before the read-back,
 * which uses its own connection so it sees the committed row. The contract value sent to the
 * database is reformatted by a callback during the insert. Any exception is logged and turned into
 * a failed outcome instead of being propagated.
 */
using Dapper;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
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
    public class CreateContractMasterActionHandler : ActionHandlerBase
    {
        public CreateContractMasterActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var contractMasterToCreate = JObject.Parse(actionInstance.InputJson).ToObject<ContractMaster>();
                var validator = new ContractMasterDownloadValidator(new ContractMasterDatabaseValidator(DatabaseMutator));

                // A true result from ValidateRecordAsync ends the action with a failed outcome
                // that appends the base class ErrorText, and nothing is written to the database.
                if (await ValidateRecordAsync(contractMasterToCreate, new[] { validator }))
                {
                    return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(
                    new
                    {
                        error = new
                        {
                            message = @"Validation failed during creation of Contract Master object in Viewpoint: " + ErrorText
                        }
                    }
                    );
                }
                using (var conn = DatabaseMutator.GetOpenConnection())
                {
                    using (var trans = conn.BeginTransaction())
                    {
                        // The parameter dictionary holds every property of the object, produced by
                        // a JSON round trip. The callback from GetBeforeQueryExecute swaps that
                        // dictionary's Contract entry for the formatted value. The returned key is
                        // stored on the object so the later steps can read the row back.
                        var keyId = await DatabaseMutator.Insert(contractMasterToCreate, JObject.FromObject(contractMasterToCreate).ToObject<Dictionary<string, object>>(), GetBeforeQueryExecute(contractMasterToCreate), conn, trans);
                        contractMasterToCreate.KeyId = keyId;
                        // If Insert throws, Commit is never reached. Disposing the uncommitted
                        // SqlTransaction rolls it back, and the catch block reports the failure.
                        trans.Commit();
                    }
                }

                // A key of zero after commit is treated as a failed insert. It is reported with
                // ErrorText instead of building cache changes.
                if (contractMasterToCreate.KeyId != 0)
                {
                    var data = GetResponseData(contractMasterToCreate);
                    var cacheChanges = await GetCacheChanges(actionInstance, Convert.ToInt32(contractMasterToCreate.KeyId));

                    return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Successful(data, cacheChanges);
                }

                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(new { error = new { message = @"Error during creation of Contract Master object in Viewpoint: " + ErrorText } });
            }
            catch (Exception exc)
            {
                // The returned message carries only the handler name and the action instance id.
                // The exception details go only to the log.
                var errorMsg =
                    $"An error occured in {nameof(CreateContractMasterActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorMsg, exc, null);
                return PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome.Failed(new {error = new {message = errorMsg}});
            }
        }

        /// <summary>
        /// Gets the cache changes.
        /// Temporary logic : Rather then generating the payload for change event from the data of Contract Master object to create,
        ///                   releaing the change event with complete record of contract master. This is because of below mention issue.
        /// Technical Issue: Insert statements for contract master table does not have separte column list but all columns of contract master object. Hence there woluld 
        ///                  not be the way to determine whether some of the columns were explicitely provided in POST request.
        ///                  Hence using 'SELECT' statement to get complete contract master record.
        /// </summary>
        /// <param name="actionInstance">The action instance.</param>
        /// <param name="keyId">The key identifier.</param>
        private async Task<object> GetCacheChanges(ActionInstance actionInstance, int keyId)
        {
            // Single throws when the key matches no row or several rows. That exception surfaces
            // in the handler's catch block, so the action reports failure even though the insert
            // has already been committed.
            Velrilin.Attachments.Vista.CacheWriter.Models.JC.ContractMaster contractMaster;
            using (var conn = DatabaseMutator.GetOpenConnection())
            {
                var record = await conn.QueryAsync<Velrilin.Attachments.Vista.CacheWriter.Models.JC.ContractMaster>(ContractMasterDataReader.GetSqlString(keyId), new { keyId });
                contractMaster = record.Single();

            }

            var contractPayload = new[] { new { action = "insert", data = JObject.FromObject(contractMaster) } };

            var output = new Dictionary<string, object>();
            // For example, code "vista", version "1" and url part "contracts" give
            // "vista/1/data/contracts". That single key maps to a one-element array holding an
            // insert action with the full record read from the database.
            var cachePath = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            output[cachePath] = JArray.FromObject(contractPayload);
            return output;
        }

        /// <summary>
        /// The response fields are read from the object itself, not from the parameter dictionary
        /// that the callback formatted. The only addition is the KeyId assigned after the insert.
        /// </summary>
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

        /// <summary>
        /// The returned callback writes only into the dictionary it receives. It formats the
        /// captured contract number through DatabaseMutator.ContractFormatter, so it must be built
        /// for the same object that is being inserted.
        /// </summary>
        private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute(
            ContractMaster contractMasterToCreate)
        {
            return (mutator, parameters) =>
            {
                parameters["Contract"] = DatabaseMutator.ContractFormatter.GetFormattedValue(contractMasterToCreate.Contract);
            };
        }
    }
}
