/*
 * Deletes an unapproved AP invoice in one transaction, lines first and then the header, and tells
 * the cache to drop the entry. The target is read from the input's __key, which may carry a KeyID
 * or the APCo, UIMth and UISeq natural key, and is resolved to a database key ID. When nothing
 * resolves, the record is treated as already gone: the action succeeds and still asks the cache to
 * delete its entry.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ap.v2.unapproved_invoices;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices.@remove
{
    public class Handler : ApUnApprovedInvoiceActionHandlerBase
    {
        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {
        }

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
                // Each key part is nullable, so a key that carries only some of these fields still
                // reaches the lookup.
                long? invoiceKeyId = GetInvoiceKeyIdFromKey(keyId, APCo, UISeq, UIMth);

                if (!invoiceKeyId.HasValue)
                {
                    var id = key["KeyID"]?.Value<long>();
                    // The cache key uses the KeyID when one is present and otherwise builds the
                    // natural key. For example, KeyID 42 gives "keyid/42", while APCo 1 and UISeq
                    // 7 without a KeyID give "natural/1/<UIMth>/7".
                    return QueuedActionHandlerOutcome.Successful(
                        new { queued = true },
                        new Dictionary<string, List<CacheChange>>()
                        {
                            { "ap/2/data/unapproved_invoices", new List<CacheChange>(1) { new CacheChange() { Key = id.HasValue ? $"keyid/{id}": $"natural/{key["APCo"]?.Value<int>()}/{key["UIMth"]?.Value<DateTime>()}/{key["UISeq"]?.Value<int>()}", Operation = "delete" }} },
                        });
                }

                using (var connection = GetOpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    // Lines are removed before the header. If the header delete then reports no
                    // rows, returning without Commit rolls the line deletes back too.
                    RemoveLines(invoiceKeyId.Value, transaction);
                    if (!RemoveHeader(invoiceKeyId.Value, transaction))
                    {
                        return QueuedActionHandlerOutcome.Failed(new { errors = new[] { new { description = "No effected rows were returned from the delete action. The Viewpoint user may not have permissions to remove records from Viewpoint." } } });
                    }

                    // Built from the resolved key ID, so it always uses the keyid form, for
                    // example "keyid/42".
                    var changes = new Dictionary<string, List<CacheChange>>() {
                        { "ap/2/data/unapproved_invoices", new List<CacheChange>(1) { new CacheChange() { Key = $"keyid/{invoiceKeyId}", Operation = "delete" }} },
                    };

                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(
                        new { queued = true },
                        changes);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Any InvalidOperationException in the try block is reported as a not-found key,
                // and the real message goes only to the log.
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
