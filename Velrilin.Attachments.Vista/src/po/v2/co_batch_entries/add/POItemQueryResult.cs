/*
 * Holds the unit of measure, ECM value and optional key ID read back for a PO item.
 */
namespace Velrilin.Attachments.Vista.po.v2.co_batch_entries.add
{
    public class POItemQueryResult
    {
        public string UM { get; set; }
        public string OrigECM { get; set; }
        public long? KeyID { get; set; }
    }
}
