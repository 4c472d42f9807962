/*
 * Plain data holder with Co, Mth, BatchId, BatchSeq and KeyID properties and no behavior of its
 * own.
 */
namespace Velrilin.Attachments.Vista.em.v2._Models
{
    public class FuelBatchEntriesKey
    {
        public int Co { get; set; }
        public string Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }

        public int KeyID { get; set; }
    }
}
