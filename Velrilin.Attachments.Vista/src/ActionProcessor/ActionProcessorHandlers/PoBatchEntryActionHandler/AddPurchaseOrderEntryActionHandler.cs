/*
 * Inserts a new purchase order batch entry from a queued action's JSON input and answers with the
 * new key plus a cache change describing the inserted record. HandleQueuedActionAsync deserializes
 * the input, rejects companies absent from the configured company list, inserts through
 * purchaseOrderEntryRecord and treats a zero KeyId as failure. On success GetCacheChanges re-reads
 * the entry and its line items by that key and wraps them as an insert under the data object's
 * path. Any exception becomes a failed outcome carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using CacheWriterModels = Velrilin.Attachments.Vista.CacheWriter.Models.PO;
using QueuedActionHandlerOutcome = PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler
{
    public class AddPurchaseOrderEntryActionHandler : ActionHandlerBase
    {
        /// <summary>
        /// Writer used for the insert, built over the base class's DatabaseMutator in the
        /// constructor; the setter is public, so another IBatchRecord can replace it before a call.
        /// </summary>
        public IBatchRecord<PurchaseOrderEntry> purchaseOrderEntryRecord { get; set; }

        public AddPurchaseOrderEntryActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            purchaseOrderEntryRecord = new PurchaseOrderBatchRecord(DatabaseMutator);
        }

        public override async Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var poEntry = JObject.Parse(actionInstance.InputJson).ToObject<PurchaseOrderEntry>();

                // Companies holds ints, so SingleOrDefault yields 0 when poEntry.Co is not in the
                // list; a Co of 0 is therefore rejected as well.
                if (CompanyConfigSquashed.Companies.SingleOrDefault(s => s == poEntry.Co) == 0)
                {
                    Logger.Error($"Cannot write  purchase order with company {poEntry.Co} as company does not exist in Viewpoint.");
                    return this.GetFailedOutcome($"Cannot write  purchase order with company {poEntry.Co} as company does not exist in Viewpoint.");
                }
                var newRecord = await purchaseOrderEntryRecord.InsertAsync(poEntry);

                // The record returned by InsertAsync carries the stored key; a KeyId still at 0 is
                // reported as a failed insert.
                return newRecord.KeyId != default(int)
                    ? QueuedActionHandlerOutcome.Successful(
                        this.GetResponseData(newRecord),
                        this.GetCacheChanges(actionInstance, newRecord))
                    : this.GetFailedOutcome("Could not insert  purchase order");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return this.GetFailedOutcome(ex.Message);
            }
        }

        private object GetCacheChanges(
            ActionInstance actionInstance,
            PurchaseOrderEntry poEntry)
        {
            CacheWriterModels.PurchaseOrderEntry entry;
            using (var conn = this.DatabaseMutator.GetOpenConnection())
            {
                // The query text depends on the key and returns two result sets, read in order:
                // the entry header, then its line items.
                using (var multi = conn.QueryMultiple(
                    PurchaseOrderBatchEntryDataReader.GetSqlString(poEntry.KeyId),
                    new { Co = poEntry.Co, PurchaseOrderKeyId = poEntry.KeyId }))
                {
                    // Single throws unless exactly one header row comes back, and the catch in
                    // HandleQueuedActionAsync turns that into a failed outcome.
                    entry = multi.Read<CacheWriterModels.PurchaseOrderEntry>(true).Single();

                    // Line items are grouped by their parent key, and only the group matching the
                    // header's KeyId is attached.
                    var poEntryLineItems = multi.Read<CacheWriterModels.PurchaseOrderEntryLineItem>(true).GroupBy(x => x.PurchaseOrderKeyId);
                    entry.PurchaseOrderEntryLineItems = poEntryLineItems.SingleOrDefault(x => x.Key == entry.KeyId).ToArray();
                }
            }
            var cacheChanges = new[]
            {
                new
                {
                    Action = "insert",
                    Data = JObject.FromObject(entry),
                }
            };

            // Changes are keyed by the data object's path, e.g. Code VP, Version 1 and UrlPart po
            // give "VP/1/data/po".
            var cacheChangesDictionary = new Dictionary<string, object>
            {
                {
                    $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}",
                    JArray.FromObject(cacheChanges)
                }
            };

            return cacheChangesDictionary;
        }

        private object GetResponseData(PurchaseOrderEntry poEntry)
        {
            return new
            {
                PurchaseOrderEntryJobLineItemKeyId = poEntry.KeyId,
                PurchaseOrder = poEntry.PO
            };
        }

        /// <summary>
        /// The failure payload is an Errors string joining the message and the base class's
        /// ErrorText with " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Errors = message + " : " + this.ErrorText
            });
        }
    }
}
