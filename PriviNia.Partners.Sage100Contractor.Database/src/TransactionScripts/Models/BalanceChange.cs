/*
 * Carries a start and end decimal balance, both zero until set.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    public class BalanceChange
    {
        public decimal StartBalance { get; set; }
        public decimal EndBalance { get; set; }
    }
}
