/*
 * Holds tax details for a commitment: a tax code, an optional tax type, and two decimal rates.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class CommitmentTaxInfo
    {
        public string TaxCode { get; set; }

        public int? TaxType { get; set; }

        public decimal TaxRate { get; set; }

        public decimal GstTaxRate { get; set; }
    }
}
