/*
 * One line of a ledger transaction, holding description, line type, amount and account. The
 * transaction and account keys are non-nullable ints, so each line needs both, while the
 * subaccount key is nullable and optional.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class LedgerTransactionLineItem : Sage100ContractorBase
    {
        public string Description { get; set; }
        public JournalEntryLineItemType Type { get; set; }
        public decimal Amount { get; set; }

        [ForeignKey("LedgerTransaction_Id")]
        public virtual LedgerTransaction LedgerTransaction { get; set; }
        public int LedgerTransaction_Id { get; set; }

        [ForeignKey("Account_Id")]
        public virtual LedgerAccount Account { get; set; }
        public int Account_Id { get; set; }

        [ForeignKey("Subaccount_Id")]
        public virtual LedgerSubaccount Subaccount { get; set; }
        public int? Subaccount_Id { get; set; }
    }
}
