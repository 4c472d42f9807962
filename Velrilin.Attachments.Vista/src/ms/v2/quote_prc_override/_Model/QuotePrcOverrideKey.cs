/*
 * Identifies one quote price override either by KeyID or by company, quote and sequence.
 */
namespace Velrilin.Attachments.Vista.ms.v2.quote_prc_override._Model
{
    internal class QuotePrcOverrideKey
    {
        public int MSCo { get; set; }
        public string Quote { get; set; }
        public int Seq { get; set; }
        public long KeyID { get; set; }
    }
}
