/*
 * Tracking row for a conformed record, named by ConformedRecordId and ConformedRecordType rather
 * than a typed reference, with the source service and the imported record's id, sequence, batch
 * and month.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Tracking in your source ERP.
    /// </summary>
    public class Tracking : ConformedBase
    {
        /// <summary>
        /// Unlike most conformed keys, OrganizationId, ConformedRecordId and FromServiceId are
        /// non-nullable, so an unset value reads as 0.
        /// </summary>
        public int OrganizationId { get; set; }
        public int ConformedRecordId { get; set; }
        public string ConformedRecordType { get; set; }
        public int? ConformedSourceServiceId { get; set; }
        public System.DateTime? DateAcknowledged { get; set; }
        public int FromServiceId { get; set; }
        public bool HasAttachment { get; set; }
        public bool SuccessfullyAttached { get; set; }
        public string ImportedRecordId { get; set; }
        public int? ImportedRecordSeq { get; set; }
        public int? ImportedBatchNumber { get; set; }
        public System.DateTime? ImportedMonth { get; set; }
    }
}
