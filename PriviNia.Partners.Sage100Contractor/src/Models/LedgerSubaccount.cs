/*
 * Ledger subaccount entity with names, control account, balances and notes.
 */
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class LedgerSubaccount : Sage100ContractorBase
    {
        /// <summary>
        /// This RecordNumber hides the base class member of the same name, so code typed as the
        /// base reads a different property.
        /// </summary>
        public int RecordNumber { get; set; }
        
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public int ControlAccount { get; set; }
        public decimal? BeginningBalance { get; set; }
        public decimal? EndingBalance { get; set; }
        public decimal? StartingBalance { get; set; }
        public string Notes { get; set; }
    }
}
