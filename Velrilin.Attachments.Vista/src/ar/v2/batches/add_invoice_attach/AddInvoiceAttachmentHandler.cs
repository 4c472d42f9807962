/*
 * Attaches an uploaded file to an AR invoice batch header. The handler reads the queued action's
 * JSON into an InvoiceAttachment, starts downloading the file from its URL, and looks up the
 * matching ARBH row by KeyID or by company, month, batch and sequence. If no row matches, it
 * returns a "Not Found" failure. Otherwise it builds a DmAttachment tied to that row's KeyID and
 * company under the ARInvoiceEntry form and passes it to the base class's insert. Any exception
 * becomes a failed outcome carrying the exception message.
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

namespace Velrilin.Attachments.Vista.ar.v2.batches.add_invoice_attach;

#region ---Models---

public class InvoiceAttachment
{
    /// <summary>
    /// Read from the "__key" field of the input; supplies the lookup parameters for ARBH and is
    /// echoed in the not-found message.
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

public class AddInvoiceAttachmentHandler : DmAttachmentAddHandlerBase
{
    private const string INVOICE_ATTACH_FORM_NAME = "ARInvoiceEntry";
    private const string INVOICE_ATTACH_TABLE = "ARBH";

    public AddInvoiceAttachmentHandler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext, IHttpClientFactory clientFactory)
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
            // Any exception from parsing, download, lookup or insert ends here and is reported as
            // a failed outcome rather than rethrown. This includes Dapper's error when the lookup
            // matches more than one row.
            Logger.Error("Unexpected error: " + ex.Message);
            return QueuedActionHandlerOutcome.Failed(new { results = "Unexpected Error", ValidationResults = new[] { new { Message = "Unexpected error: " + ex.Message } } });
        }
    }

    private async Task<QueuedActionHandlerOutcome> TryHandleQueuedActionAsync(ActionInstance actionInstance)
    {
        var invoiceAttachment = JsonConvert.DeserializeObject<InvoiceAttachment>(actionInstance.InputJson);
        // Started before the database lookup so the download runs while the query executes; it is
        // awaited only when the attachment is built.
        var byteTask = GetFileBytesFromUrl(invoiceAttachment.URLToFileBytes);
        var dbKey = GetKeyFromDB(invoiceAttachment.Key);

        if (dbKey == null)
        {
            Logger.ErrorFormat("Record not found. Key: {0}", JObject.FromObject(invoiceAttachment.Key));
            return QueuedActionHandlerOutcome.Failed(new { results = "Not Found", ValidationResults = new[] { new { Message = $"Record not found. Key: {JObject.FromObject(invoiceAttachment.Key)}" } } });
        }

        var dmAttachment = new DmAttachment
        {
            Description = invoiceAttachment.Description,
            KeyField = "KeyID=" + dbKey.KeyID,
            HQCo = dbKey.Co,
            FormName = INVOICE_ATTACH_FORM_NAME,
            OrigFileName = invoiceAttachment.OrigFileName,
            TableName = INVOICE_ATTACH_TABLE,
            AttachmentTypeID = invoiceAttachment.AttachmentTypeID,
            FileContent = await byteTask,
            DocAttchYN = "Y",
            IsEmail = "N",
        };

        return await InsertDmAttachment(dmAttachment);
    }

    /// <summary>
    /// Returns the single ARBH row matching either the given KeyID or the full company, month,
    /// batch id and sequence. Returns null when nothing matches and throws when the two conditions
    /// hit different rows.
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
