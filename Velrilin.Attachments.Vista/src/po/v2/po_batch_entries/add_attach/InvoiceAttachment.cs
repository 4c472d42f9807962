/*
 * Holds the input for an attachment request: the target batch row key, file metadata, and the URL
 * the file bytes are fetched from.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add_attach
{
    public class InvoiceAttachment
    {
        /// <summary>
        /// Read from the JSON property "__key"; the same object is passed as the SQL parameters for
        /// the key lookup.
        /// </summary>
        [JsonProperty("__key")]
        public Key Key { get; set; }
        public string Description { get; set; }
        public string OrigFileName { get; set; }
        public int? AttachmentTypeID { get; set; }
        public string URLToFileBytes { get; set; }
    }

    /// <summary>
    /// Identifies a POHB row either by KeyID alone or by the Co, Mth, BatchId and BatchSeq
    /// combination.
    /// </summary>
    public class Key
    {
        public string KeyID { get; set; }
        public int Co { get; set; }
        public string Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
    }
}
