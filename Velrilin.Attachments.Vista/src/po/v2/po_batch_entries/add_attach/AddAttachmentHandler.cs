/*
 * Handles a queued action that attaches a file to a PO batch header row. It deserializes the
 * input, starts downloading the file bytes, and resolves the target row in POHB. It then builds a
 * DmAttachment tied to that row's KeyID and company and inserts it through the base class. Any
 * exception is logged and turned into a failed outcome carrying the exception message.
 */
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachments;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.dm.v2.attachments.add;
using System.Threading;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add_attach
{
    public class AddAttachmentHandler :DmAttachmentAddHandlerBase
    {
        private const string INVOICE_ATTACH_FORM_NAME = "POEntry";
        private const string INVOICE_ATTACH_TABLE = "POHB";

        public AddAttachmentHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IHttpClientFactory clientFactory) 
            : base(systemConfig, logger, organizationContext, clientFactory)
        {
            
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var input = JsonConvert.DeserializeObject<InvoiceAttachment>(actionInstance.InputJson);
                // The download is started before the database lookup so the two can overlap; the
                // task is only awaited when the attachment is built.
                var fileContentTask = GetFileBytesFromUrl(input.URLToFileBytes);
                var key = GetKeyFromDB(input.Key);

                // A missing row returns a "Not Found" failure with the serialized key instead of
                // throwing.
                if (key == null)
                {
                    // The serialized key is passed to ErrorFormat as an argument, so any braces in
                    // it are not treated as format text.
                    Logger.ErrorFormat("Record not found. Key: {0}", JObject.FromObject(input.Key));
                    return QueuedActionHandlerOutcome.Failed(new
                    {
                        title = "Not Found",
                        errors = new[]
                        {
                            new { message = $"Record not found. Key: {JObject.FromObject(input.Key)}" }
                        }
                    });
                }

                // For example, a row with KeyID 512 and Co 1 yields KeyField "KeyID=512", HQCo 1,
                // form "POEntry" and table "POHB".
                var dmAttachment = new DmAttachment()
                {
                    Description = input.Description,
                    KeyField = $"KeyID={key.KeyID}",
                    HQCo = key.Co,
                    FormName = INVOICE_ATTACH_FORM_NAME,
                    OrigFileName = input.OrigFileName,
                    TableName = INVOICE_ATTACH_TABLE,
                    AttachmentTypeID = input.AttachmentTypeID,
                    FileContent = await fileContentTask,
                    DocAttchYN = "Y",
                    IsEmail = "N"
                };

                return await InsertDmAttachment(dmAttachment);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return ActionFailed(e.Message);
            }
        }

        /// <summary>
        /// Finds the row either by KeyID or by the full Mth, Co, BatchId and BatchSeq combination.
        /// Dapper's QuerySingleOrDefault returns null when nothing matches and throws when more
        /// than one row matches; in the handler, that exception becomes an ActionFailed outcome.
        /// The column aliases match the Key property names so that Dapper can map them.
        /// </summary>
        public Key GetKeyFromDB(Key key)
        {
            using var conn = GetOpenConnection();
            return conn.QuerySingleOrDefault<Key>(@"
                SELECT
                --  Table    CS-Object
                    Co       Co,
                    KeyID    KeyID,
                    Mth      Mth,
                    BatchId  BatchId,
                    BatchSeq BatchSeq
                FROM POHB (nolock)
                where  (KeyID = @KeyID)
                    or (Mth      = @Mth     and
                        Co       = @Co      and
                        BatchId  = @BatchId and
                        BatchSeq = @BatchSeq);
            ", key);
        }
    }
}
