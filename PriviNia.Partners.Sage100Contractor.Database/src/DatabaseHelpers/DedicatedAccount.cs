/*
 * Pairs a dedicated ledger account's fixed Id and label with its account number.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class DedicatedAccount
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? AccountNumber { get; set; }
    }
}
