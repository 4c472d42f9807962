using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// Sage 100 contractor has <see cref="Job"/> specific dedicated account numbers, this class models it.
    /// </summary>
    public class DedicatedAccount : Sage100ContractorBase
    {
        /// <summary>
        /// Gets or sets the name associated with the ledger account number.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ledger account number.
        /// </summary>
        public int? AccountNumber { get; set; }
    }
}
