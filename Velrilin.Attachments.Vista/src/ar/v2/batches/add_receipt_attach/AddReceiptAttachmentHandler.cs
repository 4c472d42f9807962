/*
 * Attaches an uploaded file to an AR cash receipt batch header stored in ARBH. The queued action's
 * JSON becomes a ReceiptAttachment, and the file download begins at once. The target row is then
 * found either by KeyID or by company, month, batch id and sequence. A missing row yields a "Not
 * Found" failure. A found row supplies the KeyID and company for a DmAttachment filed under the
 * ARCashReceipts form, which the base class inserts. Exceptions anywhere in this path are turned
 * into a failed outcome with the message.
 */
#region ---Using Directives---

using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Dapper;

using GnetLogger;

using PriviNia.Core;
using PriviNia.Core.SystemInterface;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachments;
using Velrilin.Attachments.Vista.dm.v2.attachments.@add;
using Velrilin.Core.InterfaceSystem;

#endregion

namespace Velrilin.Attachments.Vista.ar.v2.batches.add_receipt_attach;

#region ---Models---

public class ReceiptAttachment
{
    /// <summary>
    /// Bound from the "__key" field; its values are the SQL parameters for the ARBH lookup and
    /// appear in the not-found message.
    /// </summary>
    [JsonProperty("__key")]
    public Key Key { get; set; }

    public string Description { get; set; }

    public string OrigFileName { get; set; }

    public int? AttachmentTypeID { get; set; }

    public string URLToFileBytes { get; set; }
}

#endregion

#region ---Handler---

public class AddReceiptAttachmentHandler : DmAttachmentAddHandlerBase
{
    private const string CASH_RECEIPTS_ATTACH_FORM_NAME = "ARCashReceipts";
    private const string CASH_RECEIPTS_ATTACH_TABLE = "ARBH";

    public AddReceiptAttachmentHandler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext, IHttpClientFactory clientFactory)
        : base(systemConfig, logger, organizationContext, clientFactory)
    {
    }

    public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
    {
        try
        {
            return await TryHandleQueuedActionAsync(actionInstance);
        }
        catch (Exception ex)
        {
            // Catches everything thrown by the deserialize, download, lookup or insert steps and
            // returns it as a failed outcome. A lookup that matches more than one ARBH row also
            // lands here, through Dapper's single-row check.
            Logger.Error("Unexpected error: " + ex.Message);
            return QueuedActionHandlerOutcome.Failed(new { results = "Unexpected Error", ValidationResults = new[] { new { Message = "Unexpected error: " + ex.Message } } });
        }
    }

    private async Task<QueuedActionHandlerOutcome> TryHandleQueuedActionAsync(ActionInstance actionInstance)
    {
        var receiptAttachment = JsonConvert.DeserializeObject<ReceiptAttachment>(actionInstance.InputJson);
        // The download task is created before the lookup so both proceed together; its bytes are
        // awaited only while building the attachment.
        var byteTask = GetFileBytesFromUrl(receiptAttachment.URLToFileBytes);
        var dbKey = GetKeyFromDB(receiptAttachment.Key);

        if (dbKey == null)
        {
            Logger.ErrorFormat("Record not found. Key: {0}", JObject.FromObject(receiptAttachment.Key));
            return QueuedActionHandlerOutcome.Failed(new { results = "Not Found", ValidationResults = new[] { new { Message = $"Record not found. Key: {JObject.FromObject(receiptAttachment.Key)}" } } });
        }

        var dmAttachment = new DmAttachment
        {
            Description = receiptAttachment.Description,
            KeyField = "KeyID=" + dbKey.KeyID,
            HQCo = dbKey.Co,
            FormName = CASH_RECEIPTS_ATTACH_FORM_NAME,
            OrigFileName = receiptAttachment.OrigFileName,
            TableName = CASH_RECEIPTS_ATTACH_TABLE,
            AttachmentTypeID = receiptAttachment.AttachmentTypeID,
            FileContent = await byteTask,
            DocAttchYN = "Y",
            IsEmail = "N",
        };

        return await InsertDmAttachment(dmAttachment);
    }

    /// <summary>
    /// Either condition may match: an exact KeyID, or the complete company, month, batch id and
    /// sequence. Yields null for no match and throws if the conditions select more than one row.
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
FROM ARBH (nolock)
where  (KeyID = @KeyID)
    or (Mth      = @Mth     and
        Co       = @Co      and
        BatchId  = @BatchId and
        BatchSeq = @BatchSeq);
", key);
    }
}
#endregion
