/*
 * Updates one vendor by merging the input JSON over its current database row, validating the
 * merged record and writing only the fields present in the input. The existing row is read inside
 * the transaction, converted to the Vendor model, and each input property that matches a Vendor
 * property is overwritten from the typed input. The read, update and commit share one transaction,
 * and any exception, including a bad KeyID or a missing row, becomes a failed outcome. After the
 * commit the row is re-read on a separate connection and returned as a single upsert keyed
 * keyid/{KeyID}.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.VendorActionHandler
{
    public class UpdateVendorActionHandler : ActionHandlerBase
    {
        public UpdateVendorActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var jObject = JObject.Parse(actionInstance.InputJson);
                var vendor = JObject.Parse(actionInstance.InputJson).ToObject<Vendor>();

                // KeyID must be present and parse as an int: "17" passes, while "abc" throws. A
                // missing KeyID makes ToString throw on null, which the catch also turns into a
                // failed outcome.
                if (!Int32.TryParse(jObject["KeyID"].ToString(), out Int32 vendorKeyId))
                {
                    throw new InvalidOperationException("Found vendor with invalid KeyID.");
                }

                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // QueryFirstAsync throws when no row matches, so an unknown key fails the
                    // action.
                    CacheWriter.Models.AP.Vendor vendorEntity = await conn.QueryFirstAsync<CacheWriter.Models.AP.Vendor>(VendorDataReader.GetSqlString(vendor.KeyId), new { keyId = vendor.KeyId }, trans); //fetching existing  Vendor record from viewpoint
                    // The row is round-tripped through JSON to map the cache model onto the Vendor
                    // model by property name.
                    var vendorToUpdate = JObject.FromObject(vendorEntity).ToObject<Vendor>();

                    // Only input names with an exact, case-sensitive Vendor property match are
                    // merged. Fields absent from the input keep their database values.
                    foreach (var prop in jObject)
                    {
                        PropertyInfo propertyInfo = vendorToUpdate.GetType().GetProperty(prop.Key);
                        if (propertyInfo != null)
                        {
                            propertyInfo.SetValue(vendorToUpdate, GetPropValue(vendor, prop.Key), null);
                        }
                    }

                    // Validation sees the merged record, not just the input; a failed check
                    // returns inside the using, so the transaction is rolled back on disposal.
                    if (await ValidateRecordAsync(vendorToUpdate, new VendorDownloadValidator(new VendorDatabaseValidator(DatabaseMutator))))
                    {
                        return GetFailedOutcome("Validation failed during updation of vendor in viewpoint.");
                    }
                    // These fields are never written even when present in the input; KeyID is
                    // still passed as the key column list.
                    var nonUpdatableFields = new[] { "KeyID", "VendorGroup", "Vendor" };
                    // Column names come from the input JSON, so only supplied fields are updated;
                    // values come from the raw input dictionary.
                    await DatabaseMutator.Update(vendorToUpdate,
                                                  jObject.Properties().Where(p => !nonUpdatableFields.Contains(p.Name)).Select(p => p.Name).ToList(),
                                                  new List<string> { "KeyID" },
                                                  jObject.ToObject<Dictionary<string, object>>(), null, conn, trans);

                    trans.Commit();

                    // Cache changes are built only after the commit succeeds.
                    return QueuedActionHandlerOutcome
                          .Successful(new
                          {
                              number = vendorToUpdate.VendorId,
                              keyId = vendorToUpdate.KeyId
                          }, GetCacheChanges(actionInstance, vendorToUpdate));
                }

            }
            catch (Exception e)
            {
                // Every exception type ends here, and the using blocks have already disposed the
                // uncommitted transaction.
                Logger.Error(e.Message, e);
                return GetFailedOutcome(e.Message);
            }

        }

        private object GetCacheChanges(ActionInstance actionInstance, Vendor vendor)
        {
            CacheWriter.Models.AP.Vendor vendorEntity;
            using (var conn = DatabaseMutator.GetOpenConnection())
            {
                vendorEntity = conn.Query<CacheWriter.Models.AP.Vendor>(VendorDataReader.GetSqlString(vendor.KeyId), new { keyId = vendor.KeyId }).Single();
            }

            // For example, KeyId 17 gives keyid/17.
            var changeKey = $"{"keyid"}/{vendor.KeyId}";
            // Serializes as Item1 "upsert", Item2 the key, and Item3 the re-read row.
            var operations = new[] {
                new Tuple<string, string, CacheWriter.Models.AP.Vendor>("upsert", $"{changeKey}", vendorEntity)
            };
            var changeRootKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>
            {
                { changeRootKey, JArray.FromObject(operations) }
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
