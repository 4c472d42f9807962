/*
 * Shape of a successful batch-entry result: Co, Mth, BatchId and BatchSeq place the entry within
 * its batch, and KeyID gives it an integer key.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public interface IBatchEntrySuccessOutput
    {
        // Batch specific properties
        int Co { get; set; }
        BatchMonth Mth { get; set; }
        int BatchId { get; set; }
        int BatchSeq { get; set; }

        int KeyID { get; set; }

    }
}
