using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A client (customer) of the company; ObjectRef holds its client number.
    /// </summary>
    public class Client : Sage100ContractorBase, IObjectRef
    {
        public string ObjectRef { get; set; }

        public string Name { get; set; }
        public string ShortName { get; set; }

        public string BillingAddr1 { get; set; }
        public string BillingAddr2 { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingPostalCode { get; set; }

        public string ShippingAddr1 { get; set; }
        public string ShippingAddr2 { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingState { get; set; }
        public string ShippingPostalCode { get; set; }

        public string ClientStatusRef { get; set; }
        public string DueTerm { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// The salesperson's employee Id; the upload processor resolves it to the employee's
        /// service key in SalespersonRef_ServiceId.
        /// </summary>
        public string SalespersonRef { get; set; }

        [ForeignKey("Salesperson")]
        public int? SalespersonRef_ServiceId { get; set; }
        public Employee Salesperson { get; set; }
    }
}
