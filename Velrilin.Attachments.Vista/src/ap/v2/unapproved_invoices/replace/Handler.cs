/*
 * Replaces an existing unapproved AP invoice in one transaction. Its lines are deleted, the header
 * is loaded, overwritten from the input and saved, and the input's lines are added back. The
 * invoice is found from the input's __key, by KeyID or by the APCo, UIMth and UISeq natural key.
 * An unresolved key fails with "Not Found", unlike the remove action, which succeeds. Any failed
 * step returns before Commit, so the old lines and header are restored on rollback. On success,
 * the response and cache changes are built from the saved record.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ap.v2.unapproved_invoices;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Velrilin.Attachments.Vista.FormTooling.FormExtensions;
namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices.replace {
    public class Handler : ApUnApprovedInvoiceActionHandlerBase
    {
        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Completes synchronously on the calling thread, and the task only wraps the outcome.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) =>
            Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var inputJson = JObject.Parse(actionInstance.InputJson);

                var key = inputJson.SelectToken("__key");
                long? keyId = key["KeyID"]?.Value<long>();
                int? APCo = key["APCo"]?.Value<int>();
                int? UISeq = key["UISeq"]?.Value<int>();
                DateTime? UIMth = key["UIMth"]?.Value<DateTime>();
                long? invoiceKeyId = GetInvoiceKeyIdFromKey(keyId, APCo, UISeq, UIMth);

                if (!invoiceKeyId.HasValue)
                {
                    return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                }

                using (var connection = GetOpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    // Lines go first so the new line set never mixes with the old one. The result
                    // is ignored, because an invoice with no lines deletes zero line rows and is
                    // still replaced.
                    RemoveLines(invoiceKeyId.Value, transaction);

                    var form = GetApHeaderForm(transaction);
                    // The header form starts from the stored record for the resolved key ID,
                    // rather than from Add as in the create action.
                    form.Load(invoiceKeyId.Value, transaction);

                    var (successful, records, vResults) = MapAndSaveInvoiceHeader(form, inputJson, transaction);

                    if (!successful)
                    {
                        return QueuedActionHandlerOutcome.Failed(vResults.ConvertToDefaultActionErrorResponse());
                    }

                    // First throws InvalidOperationException when nothing was saved, which the
                    // catch below reports as a not-found key.
                    var saveResults = records.First();
                    // Unlike the add action, this does not check LineItems first, so how a missing
                    // or empty array is handled is left to AddLineItemsToInvoice.
                    var (isSuccessfulAdd, _, vResult) = AddLineItemsToInvoice(inputJson, saveResults, transaction);
                    if (!isSuccessfulAdd)
                    {
                        return QueuedActionHandlerOutcome.Failed(vResult.ConvertToDefaultActionErrorResponse());
                    }

                    transaction.Commit();

                    // Values come from the saved record, so the response reflects what was stored
                    // rather than what was sent.
                    var UISequence = int.Parse(saveResults["UISeq"].ToString());
                    var date = saveResults["UIMth"].ToString();
                    var AP_Co = int.Parse(saveResults["APCo"].ToString());
                    var KeyId = (long?)long.Parse(saveResults["KeyID"].ToString());

                    var changes = GetCacheChanges(
                        AP_Co,
                        KeyId.Value);

                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        co = AP_Co,
                        invoiceDate = date,
                        invoiceSequence = UISequence,
                        invoiceKeyId = KeyId
                    }, changes);

                }
            }
            catch (InvalidOperationException ex)
            {
                // Any InvalidOperationException, including one from an empty save result, is
                // reported as a not-found key, and the real message goes only to the log.
                Logger.Warn(ex.Message, ex);
                return QueuedActionHandlerOutcome.Failed(new { errors = new[] { new { description = "Record Not found based on provided key." } } });
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message, ex);
                return QueuedActionHandlerOutcome.Failed(new { errors = new[] { new { description = ex.Message, exceptiondetails = ex.StackTrace } } });
            }
        }
    }
}
