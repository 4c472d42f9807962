/*
 * Pairs a vendor's tax code with its integer tax group.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class VendorTaxDetails
    {
        public string TaxCode { get; set; }
        public int TaxGroup { get; set; }
    }
}
