/*
 * General ledger account entity. The balances, last check and last deposit are held as strings,
 * not numbers, so any arithmetic on them needs parsing first.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class LedgerAccount : Sage100ContractorBase
    {
        public string AccountName { get; set; }
        public string SubsidiaryType { get; set; } //customer vendor
        public bool IsSubAccount { get; set; }
        public string ShortName { get; set; }
        public string BeginningBalance { get; set; }
        public string EndingBalance { get; set; }
        public string LastCheck { get; set; }
        public string LastDeposit { get; set; }
        public string AccountType { get; set; }
        public string DebitOrCredit { get; set; }
        public int? VelrilinAccountTypeId { get; set; }
    }
}
