/*
 * Holds the key fields of a batch entry, with the month as a plain DateTime rather than a
 * BatchMonth.
 */
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchEntryKeyDetails
    {
        public long KeyID { get; set; }

        public DateTime Mth { get; set; }

        public int Co { get; set; }

        public int BatchId { get; set; }

        public int BatchSeq { get; set; }
    }
}
