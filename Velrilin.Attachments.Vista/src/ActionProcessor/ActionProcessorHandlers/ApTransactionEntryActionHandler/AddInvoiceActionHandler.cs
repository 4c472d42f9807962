/*
 * Inserts an AP invoice from a queued action's JSON and returns its key and reference, along with
 * a cache insert of the stored entry. HandleQueuedActionAsync first checks the invoice's company
 * against the configured company list. It then hands the write to ApInvoiceBatchRecord and treats
 * a KeyId of 0 on the result as a failure. GetCacheChanges opens its own connection and reads the
 * entry header and its lines back in one multi-result query. Every exception is caught and
 * reported as a failed outcome.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.CacheWriter.Models.AP;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler
{
    public class AddInvoiceActionHandler : ActionHandlerBase
    {
        /// <summary>
        /// The property is settable, so another IBatchRecord can replace the default built in the
        /// constructor.
        /// </summary>
        public IBatchRecord<ApTransactionEntry> ApInvoiceBatchRecord { get; set; }

        public AddInvoiceActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            // The default record writes through the base class's DatabaseMutator.
            ApInvoiceBatchRecord = new ApInvoiceBatchRecord(DatabaseMutator);
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var apInvoice = JObject.Parse(actionInstance.InputJson).ToObject<ApTransactionEntry>();

                // SingleOrDefault returns 0 when no configured company matches, so company 0 is
                // also rejected. A company listed twice makes it throw, and the catch turns that
                // into a failed outcome.
                var companies = CompanyConfigSquashed.Companies.SingleOrDefault(s => s == apInvoice.Co);
                if (companies == 0)
                {
                    var companyError = $"Cannot write invoice with company {apInvoice.Co} as company does not exist in Viewpoint.";
                    Logger.Error(companyError);
                    return GetFailedOutcome(companyError);
                }

                // The returned entry feeds both the response and the cache reread, so its KeyId
                // must be the stored key.
                var result = await ApInvoiceBatchRecord.InsertAsync(apInvoice);

                return result.KeyId != 0 ? QueuedActionHandlerOutcome.Successful(GetResponseData(result), GetCacheChanges(actionInstance, result)) : GetFailedOutcome("Could not insert invoice");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex.Message);
                return GetFailedOutcome(ex.Message);
            }
        }

        private object GetCacheChanges(ActionInstance actionInstance, ApTransactionEntry transactionEntry)
        {
            TransactionEntry transaction;
            using (var connection = DatabaseMutator.GetOpenConnection())
            {
                // The reader returns two result sets for this KeyId and company: first the entry,
                // then its invoice lines.
                using (var multi = connection.QueryMultiple(ApInvoiceBatchEntryReader.GetSqlString(transactionEntry.KeyId), new { Co = transactionEntry.Co, KeyId = transactionEntry.KeyId }))
                {
                    // Single throws unless exactly one entry row comes back.
                    transaction = multi.Read<TransactionEntry>().Single();
                    // Lines are grouped by the entry key they belong to and then matched to this
                    // entry's KeyId.
                    var lookup = multi.Read<TransactionEntryInvoiceLine>().GroupBy(x => x.TransactionEntryKeyId);
                    // An invoice with no lines gives a null group here and keeps null lines, as the
                    // cache reader of batch entries writes them.
                    transaction.InvoiceLines = lookup.SingleOrDefault(x => x.Key == transaction.KeyId)?.ToArray();
                }
            }

            var actions = new[] {
                new {
                    type = "insert",
                    context = JObject.FromObject(transaction)
                }
            };
            // The route format is Code/Version/data/UrlPart, the same one the batch handlers use.
            var url = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                [$"{url}"] = JArray.FromObject(actions)
            };
        }

        private object GetResponseData(ApTransactionEntry apInvoice)
        {
            return new
            {
                InvoiceKeyId = apInvoice.KeyId,
                ApRef = apInvoice.ApRef
            };
        }

        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                error = message + " : " + ErrorText
            });
        }
    }
}
