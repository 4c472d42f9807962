/*
 * Handles a queued request to attach a downloaded file to a single AP batch entry line. It follows
 * the same flow as the header attachment handler, but resolves the key against APLB with its own
 * query. That query accepts either a KeyID or the full natural key down to APLine. The
 * DmAttachment is tied to the line's KeyID under the APLB table and the APEntryDetail form, and
 * lookup misses and thrown errors are returned as Failed outcomes.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries.add_lineitem_attach
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    using Dapper;

    using GnetLogger;
    using GnetLogger.Models;

    using PriviNia.Core;
    using PriviNia.Core.SystemInterface;

    using Newtonsoft.Json.Linq;

    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Attachments.Vista.dm.v2.attachments;
    using Velrilin.Attachments.Vista.dm.v2.attachments.add;
    using Velrilin.Core.InterfaceSystem;

    public class Handler : DmAttachmentAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IHttpClientFactory clientFactory)
            : base(systemConfig, logger, organizationContext, clientFactory)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                JObject jData = JObject.Parse(actionInstance.InputJson);

                // The download begins before the key lookup so the two overlap; the bytes are
                // awaited only after the attachment record is built.
                var fileBytesTask = this.GetFileBytesFromUrl(jData["URLToFileBytes"].ToString());

                var key = jData.Value<JObject>("__key");

                (int Co, DateTime Mth, int BatchId, int KeyID) = this.GetKey(key);

                // GetKey returns a default tuple when no APLB row matches, so KeyID 0 marks a
                // missing line and ends the request as Not Found.
                if (KeyID == 0)
                {
                    this.Logger.ErrorFormat("Record not found. Key: {0}", key);
                    return QueuedActionHandlerOutcome.Failed(
                        new { Message = "Not Found", Errors = new[] { new { Text = $"Record not found. Key: {key}" } } });
                }

                var mthStr = Mth.ToString("s");

                // KeyField carries the line's own KeyID, for example "KeyID=17", not the KeyID of
                // its header.
                var attachment = new DmAttachment()
                                     {
                                         Description = jData["Description"]?.ToString(),
                                         DocAttchYN = "Y",
                                         KeyField = $"KeyID={KeyID}",
                                         IsEmail = "N",
                                         HQCo = Co,
                                         FormName = "APEntryDetail",
                                         OrigFileName = jData["OrigFileName"].ToString(),
                                         TableName = "APLB",
                                         AttachmentTypeID = jData["AttachmentTypeID"]?.Value<int>()
                                     };
                attachment.FileContent = await fileBytesTask;

                return await this.InsertDmAttachment(attachment);
            }
            catch (InvalidOperationException x)
            {
                // InvalidOperationException gets a fixed not-found message; every other exception
                // returns its own message.
                Logger.Warn(x.Message, x);
                return QueuedActionHandlerOutcome.Failed(
                    new { Errors = new[] { new { Text = "Record Not found based on provided key." } } });
            }
            catch (System.Exception x)
            {
                Logger.Warn(x.Message, x);
                return QueuedActionHandlerOutcome.Failed(new { Errors = new[] { new { x.Message } } });
            }
        }

        /// <summary>
        /// Matches an APLB row either by KeyID or by all five natural key parts.
        /// QueryFirstOrDefault takes the first row, and the aliases Item1 to Item4 line the columns
        /// up with the tuple positions in order.
        /// </summary>
        private (int Co, DateTime Mth, int BatchId, int KeyID) GetKey(JObject input)
        {
            string sql = @"
SELECT
    -- this order must match GetKey return signature order!
    Co Item1, Mth Item2, BatchId Item3, KeyID Item4
FROM
    APLB (NOLOCK)
WHERE
    -- either by KeyId (if provided)
    (KeyID = @KeyId)
    -- or by natural (if provided)
    OR (Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND BatchSeq = @BatchSeq AND APLine = @APLine)
";

            using (var conn = this.GetOpenConnection())
            {
                // Every parameter is bound from the key object even when only one lookup form is
                // used. Example: a key holding only KeyID 17 binds Co, BatchId, BatchSeq and
                // APLine as 0 and Mth as null. Because Mth = NULL is never true in SQL, only the
                // KeyID branch can match.
                return conn.QueryFirstOrDefault<(int Co, DateTime Mth, int BatchId, int KeyID)>(
                    sql,
                    new
                    {
                        Co = input.Value<int>("Co"),
                        Mth = input.Value<string>("Mth"),
                        BatchId = input.Value<int>("BatchId"),
                        BatchSeq = input.Value<int>("BatchSeq"),
                        APLine = input.Value<int>("APLine"),
                        KeyID = input.Value<int>("KeyID"),
                    });
            }

        }
    }
}
