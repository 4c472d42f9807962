/*
 * Handles a queued request to attach a downloaded file to an AP batch entry header. The input JSON
 * supplies a URL for the file bytes, a __key identifying the entry, and attachment details. The
 * download starts first, the key is resolved to Co, Mth, BatchId and KeyID through
 * ApInvoiceEntryUtilV2, and a DmAttachment tied to the APHB row by KeyID is inserted once the
 * bytes arrive. Errors are returned as Failed outcomes rather than thrown.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries.add_attach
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
                // The download is started but not awaited, so it runs while the database key
                // lookup below proceeds.
                var fileBytesTask = this.GetFileBytesFromUrl(jData["URLToFileBytes"].ToString());
                var key = jData.Value<JObject>("__key");

                (int Co, DateTime Mth, int BatchId, int KeyID) = this.GetKey(key);

                var mthStr = Mth.ToString("s");

                // A KeyID of 0 is treated as no matching header, and the request fails with Not
                // Found before any attachment is built.
                if (KeyID == 0)
                {
                    this.Logger.ErrorFormat("Record not found. Key: {0}", key);
                    return QueuedActionHandlerOutcome.Failed(
                        new { Message = "Not Found", Errors = new[] { new { Text = $"Record not found. Key: {key}" } } });
                }

                // The attachment points at the header through KeyField; for example, KeyID 42
                // gives "KeyID=42". Description and AttachmentTypeID may be absent from the input
                // and then stay null, while OrigFileName must be present.
                var attachment = new DmAttachment()
                {
                    Description = jData["Description"]?.ToString(),
                    DocAttchYN = "Y",
                    KeyField = $"KeyID={KeyID}",
                    IsEmail = "N",
                    HQCo = Co,
                    FormName = "APEntry",
                    OrigFileName = jData["OrigFileName"].ToString(),
                    TableName = "APHB",
                    AttachmentTypeID = jData["AttachmentTypeID"]?.Value<int>()
                };
                // Awaiting here surfaces any download error, which the general catch turns into a
                // Failed outcome carrying the exception message.
                attachment.FileContent = await fileBytesTask;

                return await this.InsertDmAttachment(attachment);
            }
            catch (InvalidOperationException x)
            {
                // An InvalidOperationException is reported as a record-not-found failure, and its
                // own message is not passed out.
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
        /// Opens a separate connection only for the key lookup and closes it before the attachment
        /// is inserted.
        /// </summary>
        private (int Co, DateTime Mth, int BatchId, int KeyID) GetKey(JObject input)
        {
            using (var conn = this.GetOpenConnection())
            {
                return ApInvoiceEntryUtilV2.GetKey(conn, input);
            }
        }
    }
}
