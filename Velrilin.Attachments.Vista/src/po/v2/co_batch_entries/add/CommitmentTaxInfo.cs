/*
 * Tax details for a commitment: the code and type may be null, and both rates default to zero.
 */
namespace Velrilin.Attachments.Vista.po.v2.co_batch_entries.add
{
    public class CommitmentTaxInfo
    {
        public string? TaxCode { get; set; }
        public int? TaxType { get; set; }
        public decimal TaxRate { get; set; } = 0;
        public decimal GstTaxRate { get; set; } = 0;
    }
}
