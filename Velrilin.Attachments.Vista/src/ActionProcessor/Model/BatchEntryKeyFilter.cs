/*
 * Holds nullable versions of the batch entry key fields, so any of them can be left unset. The
 * month here is a BatchMonth.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchEntryKeyFilter
    {
        public long? KeyID { get; set; }

        public BatchMonth? Mth { get; set; }

        public int? Co { get; set; }

        public int? BatchId { get; set; }

        public int? BatchSeq { get; set; }
    }
}
