/*
 * Plain data holder with four nullable values: KeyID, Co, Mth and BatchId.
 */
using System;

namespace Velrilin.Attachments.Vista._in.v2._Models
{
    public class TransferBatchesKey
    {
        public long? KeyID { get; set; }

        public int? Co { get; set; }

        public DateTime? Mth { get; set; }

        public int? BatchId { get; set; }
    }
}
