/*
 * Plain data holder with KeyID, Co, Mth, BatchId and BatchSeq, and no behavior.
 */
namespace Velrilin.Attachments.Vista.ar.v2.batches
{
    public class Key
    {
        public string KeyID { get; set; }
        public int Co { get; set; }
        public string Mth { get; set; }
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
    }
}
