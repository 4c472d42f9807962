/*
 * Tax code, an optional tax type, and two decimal rates for a commitment: a general rate and a GST
 * rate.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class CommitmentTaxInfo
    {
        public string TaxCode { get; set; }
        public int? TaxType { get; set; }
        public decimal TaxRate { get; set; }
        
        public decimal GstTaxRate { get; set; }
    }
}
