/*
 * Plain data holder pairing an account type and name with an optional number range; nothing here
 * checks that the minimum is below the maximum.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class AccountRange
    {
        public int Id { get; set; }
        public string AccountType { get; set; }
        public string AccountName { get; set; }
        public int? VelrilinAccountTypeId { get; set; }
        public int? MinimumAccountNumber { get; set; }
        public int? MaximumAccountNumber { get; set; }
    }
}
