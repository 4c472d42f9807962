/*
 * Creates one vendor from the action's input JSON: it validates the vendor, inserts it inside a
 * transaction, and returns its number and new key together with a cache insert operation. The JSON
 * is parsed twice, once into a Vendor and once as a raw object whose fields become the value
 * dictionary for DatabaseMutator.Insert. The transaction is committed only when Insert returns a
 * nonzero key, and that same key decides between success and failure. On success the new row is
 * re-read on a fresh connection, so the cache operation carries the database's copy.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.VendorActionHandler
{
    public class CreateVendorActionHandler : ActionHandlerBase
    {
        public CreateVendorActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var vendorJObj = JObject.Parse(actionInstance.InputJson);
            var vendorToCreate = JObject.Parse(actionInstance.InputJson).ToObject<Vendor>();

            // A true result from ValidateRecordAsync returns a failed outcome. This check runs
            // before any connection opens, and its exceptions are not caught here.
            if (await ValidateRecordAsync(vendorToCreate, new VendorDownloadValidator(new VendorDatabaseValidator(DatabaseMutator))))
            {
                return GetFailedOutcome("Validation failed while creating Vendor object in Viewpoint.");
            }

            try
            {
                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // The raw JSON dictionary, which holds only the fields present in the input,
                    // supplies the values rather than the typed Vendor.
                    vendorToCreate.KeyId = await DatabaseMutator.Insert(vendorToCreate, vendorJObj.ToObject<Dictionary<string, object>>(), null, conn, trans);
                    // A zero key leaves the transaction uncommitted, so disposal rolls it back.
                    if (vendorToCreate.KeyId != 0)
                    {
                        trans.Commit();
                    }
                }
            }
            catch (SqlException e)
            {
                // Only SqlException is caught; other exceptions from Insert propagate to the
                // caller.
                Logger.Error("Sql Exception : " + e.Message, e);
                return GetFailedOutcome("Sql Exception occured : " + e.Message);
            }
            // A zero key yields a failed outcome, and no cache lookup is attempted.
            return vendorToCreate.KeyId != 0 ?
                            QueuedActionHandlerOutcome
                                .Successful(new
                                {
                                    number = vendorToCreate.VendorId,
                                    keyId = vendorToCreate.KeyId
                                }, GetCacheChanges(actionInstance, vendorToCreate))
                            : GetFailedOutcome("Error while creation of vendor object in Viewpoint");
        }

        private object GetCacheChanges(ActionInstance actionInstance, Vendor vendor)
        {
            CacheWriter.Models.AP.Vendor vendorEntity;
            using (var conn = DatabaseMutator.GetOpenConnection())
            {
                // Single requires exactly one row for the new key.
                vendorEntity = conn.Query<CacheWriter.Models.AP.Vendor>(VendorDataReader.GetSqlString(vendor.KeyId), new { keyId = vendor.KeyId }).Single();
            }

            // The Tuple serializes with Item1 and Item2 names, so the operation is Item1 "insert"
            // and Item2 the vendor row.
            var operations = new[] { new Tuple<string, CacheWriter.Models.AP.Vendor>("insert", vendorEntity) };
            var changeKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                { changeKey, JArray.FromObject(operations) }
            };
        }

        /// <summary>
        /// Wraps the message as errors.message, suffixed with " : " and ErrorText.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome
                                .Failed(new
                                {
                                    errors = new
                                    {
                                        message = message + " : " + ErrorText
                                    }
                                });
        }
    }
}
