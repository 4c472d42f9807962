using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A line of a receivable invoice; ParentArInvoiceRef holds the invoice's ObjectID (or Id),
    /// through which the upload processor fills ArInvoice_Id.
    /// </summary>
    public class ArInvoiceLine : Sage100ContractorBase
    {
        public string LineID { get; set; }
        public string ParentArInvoiceRef { get; set; }

        [ForeignKey("ArInvoice")]
        public int? ArInvoice_Id { get; set; }
        public ArInvoice ArInvoice { get; set; }

        public string Desc { get; set; }
        public string Quantity { get; set; }
        public string Unit { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? ExtendedPrice { get; set; }
        public string IsTaxable { get; set; }

        public string AccountRef { get; set; }
        public string SubaccountRef { get; set; }
        public string CostCodeRef { get; set; }
    }
}
