/*
 * Batch entry identity read from entry JSON; its values build line cache keys.
 */
using System;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    public class NaturalKey
    {
        public int Co { get; set; }
        public DateTime Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
    }
}
