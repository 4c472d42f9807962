using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// Represents a header of Accounts Receivable Payments
    /// </summary>
    /// <remarks>
    /// Not a model of Sage100Contractor, this entity models a group of payments that all came in from the same source.
    /// Because we can't tell what payments came in from the same source, we just group all payments made on the same day
    /// together.
    /// </remarks>
    public class ArPaymentHeader : Sage100ContractorBase
    {
        /// <summary>
        /// Gets or sets the list of receivable payments that made up the batch.
        /// </summary>
        public virtual ICollection<ArPayment> LineItems { get; set; }
    }
}
